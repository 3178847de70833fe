/// <summary>
/// Holds the tuning values for one AI opponent together with its PlayerProfile, which is exposed
/// read-only through playerProfileVal. The single constructor assigns every field, so the
/// initializers never survive construction, and cutOffMin, which has none, is set there too. Values
/// are stored as given, with no range checks and nothing tying each Min to its Max. All tuning
/// fields stay public, so they can still be changed after construction. The class holds no logic
/// and reads none of them itself.
/// </summary>
public class AIProfile
{
	private PlayerProfile playerProfile;

	public int cutOffMin;

	public float rotationSpeed = 2.5f;

	public float shootRateMin = 2f;

	public float shootRateMax = 3f;

	public float accuracyAngle = 5f;

	public int cutOffMax = 5;

	public float cutOffRate = 0.2f;

	public float patrolToNextPointDistance = 10f;

	public float patrolToChaseDistance = 50f;

	public float chaseToAttackDistance = 30f;

	public float chaseToPatrolDistance = 60f;

	public float attackToPatrolDistance = 60f;

	public float aimingDistanceMin = 20f;

	public float aimingDistanceMax = 30f;

	public float stopDelayForFlightTrajectoryControl = 1f;

	public float stopDelayForPatrolToNextPoint = 1.5f;

	public float stopDelayForChaseToAttack = 1.5f;

	public float stopDelayForAiming = 1.5f;

	public PlayerProfile playerProfileVal
	{
		get
		{
			return this.playerProfile;
		}
	}

	public AIProfile(PlayerProfile playerProfile, float rotationSpeed, float shootRateMin, float shootRateMax, float accuracyAngle, int cutOffMin, int cutOffMax, float cutOffRate, float patrolToNextPointDistance, float patrolToChaseDistance, float chaseToAttackDistance, float chaseToPatrolDistance, float attackToPatrolDistance, float aimingDistanceMin, float aimingDistanceMax, float stopDelayForFlightTrajectoryControl, float stopDelayForPatrolToNextPoint, float stopDelayForChaseToAttack, float stopDelayForAiming)
	{
		this.playerProfile = playerProfile;
		this.rotationSpeed = rotationSpeed;
		this.shootRateMin = shootRateMin;
		this.shootRateMax = shootRateMax;
		this.accuracyAngle = accuracyAngle;
		this.cutOffMin = cutOffMin;
		this.cutOffMax = cutOffMax;
		this.cutOffRate = cutOffRate;
		this.patrolToNextPointDistance = patrolToNextPointDistance;
		this.patrolToChaseDistance = patrolToChaseDistance;
		this.chaseToAttackDistance = chaseToAttackDistance;
		this.chaseToPatrolDistance = chaseToPatrolDistance;
		this.attackToPatrolDistance = attackToPatrolDistance;
		this.aimingDistanceMin = aimingDistanceMin;
		this.aimingDistanceMax = aimingDistanceMax;
		this.stopDelayForFlightTrajectoryControl = stopDelayForFlightTrajectoryControl;
		this.stopDelayForPatrolToNextPoint = stopDelayForPatrolToNextPoint;
		this.stopDelayForChaseToAttack = stopDelayForChaseToAttack;
		this.stopDelayForAiming = stopDelayForAiming;
	}
}
