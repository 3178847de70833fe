// Stand-in for Unity's Collider (base of the box and sphere shapes that Physics tests for overlap).
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					var rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		// World shape: centre and, for a sphere, radius in half.x; for a box, the half extents (axis-aligned, rotation ignored).
		internal abstract bool WorldShape(out Vector3 centre, out Vector3 half);

		internal Vector3 AbsScale()
		{
			var s = transform.lossyScale;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}
	}
}
