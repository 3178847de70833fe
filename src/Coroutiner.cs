/*
 * Lets code outside a MonoBehaviour run a coroutine: each call creates a fresh GameObject that
 * hosts CoroutinerInstance, runs the work on it, and destroys that object once the work ends.
 */
using System.Collections;

using UnityEngine;

public class Coroutiner
{
	public static Coroutine StartCoroutine(IEnumerator iterationResult)
	{
		GameObject coroutinerObj = new GameObject("Coroutiner");
        CoroutinerInstance host = coroutinerObj.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
		return host.ProcessWork(iterationResult);
	}
}

public class CoroutinerInstance : MonoBehaviour
{
	public Coroutine ProcessWork(IEnumerator iterationResult)
	{
		return StartCoroutine(this.DestroyWhenComplete(iterationResult));
	}

	public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
	{
		// Waiting on the nested coroutine keeps the host alive until the work finishes, and
		// callers can yield on the returned Coroutine.
		yield return StartCoroutine(iterationResult);
		Destroy(gameObject);
	}
}
