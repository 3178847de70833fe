/*
 * Keeps the world rotation at zero every frame, whatever its parent does.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
	private void Update()
	{
		base.transform.eulerAngles = Vector3.zero;
	}
}
