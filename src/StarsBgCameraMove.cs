using UnityEngine;

public class StarsBgCameraMove : MonoBehaviour {

	private Transform itemTransform;

	void Awake() {
		itemTransform=transform;
	}
	// Update is called once per frame
	void Update () {
	
		// Eases toward ten times the device tilt, so the starfield drifts slowly.
		itemTransform.position = Vector3.Lerp (itemTransform.position, Input.acceleration*10.0f, Time.deltaTime*0.5f);

	
	} // end Update
} // end StarsBgCameraMove
