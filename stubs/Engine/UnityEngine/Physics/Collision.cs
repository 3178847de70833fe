// Stand-in for Unity's Collision (what OnCollisionEnter/Exit receive: the other side of the contact).
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get; }
		public Rigidbody rigidbody { get; }
		public Vector3 relativeVelocity { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;

		internal Collision(Collider other, Vector3 relativeVelocity)
		{
			collider = other;
			rigidbody = other.attachedRigidbody;
			this.relativeVelocity = relativeVelocity;
		}
	}
}
