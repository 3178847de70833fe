// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines and Invoke run in Engine's frame loop).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object {
	internal GameObject go;

	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public override string name { get => go?.name; set => go.name = value; }
	public string tag { get => go.tag; set => go.tag = value; }

	public AudioSource audio => go.GetComponent<AudioSource>();
	public Collider collider => go.GetComponent<Collider>();
	public GUIText guiText => go.GetComponent<GUIText>();
	public GUITexture guiTexture => go.GetComponent<GUITexture>();
	public Light light => go.GetComponent<Light>();
	public ParticleEmitter particleEmitter => go.GetComponent<ParticleEmitter>();
	public Renderer renderer => go.GetComponent<Renderer>();
	public Rigidbody rigidbody => go.GetComponent<Rigidbody>();

	public T GetComponent<T>() where T : Component => go.GetComponent<T>();
	public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();

	// Called on each component of a fresh clone after all fields are copied; source is the original.
	internal virtual void AfterClone(Component source) {}
}

public class Behaviour : Component {
	internal bool on = true;
	public bool enabled {
		get => on;
		set { if (on == value) return; on = value; if (this is MonoBehaviour b) Engine.Refresh(b); }
	}
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, live, started;	// live: OnEnable sent and OnDisable not yet

	public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
	public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
	public Coroutine StartCoroutine(string methodName, object value) {
		var routine = (value == null ? Engine.Call(this, methodName) : Engine.Call(this, methodName, value)) as IEnumerator;
		if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
		return Engine.StartRoutine(this, routine, methodName);
	}
	public void StopCoroutine(string methodName) => Engine.StopRoutines(this, methodName);
	public void StopAllCoroutines() => Engine.StopRoutines(this, null);

	public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
	public void CancelInvoke() => Engine.CancelInvoke(this, null);
	public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
	public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);

	public static void print(object message) => Debug.Log(message);
}

public sealed class Coroutine {
	internal MonoBehaviour owner;
	internal string name;	// set when started by method name (StopCoroutine(string) stops only those)
	internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	internal object wait;	// what the last yield returned
	internal double until;	// WaitForSeconds: resume time
	internal int frame;		// frame serial of the last yield
	internal bool done;
	internal Coroutine() {}
}

public sealed class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
