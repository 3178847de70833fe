/*
 * Keeps the main camera above the local ship at a height that grows with the distance to the
 * nearest enemy, and in waves mode also the nearest alien. Awake caches the camera and sets its
 * field of view. Each FixedUpdate computes the height, places the target point along the ship's
 * local up axis and lerps the camera towards it.
 */
using System.Collections;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	private GameObject mainCamera;

	private GameObject game;

	private GameManager gameManager;

	private float yPos;

	private float distance;

	private Vector3 wantedPosition;

	private float minDistance;

	private GameObject alien;

	private Transform itemTransform;

	private Transform mainCameraTransform;

	private object[] enemyData;

	private Transform enemyTransform;

	private void Awake()
	{
		this.mainCamera = GameObject.Find("Main Camera");
		this.game = GameObject.Find("Code_game");
		this.gameManager = this.game.GetComponent<GameManager>();
		this.mainCamera.GetComponent<Camera>().fieldOfView = RocketConfigParams.fieldOfViewVal;
		this.itemTransform = base.transform;
		this.mainCameraTransform = this.mainCamera.transform;
	}

	private void FixedUpdate()
	{
		this.distance = this.checkMinDistanceToEnemy();
		// The height is the distance times cameraYCVal, clamped to the config range. For example,
		// a factor of 2 with a range of 20–60 gives 30 at distance 15, 20 at distance 5 and 60 at
		// distance 40.
		if (this.distance * RocketConfigParams.cameraYCVal < RocketConfigParams.cameraYPositionVal)
		{
			this.yPos = RocketConfigParams.cameraYPositionVal;
		}
		else if (this.distance * RocketConfigParams.cameraYCVal > RocketConfigParams.cameraYPositionVal && this.distance * RocketConfigParams.cameraYCVal < RocketConfigParams.cameraYPositionMaxVal)
		{
			this.yPos = this.distance * RocketConfigParams.cameraYCVal;
		}
		else
		{
			this.yPos = RocketConfigParams.cameraYPositionMaxVal;
		}
		this.wantedPosition = this.itemTransform.TransformPoint(0f, this.yPos, 0f);
		// Each step moves the camera by deltaTime times dampingVal of the remaining gap.
		this.mainCameraTransform.position = Vector3.Lerp(this.mainCameraTransform.position, this.wantedPosition, Time.deltaTime * RocketConfigParams.dampingVal);
	}

	private float checkMinDistanceToEnemy()
	{
		// Zero means nothing has been found yet. With no enemies or aliens the method returns 0,
		// which keeps the camera at the minimum height.
		this.minDistance = 0f;
		foreach (DictionaryEntry enemyEntry in this.gameManager.enemiesVal)
		{
			this.enemyData = (object[])enemyEntry.Value;
			// Each enemy entry holds its Transform at index 1.
			this.enemyTransform = (Transform)this.enemyData[1];
			this.distance = Vector3.Distance(this.gameManager.myShipTransformVal.position, this.enemyTransform.position);
			if (this.minDistance == 0f || this.minDistance > this.distance)
			{
				this.minDistance = this.distance;
			}
		}
		if (this.gameManager.gameMode == "waves")
		{
			foreach (DictionaryEntry alienEntry in this.gameManager.aliensVal)
			{
				this.alien = (GameObject)alienEntry.Value;
				this.distance = Vector3.Distance(this.gameManager.myShipTransformVal.position, this.alien.transform.position);
				if (this.minDistance == 0f || this.minDistance > this.distance)
				{
					this.minDistance = this.distance;
				}
			}
		}
		return this.minDistance;
	}
}
