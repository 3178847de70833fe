using UnityEngine;

/// <summary>
/// Short message in the GUIText of its own object; every instance removes itself a second after
/// SetText.
/// </summary>
public class CountdownEffect : MonoBehaviour {
	
	public void SetText(string text) {
		guiText.text = text;
		Invoke("DestroyThis", 1f);
	}
	
	private void DestroyThis() {
		Destroy(gameObject);
	}
}
