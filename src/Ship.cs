/*
 * Applies mass, drag and angular drag from RocketConfigParams to the rigidbody on Awake. The
 * profile field is read elsewhere; for example, AI reads the ship's name from it.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
	public PlayerProfile profile;

	public GameObject spaceDustParticles;

	private Transform itemTransform;

	private Rigidbody itemRigidbody;

	private void Awake()
	{
		this.itemTransform = base.transform;
		this.itemRigidbody = base.rigidbody;
		this.itemRigidbody.mass = RocketConfigParams.massVal;
		this.itemRigidbody.drag = RocketConfigParams.dragVal;
		this.itemRigidbody.angularDrag = RocketConfigParams.angularDragVal;
	}

	private void Start()
	{
	}
}
