// Stand-in for Unity's SphereCollider (radius × largest scale axis around the transformed centre).
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override bool WorldShape(out Vector3 c, out Vector3 half)
		{
			c = transform.TransformPoint(center);
			var s = AbsScale();
			half = new Vector3(Mathf.Abs(radius) * Mathf.Max(s.x, Mathf.Max(s.y, s.z)), 0f, 0f);
			return true;
		}
	}
}
