/*
 * Base for AI ships that switches between Patrol, Chase, Attack and Whait. A subclass must call
 * SetProfile before Init, then call FSMUpdate each frame and override Fire. Patrol picks random
 * "WandarPoint" objects, Chase follows the player ship, and Attack aims at a predicted lead
 * position and fires when lined up. Movement is shown by rotating the transform toward destPos and
 * by the v flag, which StopMove clears and MoveForward sets again through a timed Invoke. The
 * timers elapsedTime and checkTrajectoryTime advance in FSMUpdate and are reset by AimingCheck and
 * FlightTrajectoryControl.
 */
using System;
using UnityEngine;

public class SimpleFSM : MonoBehaviour
{
    protected enum FSMState
    {
        None,
        Patrol,
        Chase,
        Attack,
        Dead,
        Whait,
    }


    public GameObject reticle;
    private GameObject reticleGO;

    /// <summary>
    /// Seconds to wait between volleys, re-rolled after each one.
    /// </summary>
    protected float shootRate;
    protected float elapsedTime;
    protected float checkTrajectoryTime;

    protected FSMState curState;

    protected Vector3 moveDirection;    
    protected float h;
    /// <summary>
    /// Thrust on or off, cleared for timed pauses and set again by MoveForward.
    /// </summary>
    protected bool v;

    protected Transform playerTransform;    
    protected Vector3 destPos;
    protected GameObject[] pointList;

    /// <summary>
    /// Distance to destPos at the last trajectory check, starting at 100.
    /// </summary>
    protected float prevStateDistance;

    private AIProfile aiProfile;
    protected GameManager gameManager;
    private bool aimingLock;

    public void SetProfile(AIProfile aiProfile)
    {
        this.aiProfile = aiProfile;
    }

    /// <summary>
    /// Needs aiProfile set and at least one tagged point, since FindNextPoint indexes the point
    /// list.
    /// </summary>
    protected void Init()
    {
        elapsedTime = 0.0f;
        checkTrajectoryTime = 0.0f;                
        prevStateDistance = 100;


        curState = FSMState.Patrol;
        shootRate = aiProfile.shootRateMin;
        pointList = GameObject.FindGameObjectsWithTag("WandarPoint");
        FindNextPoint();
        MoveForward();
    }

    /// <summary>
    /// The player transform is refreshed each frame while one exists; if it vanishes, Whait
    /// overrides the state before the switch, and the previous transform is kept.
    /// </summary>
    protected void FSMUpdate()
    {
        if (gameManager.myShipTransformVal != null)
        {
            playerTransform = gameManager.myShipTransformVal;                        
        }
        else
        {
            curState = FSMState.Whait;
        }

        switch (curState)
        {
            case FSMState.Patrol:
                UpdatePatrolState();
                break;

            case FSMState.Chase:
                UpdateChaseState();
                break;

            case FSMState.Attack:
                UpdateAttackState();
                break;

            case FSMState.Dead:
                UpdateDeadState();
                break;

            case FSMState.Whait:
                UpdateWhaitState();
                break;
        }

        elapsedTime += Time.deltaTime;
        checkTrajectoryTime += Time.deltaTime;

    }

    protected void UpdateWhaitState(){
        if (gameManager.myShipTransformVal != null)
        {
            curState = FSMState.Patrol;
        }
    }

    /// <summary>
    /// Every 2 seconds, if the distance to destPos changed by less than 5 units, e.g. 40 then 37,
    /// the ship pauses and resumes after a delay; this is skipped while aiming is locked.
    /// </summary>
    protected void FlightTrajectoryControl()
    {
        if (checkTrajectoryTime >= 2f)
        {
            if (((Mathf.Abs(Vector3.Distance(transform.position, destPos) - prevStateDistance) < 5)) && !aimingLock)
            {
                StopMove();                                    
                Invoke("MoveForward", aiProfile.stopDelayForFlightTrajectoryControl);              
            }

            prevStateDistance = Mathf.Abs(Vector3.Distance(transform.position, destPos));
            checkTrajectoryTime = 0f;
        }
    }

    /// <summary>
    /// Arrival at the waypoint is checked first, so the ship only starts chasing while it is still
    /// travelling.
    /// </summary>
    protected void UpdatePatrolState()
    {
        if (Vector3.Distance(transform.position, destPos) <= aiProfile.patrolToNextPointDistance)
        {
            StopMove();            
            FindNextPoint();
            Invoke("MoveForward", aiProfile.stopDelayForPatrolToNextPoint);
        }else if (Vector3.Distance(transform.position, playerTransform.position) <= aiProfile.patrolToChaseDistance)
        {
            curState = FSMState.Chase;
        }

        SetMoveDirection();
        FlightTrajectoryControl();
    }

    /// <summary>
    /// Inside the attack distance the ship pauses and switches to Attack; beyond the patrol
    /// distance it gives up; in between it keeps chasing.
    /// </summary>
    protected void UpdateChaseState()
    {
        destPos = playerTransform.position;
        float dist = Vector3.Distance(transform.position, playerTransform.position);

        if (dist <= aiProfile.chaseToAttackDistance)
        {            
            StopMove();              
            Invoke("MoveForward", aiProfile.stopDelayForChaseToAttack);
            curState = FSMState.Attack;
        }
        else if (dist >= aiProfile.chaseToPatrolDistance)
        {
            curState = FSMState.Patrol;
        }

        SetMoveDirection();
    }

