using UnityEngine;

class FadeObjectUpdate : FadeObject {

	public FadeObjectUpdate () {
	} 

	/// <summary>
	/// Sets only the alpha channel of the GUITexture colour and leaves RGB untouched.
	/// </summary>
	protected override void FadeTo (float AlphaValue) {
		Color temp = GetComponent<GUITexture> ().color;
		temp.a = AlphaValue;
		GetComponent<GUITexture> ().color = temp;
	}
}
