// Stand-in for Unity's Transform: local position/rotation/scale under a parent, world values, children and lookup by name.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public enum Space { World = 0, Self = 1 }

public class Transform : Component {
	internal Vector3 lpos, lscale = Vector3.one;
	internal Quaternion lrot = Quaternion.identity;
	internal Transform up;
	internal List<Transform> kids = new List<Transform>();

	internal Transform() {}

	public Vector3 localPosition { get => lpos; set => lpos = value; }
	public Quaternion localRotation { get => lrot; set => lrot = value; }
	public Vector3 localScale { get => lscale; set => lscale = value; }

	public Vector3 position {
		get => up is null ? lpos : up.TransformPoint(lpos);
		set => lpos = up is null ? value : up.InverseTransformPoint(value);
	}
	public Quaternion rotation {
		get => up is null ? lrot : up.rotation * lrot;
		set => lrot = up is null ? value : Quaternion.Inverse(up.rotation) * value;
	}
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 forward => rotation * Vector3.forward;
	internal Vector3 lossyScale => up is null ? lscale : Vector3.Scale(up.lossyScale, lscale);

	// Setting the parent keeps the world position, rotation and scale.
	public Transform parent {
		get => up;
		set {
			if (ReferenceEquals(value, up)) return;
			var p = position; var r = rotation; var s = lossyScale;
			up?.kids.Remove(this);
			up = value;
			value?.kids.Add(this);
			position = p; rotation = r;
			lscale = value is null ? s : Div(s, value.lossyScale);
			Engine.RefreshTree(go);
		}
	}

	/// <summary>
	/// The world point is built from the lossy scale, the world rotation and the world position,
	/// and lossyScale multiplies the scales per axis while ignoring rotations between levels.
	/// Results can differ from Unity, which applies each level's full matrix, when a rotated child
	/// sits under a non-uniformly scaled parent.
	/// </summary>
	internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
	public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
	internal Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
	static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

	public void Rotate(Vector3 axis, float angle, Space relativeTo) {
		var q = Quaternion.AngleAxis(angle, axis);
		if (relativeTo == Space.World) rotation = q * rotation; else lrot = lrot * q;
	}
	public void Translate(Vector3 translation, Space relativeTo) =>
		position = position + (relativeTo == Space.World ? translation : rotation * translation);

	public int childCount => kids.Count;
	public Transform GetChild(int index) => kids[index];
	public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

	// Child by name or path "a/b", active or not.
	public Transform Find(string name) {
		var t = this;
		foreach (var part in name.Split('/')) {
			t = t.kids.Find(k => k.go.name == part);
			if (t is null) return null;
		}
		return t;
	}
	public Transform FindChild(string name) => Find(name);
}