    /// <summary>
    /// Three passes refine the lead: each measures distance to the previous estimate, but always
    /// projects from the player's current position.
    /// </summary>
    protected void UpdateAttackState()
    {        
        destPos = playerTransform.position;
        for (int i = 0; i < 3; i++)
        {
            destPos = Anticipating(destPos);
        }        

        float dist = Vector3.Distance(transform.position, destPos);
        // Inside the aiming window the ship pauses once; the lock blocks another pause until the
        // ship leaves the window or falls back to Patrol.
        if ((dist >= aiProfile.aimingDistanceMin) && (dist <= aiProfile.aimingDistanceMax) && !aimingLock){
            aimingLock = true;
            StopMove();
            Invoke("MoveForward", aiProfile.stopDelayForAiming);
            curState = FSMState.Attack;
        }else if (dist >= aiProfile.attackToPatrolDistance){
            aimingLock = false;
            curState = FSMState.Patrol;
        }
        else if ((dist < aiProfile.aimingDistanceMin) || (dist > aiProfile.aimingDistanceMax)){
            aimingLock = false;
        }

        SetMoveDirection();
        FlightTrajectoryControl();
        AimingCheck();        
    }

    /// <summary>
    /// Empty here; subclasses supply the shot, and AimingCheck also calls it by name through
    /// Invoke.
    /// </summary>
    protected virtual void Fire(){ }

    protected void UpdateDeadState(){ }

    /// <summary>
    /// If the chosen point lies within 5 units of the ship on x and z, one random offset of up to
    /// 10 on each axis is added; the shifted point is not checked again.
    /// </summary>
    protected void FindNextPoint()
    {        
        int rndIndex = UnityEngine.Random.Range(0, pointList.Length);
        float radius = 10;
        Vector3 offset = Vector3.zero;
            
        destPos = pointList[rndIndex].transform.position + offset;

        if (IsInCurrentRange(destPos))
        {
            offset = new Vector3(UnityEngine.Random.Range(-radius, radius), 0, UnityEngine.Random.Range(-radius, radius));

            destPos = pointList[rndIndex].transform.position + offset;
        }
    }

    /// <summary>
    /// A square test, so both axis gaps must be 5 or less, e.g. (4, 0, 4) away counts as in range.
    /// </summary>
    protected bool IsInCurrentRange(Vector3 pos)
    {
        float xDistance = Mathf.Abs(pos.x - transform.position.x);
        float zDistance = Mathf.Abs(pos.z - transform.position.z);      
        
        if (xDistance <= 5 && zDistance <= 5)
            return true;

        return false;
    }

    /// <summary>
    /// Turns a fraction of the way toward destPos each frame, set by deltaTime times the profile's
    /// rotation speed.
    /// </summary>
    protected void SetMoveDirection()
    {                                            
        Quaternion rot = Quaternion.LookRotation(destPos - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * aiProfile.rotationSpeed);
    }    
   
    private void StopMove(){
        v = false;
    }
    private void MoveForward(){
        v = true;
    }

    /// <summary>
    /// Fires when the nose is within accuracyAngle of destPos and shootRate seconds have passed,
    /// then schedules cutOff extra shots, e.g. 2 shots at a rate of 0.1 fire at 0.1 s and 0.2 s
    /// after the first.
    /// </summary>
    private void AimingCheck()
    {
        Vector3 dirToPoint = destPos - transform.position;
        Vector3 forward = transform.forward;
        float angleToTarget = Vector3.Angle(dirToPoint, forward);

        if (angleToTarget < aiProfile.accuracyAngle)
        {
            if (elapsedTime >= shootRate)
            {
                Fire();
                         
                //cutOff
                int cutOff = UnityEngine.Random.Range(aiProfile.cutOffMin, aiProfile.cutOffMax);
                if (cutOff > 0)
                {
                    for (int i = 1; i <= cutOff; i++)
                    {
                        Invoke("Fire", aiProfile.cutOffRate*i);
                    }
                }
                
                elapsedTime = 0.0f;
                shootRate = UnityEngine.Random.Range(aiProfile.shootRateMin, aiProfile.shootRateMax);
            }
        }
    }

    /// <summary>
    /// Travel time is distance over beam speed plus own speed, e.g. 100 / (40 + 10) = 2 s; a player
    /// moving at (5, 0, 0) is then led by 10 units on x.
    /// </summary>
    private Vector3 Anticipating(Vector3 presciencePosition){
        float distance = Vector3.Distance(transform.position, presciencePosition);
        float displacementTime = distance / (RocketConfigParams.beamVelocityVal + transform.rigidbody.velocity.magnitude);
        return playerTransform.position + (playerTransform.rigidbody.velocity * displacementTime);
    }

    private void OnDestroy(){
    }
}
