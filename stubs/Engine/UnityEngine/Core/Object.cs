// Stand-in for Unity's Object: names, destroyed-equals-null comparison, Destroy and Instantiate (deep clone of a hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object {
	static int ids;
	int id = ++ids;
	string objName = "";
	internal bool destroyed;

	public virtual string name { get => objName; set => objName = value; }
	public int GetInstanceID() => id;
	public override string ToString() => name + " (" + GetType().FullName + ")";
	public override int GetHashCode() => id;
	public override bool Equals(object o) => ReferenceEquals(this, o);

	internal static bool Dead(Object o) => o is null || o.destroyed;
	public static bool operator ==(Object x, Object y) => Dead(x) ? Dead(y) : !Dead(y) && ReferenceEquals(x, y);
	public static bool operator !=(Object x, Object y) => !(x == y);
	public static implicit operator bool(Object exists) => !Dead(exists);

	public static void Destroy(Object obj) => Engine.Doom(obj, 0f);
	public static void Destroy(Object obj, float t) => Engine.Doom(obj, t);
	public static Object Instantiate(Object original) => Clone(original, null, null);
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

	static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
		if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
		if (original is not GameObject && original is not Component) {
			var o = (Object)original.MemberwiseClone();
			o.id = ++ids;
			o.name = original.name + "(Clone)";
			return o;
		}
		var src = original as GameObject ?? ((Component)original).go;
		var map = new Dictionary<Object, Object>();
		GameObject root;
		Engine.hold++;	// the clone wakes only when complete
		try {
			root = Copy(src, null, map);
			foreach (var (s, d) in map)
				if (s is Component sc && s is not Transform) CopyFields(sc, (Component)d, map);
			foreach (var (s, d) in map)
				if (d is Component dc) dc.AfterClone((Component)s);
			root.name = src.name + "(Clone)";
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = rotation ?? src.transform.rotation;
		} finally { Engine.hold--; }
		Engine.RefreshTree(root);
		return original is Component ? map[original] : root;
	}

	static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map) {
		var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
		go.self = src.self;
		map[src] = go;
		map[src.transform] = go.transform;
		var t = go.transform;
		t.lpos = src.transform.lpos; t.lrot = src.transform.lrot; t.lscale = src.transform.lscale;
		if (parent is not null) { t.up = parent; parent.kids.Add(t); }
		foreach (var c in src.comps)
			if (c is not Transform) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
		foreach (var child in src.transform.kids) Copy(child.go, t, map);
		return go;
	}

	// Engine types: every own field; script types: what Unity serializes (public or [SerializeField], not [NonSerialized], not readonly).
	static void CopyFields(Component s, Component d, Dictionary<Object, Object> map) {
		if (s is Behaviour sb) ((Behaviour)d).on = sb.on;
		for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
			bool engine = t.Assembly == typeof(Object).Assembly;
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly))
					f.SetValue(d, Remap(f.GetValue(s), map));
		}
	}

	/// <summary>
	/// Values other than Unity objects, one-dimensional arrays and List&lt;T&gt; are returned
	/// unchanged. A cloned field holding a plain class instance or a Dictionary therefore points at
	/// the same object as the original. Unity deep-copies serializable class values and leaves
	/// unserializable types such as Dictionary at their initial value.
	/// </summary>
	static object Remap(object v, Dictionary<Object, Object> map) {
		switch (v) {
		case Object o:
			return map.TryGetValue(o, out var m) ? m : o;
		case Array a when a.Rank == 1:
			var c = (Array)a.Clone();
			if (!a.GetType().GetElementType().IsValueType)
				for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
			return c;
		case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
			var n = (IList)Activator.CreateInstance(v.GetType());
			foreach (var e in l) n.Add(Remap(e, map));
			return n;
		default:
			return v;
		}
	}
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute {}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute {
	internal readonly Type type;
	public RequireComponent(Type requiredComponent) { type = requiredComponent; }
}
