// Stand-in for the mobile standard assets' Joystick: its position follows the console's `stick X Y` (Engine.stick).
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;

	void Update() { position = Engine.stick; }
}
