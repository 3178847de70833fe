// Stand-in for Unity's Rigidbody (velocity, forces and drag integrated by Physics.Step; no gravity, no spin).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;   // kept, but there is no gravity in space
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		// Accumulated since the last step: acceleration (× dt at the step) and direct velocity change.
		internal Vector3 pendingAccel, pendingDv;

		float InvMass => 1f / Mathf.Max(mass, 1e-7f);

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: pendingAccel += force * InvMass; break;
				case ForceMode.Acceleration: pendingAccel += force; break;
				case ForceMode.Impulse: pendingDv += force * InvMass; break;
				case ForceMode.VelocityChange: pendingDv += force; break;
			}
		}

		// Push away from the point (lowered by upwardsModifier), fading linearly to zero at the radius (no fade if radius is 0).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			var d = position - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = Vector3.Distance(position, explosionPosition);
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((d.sqrMagnitude > 1e-10f ? d.normalized : Vector3.up) * (explosionForce * k), mode);
		}

		internal void Integrate(float dt)
		{
			var v = velocity + pendingAccel * dt + pendingDv;
			pendingAccel = pendingDv = Vector3.zero;
			v *= Mathf.Max(0f, 1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			if (v.sqrMagnitude > 0f) transform.position += v * dt;
		}
	}
}
