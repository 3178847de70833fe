using UnityEngine;

/// <summary>
/// Touch drag for GUI scroll views. Update runs every frame outside OnGUI; the returned position
/// must be stored and passed to BeginScrollView, which clamps it.
/// </summary>
public class GUIDrag {
	
	public static Vector2 Update(Vector2 scrollPosition, int id) {
		// Touch y grows upwards, so dragging up moves the content up with the finger.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) {
			scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
		}
		return scrollPosition;
	}
	
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) {
		return GUI.BeginScrollView(position, scrollPosition, viewRect);
	}
	
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, int id) {
		return BeginScrollView(position, scrollPosition, viewRect);
	}
	
	public static void EndScrollView() {
		GUI.EndScrollView();
	}
}
