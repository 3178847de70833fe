/*
 * Attaches an untyped profile object to a GameObject, so readers must cast it.
 */
using UnityEngine;

public class Profile : MonoBehaviour
{
	public object profile;
}
