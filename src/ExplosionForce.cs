/*
 * Once, at Start, pushes every rigidbody within Radius outward, using the collider's own rigidbody
 * or else its parent's.
 */
using UnityEngine;

public class ExplosionForce : MonoBehaviour {

	public float Radius = 1f;
	public float Power = 1f;
	// Use this for initialization
	void Start () {
	
		Collider[] cols = Physics.OverlapSphere(transform.position, Radius);
		foreach(Collider col in cols)
		{
			if(!col)
			{
				continue;
			}else
			{
				if(col.rigidbody !=null || (col.transform.parent!=null && col.transform.parent.rigidbody!=null))
				{
					Rigidbody body = col.rigidbody;
					if(!body){
						body = col.transform.parent.rigidbody;
					}

					// VelocityChange ignores mass, so every body gets the same speed change.
					body.AddExplosionForce(Power, transform.position, Radius, 0, ForceMode.VelocityChange);
				}
			}
		}
	}
}
