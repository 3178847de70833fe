// Stand-in for Unity's GameObject: components, activation, tags and lookup by name or tag among the scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object {
	internal readonly List<Component> comps = new List<Component>();
	internal bool self = true, prefab;

	/// <summary>
	/// Any string is accepted as a tag in this stub, while Unity throws when a script sets a tag
	/// that is not defined in the project's tag list.
	/// </summary>
	public string tag { get; set; } = "Untagged";
	public int layer { get; set; }
	public Transform transform { get; }

	public GameObject(string name) {
		this.name = name;
		transform = (Transform)Attach(new Transform());
		Engine.Add(this);
	}

	internal Component Attach(Component c) {
		c.go = this;
		comps.Add(c);
		if (c is MonoBehaviour b) Engine.Register(b);
		return c;
	}

	public bool activeSelf => self;
	public bool activeInHierarchy => self && (transform.up is null || transform.up.go.activeInHierarchy);
	public bool active { get => activeInHierarchy; set => SetActive(value); }

	public void SetActive(bool value) {
		if (self == value) return;
		self = value;
		Engine.RefreshTree(this);
	}

	public void SetActiveRecursively(bool state) {
		foreach (var g in Tree()) g.self = state;
		Engine.RefreshTree(this);
	}

	// This object and its descendants, depth first.
	internal List<GameObject> Tree() {
		var list = new List<GameObject>();
		void Walk(GameObject g) { list.Add(g); foreach (var k in g.transform.kids) Walk(k.go); }
		Walk(this);
		return list;
	}

	public T GetComponent<T>() where T : Component => (T)Get(typeof(T));
	public T[] GetComponents<T>() where T : Component => comps.OfType<T>().ToArray();
	public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
	public T[] GetComponentsInChildren<T>() where T : Component =>
		Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();

	internal Component Get(Type type) {
		foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
		return null;
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

	public Component AddComponent(Type componentType) {
		foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			if (Get(r.type) == null) AddComponent(r.type);
		var c = Attach((Component)Activator.CreateInstance(componentType, true));
		if (c is MonoBehaviour b) Engine.Refresh(b);
		return c;
	}

	public Camera camera => GetComponent<Camera>();
	public Collider collider => GetComponent<Collider>();
	public GUITexture guiTexture => GetComponent<GUITexture>();
	public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
	public Renderer renderer => GetComponent<Renderer>();
	public Rigidbody rigidbody => GetComponent<Rigidbody>();

	// Active object by name, or by path "a/b" (the object b with parent a; a leading '/' means a root).
	public static GameObject Find(string name) {
		var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
		foreach (var g in Engine.SceneObjects()) {
			if (!g.activeInHierarchy) continue;
			var t = g.transform;
			int i = parts.Length - 1;
			for (; i >= 0 && t is not null && t.go.name == parts[i]; i--) t = t.up;
			if (i < 0 && (t is null || !name.StartsWith("/"))) return g;
		}
		return null;
	}

	public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	/// <summary>
	/// A tag that no active object carries gives an empty array here, and FindGameObjectWithTag
	/// gives null. Unity instead throws when the tag is not defined in the project.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) =>
		Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
}
