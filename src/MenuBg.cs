/*
 * Scales the object to the screen each time it is enabled: the longer screen side divided by ten
 * becomes its X and Z scale, so 1920 by 1080 gives 192.
 */
using UnityEngine;

public class MenuBg : MonoBehaviour {

	public Camera camera;
	private Vector2 lastScreenSize = new Vector2();

	void OnEnable() {
		updateSize();
	} // end OnEnable
	
	void updateSize() {
	
		lastScreenSize.x=Screen.width;
		lastScreenSize.y=Screen.height;
	
		float size=(lastScreenSize.x>lastScreenSize.y?lastScreenSize.x:lastScreenSize.y);
		
		size=size/10f;
		
		transform.localScale=new Vector3(size,1,size);
	}
} // end MenuBg
