/*
 * Shows a floating multiplier label such as "3x". Over Lifetime seconds it drifts by
 * MovementAmount and fades its text to transparent. It then raises GUIPointsDestroyed with its own
 * GameObject before destroying itself.
 */
using UnityEngine;

public class GUIPointsMultiplier : MonoBehaviour
{
	public delegate void GUIPointsDestroyedEventHandler (GUIPointsMultiplier sender, GUIPointsDestroyedEventArgs e);

	public event GUIPointsDestroyedEventHandler GUIPointsDestroyed;

	private int _multiplier;

	public TextMesh Text;
	public Vector3 MovementAmount;
	public float Lifetime = 2f;

	public int Multiplier {
		get {
			return _multiplier;
		}
		set {
			_multiplier = value;
			// Text must be assigned before Multiplier is set, because the setter writes the label
			// immediately.
			Text.text = _multiplier + "x";
		}
	}

	private void Start ()
	{
		Invoke ("DestroyThis", Lifetime);
		iTween.MoveAdd (gameObject, 
			iTween.Hash ("amount", MovementAmount, "time", Lifetime, "easetype", iTween.EaseType.linear));
		iTween.FadeTo (Text.gameObject, 0f, Lifetime);
	}

	private void DestroyThis ()
	{
		// The null check lets the object destroy itself even when no handler has subscribed.
		if (GUIPointsDestroyed != null) {
			GUIPointsDestroyed (this, new GUIPointsDestroyedEventArgs (gameObject));
		}
		Destroy (gameObject);
	}
}
