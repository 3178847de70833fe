// Stand-in for Unity's BoxCollider (tested as an axis-aligned box of size × scale around the transformed centre).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool WorldShape(out Vector3 c, out Vector3 half)
		{
			c = transform.TransformPoint(center);
			var s = Vector3.Scale(size, AbsScale()) * 0.5f;
			half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			return false;
		}
	}
}
