/*
 * Draws this object's GUITexture through OnGUI, rotated about its own centre by an angle that
 * keeps increasing every frame.
 */
using UnityEngine;

public class RotateBlip : MonoBehaviour
{

	Vector3 centerRotateOfGUI;
	Rect mainRect ;
	float angle;

	float yShift;

	void Start ()
	{
		// yShift is computed but never read.
		yShift = -0.15f * Screen.width * 2.539f /15.116f;
	}

	void Update ()
	{
		angle = iTween.FloatUpdate (angle, angle + 1, 60);
	}

	void OnGUI ()
	{
		// Converts the inset's bottom-up y coordinate into the top-down y coordinate used by GUI.
		mainRect = new Rect (guiTexture.pixelInset.x, Screen.height - guiTexture.pixelInset.y - guiTexture.pixelInset.height, 
		                     guiTexture.pixelInset.width, guiTexture.pixelInset.height);

		// Restoring the saved matrix keeps the rotation from affecting later GUI drawing.
		Matrix4x4 savedMatrix = GUI.matrix;
		GUIUtility.RotateAroundPivot (angle, mainRect.center);
		GUI.DrawTexture (mainRect, guiTexture.texture);
		GUI.matrix = savedMatrix;
	}
}
