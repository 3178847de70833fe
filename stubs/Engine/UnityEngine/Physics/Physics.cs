// Stand-in for Unity's Physics: overlap queries, ignore rules and the per-frame step (rigidbody motion, sphere/box contacts with Enter/Exit messages, push-out).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		// Unordered pair of colliders compared by reference.
		readonly struct Pair : IEquatable<Pair>
		{
			public readonly Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
			public override bool Equals(object o) => o is Pair p && Equals(p);
			public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
		}

		struct Shape
		{
			public Collider col;
			public Rigidbody rb;
			public Transform root;
			public bool sphere;
			public Vector3 c, half;
		}

		const float Skin = 0.01f;      // an existing contact lasts while the shapes are at most this far apart
		static readonly HashSet<Pair> ignored = new HashSet<Pair>();
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();   // pair → is a trigger contact

		public static void IgnoreCollision(Collider collider1, Collider collider2) => IgnoreCollision(collider1, collider2, true);

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) ignored.Add(new Pair(collider1, collider2));
			else ignored.Remove(new Pair(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) => IgnoreLayerCollision(layer1, layer2, true);

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) =>
			ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var probe = new Shape { sphere = true, c = position, half = new Vector3(radius, 0f, 0f) };
			var hits = new List<Collider>();
			foreach (var s in Shapes())
				if (Penetration(probe, s, out _) >= 0f) hits.Add(s.col);
			return hits.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius) => OverlapSphere(position, radius).Length > 0;

		// Enabled colliders on active scene objects, with their world shapes.
		static List<Shape> Shapes()
		{
			var list = new List<Shape>();
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var col in go.GetComponents<Collider>())
				{
					if (!col.enabled) continue;
					var s = new Shape { col = col, rb = col.attachedRigidbody, root = col.transform };
					while (s.root.parent != null) s.root = s.root.parent;
					s.sphere = col.WorldShape(out s.c, out s.half);
					list.Add(s);
				}
			}
			return list;
		}

		// How deep a overlaps b (negative: apart) and the unit direction that moves a out of b.
		static float Penetration(Shape a, Shape b, out Vector3 n)
		{
			if (a.sphere && b.sphere)
			{
				var d = a.c - b.c;
				float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : Vector3.up;
				return a.half.x + b.half.x - dist;
			}
			if (!a.sphere && b.sphere)
			{
				float p = Penetration(b, a, out n);
				n = -n;
				return p;
			}
			if (a.sphere)
			{
				// sphere a against box b: closest point of the box, or the nearest face when the centre is inside
				Vector3 min = b.c - b.half, max = b.c + b.half, q = a.c;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					if (q[i] < min[i]) { q[i] = min[i]; inside = false; }
					else if (q[i] > max[i]) { q[i] = max[i]; inside = false; }
				}
				if (!inside)
				{
					var d = a.c - q;
					float dist = d.magnitude;
					n = d / dist;
					return a.half.x - dist;
				}
				float best = float.MaxValue;
				n = Vector3.up;
				for (int i = 0; i < 3; i++)
				{
					float lo = a.c[i] - min[i], hi = max[i] - a.c[i];
					if (lo < best) { best = lo; n = Vector3.zero; n[i] = -1f; }
					if (hi < best) { best = hi; n = Vector3.zero; n[i] = 1f; }
				}
				return best + a.half.x;
			}
			// box/box: the least overlapping axis
			float depth = float.MaxValue;
			n = Vector3.up;
			for (int i = 0; i < 3; i++)
			{
				float o = Mathf.Min(a.c[i] + a.half[i], b.c[i] + b.half[i]) - Mathf.Max(a.c[i] - a.half[i], b.c[i] - b.half[i]);
				if (o < depth) { depth = o; n = Vector3.zero; n[i] = a.c[i] >= b.c[i] ? 1f : -1f; }
			}
			return depth;
		}

		static bool Dynamic(Rigidbody rb) => rb != null && !rb.isKinematic;

		static bool Eligible(Shape a, Shape b)
		{
			if (a.rb == null && b.rb == null) return false;
			if (a.rb != null && ReferenceEquals(a.rb, b.rb) || ReferenceEquals(a.root, b.root)) return false;
			if (ignoredLayers[a.col.gameObject.layer & 31, b.col.gameObject.layer & 31]) return false;
			return !ignored.Contains(new Pair(a.col, b.col));
		}

		// Called by the frame loop once per frame, after FixedUpdate.
		internal static void Step(float dt)
		{
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var rb in go.GetComponents<Rigidbody>())
				{
					if (rb.isKinematic) rb.pendingAccel = rb.pendingDv = Vector3.zero;
					else rb.Integrate(dt);
				}
			}
			ignored.RemoveWhere(p => p.a == null || p.b == null);

			var shapes = Shapes();
			var now = new Dictionary<Pair, bool>();
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					if (!Eligible(a, b)) continue;
					var pair = new Pair(a.col, b.col);
					bool trigger = a.col.isTrigger || b.col.isTrigger;
					float depth = Penetration(a, b, out var n);
					bool had = contacts.TryGetValue(pair, out var wasTrigger) && wasTrigger == trigger;
					if (depth <= 0f && !(had && depth >= -Skin)) continue;
					now[pair] = trigger;
					if (trigger || depth <= 0f) continue;
					// light response: a moving body is pushed out of a static/kinematic one and loses its speed into it
					if (Dynamic(b.rb) && !Dynamic(a.rb)) { (a, b) = (b, a); n = -n; }
					else if (!Dynamic(a.rb) || Dynamic(b.rb)) continue;
					var offset = n * depth;
					a.rb.transform.position += offset;
					float into = Vector3.Dot(a.rb.velocity, n);
					if (into < 0f) a.rb.velocity -= n * into;
					for (int k = 0; k < shapes.Count; k++)
						if (ReferenceEquals(shapes[k].rb, a.rb)) { var s = shapes[k]; s.c += offset; shapes[k] = s; }
				}

			var events = new List<Action>();
			foreach (var (pair, trigger) in contacts)
			{
				if (now.TryGetValue(pair, out var t) && t == trigger) continue;
				// no Exit when a side was destroyed, deactivated, or the pair is now ignored
				if (pair.a == null || pair.b == null || pair.a.gameObject == null || pair.b.gameObject == null) continue;
				if (!pair.a.gameObject.activeInHierarchy || !pair.b.gameObject.activeInHierarchy || ignored.Contains(pair)) continue;
				Notify(events, pair, trigger, "Exit");
			}
			foreach (var (pair, trigger) in now)
				if (!(contacts.TryGetValue(pair, out var t) && t == trigger)) Notify(events, pair, trigger, "Enter");
			contacts = now;
			foreach (var e in events) e();
		}

		static void Notify(List<Action> events, Pair pair, bool trigger, string phase)
		{
			Side(events, pair.a, pair.b, trigger, phase);
			Side(events, pair.b, pair.a, trigger, phase);
		}

		// The collider's object gets the message, and so does its rigidbody's object when that is another one.
		static void Side(List<Action> events, Collider self, Collider other, bool trigger, string phase)
		{
			object arg = other;
			if (!trigger)
			{
				var v = self.attachedRigidbody?.velocity ?? Vector3.zero;
				var w = other.attachedRigidbody?.velocity ?? Vector3.zero;
				arg = new Collision(other, v - w);
			}
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			var go = self.gameObject;
			var rb = self.attachedRigidbody;
			events.Add(() => Engine.SendMessage(go, msg, arg));
			if (rb != null && !ReferenceEquals(rb.gameObject, go)) events.Add(() => Engine.SendMessage(rb.gameObject, msg, arg));
		}
	}
}
