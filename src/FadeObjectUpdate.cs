/*
 * Fades the attached GUITexture by setting only its alpha, leaving its RGB color unchanged.
 */
using UnityEngine;

class FadeObjectUpdate : FadeObject {

	public FadeObjectUpdate () {
	} 

	protected override void FadeTo (float AlphaValue) {
		Color color = GetComponent<GUITexture> ().color;
		color.a = AlphaValue;
		GetComponent<GUITexture> ().color = color;
	}
}
