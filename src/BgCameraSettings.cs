/*
 * Sizes the orthographic background camera so one world unit spans one screen pixel.
 */
using UnityEngine;

public class BgCameraSettings : MonoBehaviour {

	public Camera camera;
	
	void Start () {
	
		this.camera.orthographicSize = Screen.height/2f;
	}
}
