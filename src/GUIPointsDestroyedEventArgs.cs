/*
 * Carries the GameObject that a GUIPointsMultiplier is about to destroy to that event's handlers.
 */
using UnityEngine;

public class GUIPointsDestroyedEventArgs
{
	public GUIPointsDestroyedEventArgs (GameObject gameObjectReference)
	{
		GameObjectReference = gameObjectReference;
	}

	public GameObject GameObjectReference { get; private set; }
}
