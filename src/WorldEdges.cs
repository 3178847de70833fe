/*
 * Builds four walls around a square play field of side fieldSizeVal, whose corner is this object's
 * position at Start. It then moves this object so the field is centred on the origin. The walls
 * are one unit thick and one unit high, and their textures repeat once per unit of length.
 */
using UnityEngine;

public class WorldEdges : MonoBehaviour
{
	public GameObject up;

	public GameObject down;

	public GameObject left;

	public GameObject right;

	private int edgeHeight = 1;

	private int edgeDepth = 1;

	private void Start()
	{
		float fieldCenterX = base.transform.position.x + RocketConfigParams.fieldSizeVal * 0.5f;
		float fieldCenterZ = base.transform.position.z + RocketConfigParams.fieldSizeVal * 0.5f;
		// With size 100 starting at the origin, left sits at (-0.5,0,50), right at (100.5,0,50),
		// up at z -0.5 and down at z 100.5.
		this.left.transform.position = new Vector3(base.transform.position.x - (this.edgeDepth * 0.5f), 0f, fieldCenterZ);
		this.right.transform.position = new Vector3(base.transform.position.x + RocketConfigParams.fieldSizeVal + this.edgeDepth * 0.5f, 0f, fieldCenterZ);
		this.up.transform.position = new Vector3(fieldCenterX, 0f, base.transform.position.z - (this.edgeDepth * 0.5f));
		this.down.transform.position = new Vector3(fieldCenterX, 0f, base.transform.position.z + RocketConfigParams.fieldSizeVal + this.edgeDepth * 0.5f);
		// The side walls are 2 units longer so they close the corners that the 100-long end walls
		// leave open.
		this.left.transform.localScale = new Vector3(this.edgeDepth, this.edgeHeight, RocketConfigParams.fieldSizeVal + 2);
		this.right.transform.localScale = new Vector3(this.edgeDepth, this.edgeHeight, RocketConfigParams.fieldSizeVal + 2);
		this.up.transform.localScale = new Vector3(RocketConfigParams.fieldSizeVal, this.edgeHeight, this.edgeDepth);
		this.down.transform.localScale = new Vector3(RocketConfigParams.fieldSizeVal, this.edgeHeight, this.edgeDepth);
		base.transform.position = new Vector3(-(RocketConfigParams.fieldSizeVal * 0.5f), 0f, -(RocketConfigParams.fieldSizeVal * 0.5f));
		this.left.renderer.material.mainTextureScale = new Vector2(1f, RocketConfigParams.fieldSizeVal);
		this.right.renderer.material.mainTextureScale = new Vector2(1f, RocketConfigParams.fieldSizeVal);
		this.up.renderer.material.mainTextureScale = new Vector2(RocketConfigParams.fieldSizeVal, 1f);
		this.down.renderer.material.mainTextureScale = new Vector2(RocketConfigParams.fieldSizeVal, 1f);
	}
}
