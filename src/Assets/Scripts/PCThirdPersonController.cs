/*
 * Drives one player character. Each frame, Update reads animator state and calls UpdateMovement,
 * which picks a target (the ball while receiving, otherwise targetPoint), turns toward it and sets
 * hasTarget. Update then moves the CharacterController forward at runSpeed and sets the animator
 * Speed to 0.8 while hasTarget holds. Actions such as throwing, shooting, kicking, punching,
 * tackling and ground attacks fire animator triggers and pause the player through PlayerVariables.
 * The ball is released later by BallMovementDelay, which acts only if this player still owns it.
 * Coroutines raise recievingBall, _moveToDownedOpponent and AttackingPlayerOnGround for a fixed
 * time.
 */
using UnityEngine;
using System.Collections;

public class PCThirdPersonController : MonoBehaviour {

    private Transform soccerBall;
    public Transform targetPoint;   //target point for movement
    private CollisionFlags collisionFlags;  //collision flag from controller.move()
    public Vector3 direction;   //direction to next point on path
    public float runSpeed=50f;
    public float kickSpeed=20f;
    public float passSpeed=10f;
    public float rotateSpeed=1f;
    public Vector3 ballDirection;
    /// <summary>
    /// Taken from the child "Show State/StateDebug" in Awake; if that child is absent, Awake throws
    /// a NullReferenceException.
    /// </summary>
    private GUIText currentState;
    public string currentStateText;

    private Vector3 ballDir;
    private float ballSpeed;
    private Animator animator;
    private bool coroutineLoop=true;
    private bool canAttack = true;
    public Transform rightHandBone;
    public Transform leftHandBone;
    private Transform thisTransform;
    private Collisions collisions;
    private BallBehavior ballBehavior;
    private Rigidbody ballRigidBody;
    private SoccerTeam soccerTeam;
    private GameLogic gameLogic;
    public bool recievingBall = false;
    private AudioClip[] audioClip;
    private AudioSource[] audioSources;
    private AnimatorStateInfo currentBaseState;
    private AnimatorStateInfo currentArmState;
    private RagdollController ragdollController;
    private PlayerVariables playerVariables;
    private float dist;
    private Vector3 forward;
    private bool gamePaused = false;
    private bool hasTarget;

    private float currentRunAnimSpeed;

    private int loaderCounter = 0;

    private CharacterController characterController;
    public bool chasingPlayer;

    /// <summary>
    /// True for two seconds after MoveToDownedOpponent, and only when the opponent was open to a
    /// ground attack; read through moveToDownedOpponent.
    /// </summary>
    public bool _moveToDownedOpponent;
    private bool AttackingPlayerOnGround;
    /// <summary>
    /// Holds the running RepeatBloodParticle enumerator so StompHit and BatGroundHit can stop it;
    /// each AttackPlayerOnGround replaces it.
    /// </summary>
    public IEnumerator repeatBloodParticle;
    public IEnumerator distanceToBall;
    public float distToBall;

    public bool moveToDownedOpponent
    {
        get { return _moveToDownedOpponent; }
    }

    void Awake()
    {
        thisTransform = transform;
        animator = thisTransform.GetComponent<Animator>();
        soccerBall = GameObject.FindWithTag("SoccerBall").transform;
        ballBehavior = soccerBall.GetComponent<BallBehavior>();
        ballRigidBody = soccerBall.GetComponent<Rigidbody>();
        currentState = thisTransform.FindChild("Show State/StateDebug").GetComponent<GUIText>();
        collisions = thisTransform.GetComponent<Collisions>();
        gameLogic = Camera.main.GetComponent<GameLogic>();
        audioClip = gameLogic.GetComponent<AudioManager>().audioClip;
        audioSources = thisTransform.GetComponents<AudioSource>();
        ragdollController = thisTransform.GetComponent<RagdollController>();
        characterController = thisTransform.GetComponent<CharacterController>();
        recievingBall = false;
    }
	
	void Start ()
    {
        // The right hand decides which naming scheme is used; the left-hand path is never checked
        // on its own.
        rightHandBone = this.gameObject.transform.Find("MaleArm/COG/Back/Shoulder_Right/Upperarm_Right/Forearm_Right/Hand_Right");
        leftHandBone = this.gameObject.transform.Find("MaleArm/COG/Back/Shoulder_Left/Upperarm_Left/Forearm_Left/Hand_Left");

        // some models use a different bone naming scheme
        if (rightHandBone == null)
        {
            rightHandBone = this.gameObject.transform.Find("MaleArm/COG/Back/Shoulder.Right/Upperarm.Right/Forearm.Right/Hand.Right");
            leftHandBone = this.gameObject.transform.Find("MaleArm/COG/Back/Shoulder.Left/Upperarm.Left/Forearm.Left/Hand.Left");
        }

        playerVariables = thisTransform.GetComponent<PlayerVariables>();
        enabled = true;
        characterController.enabled = true;
        // Snaps the height back to y=0 every 7 seconds for as long as coroutineLoop stays true.
        StartCoroutine(HackyFixYPos(7.0f));
        // Created but not started, so repeatBloodParticle is not null before the first ground
        // attack.
        repeatBloodParticle = RepeatBloodParticle(4.5f);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (playerVariables.playerIsLive)
        {
            // Layer 0 is the base layer and layer 1 the arm layer that punch() compares against;
            // these values are only refreshed while the player is live.
            currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
            currentArmState = animator.GetCurrentAnimatorStateInfo(1);
            currentRunAnimSpeed = animator.GetFloat("Speed");
        }

        if (playerVariables.playerIsLive && !playerVariables.playerIsPaused && !playerVariables.playerPausedInPlace && !gameLogic.gamePaused)
        {
            UpdateMovement();
        }

        // Uses the heading UpdateMovement left behind, at a constant runSpeed not scaled by
        // distance. Unlike the check above, this one leaves out playerIsPaused, and hasTarget
        // keeps whatever UpdateMovement last set.
        if (hasTarget && targetPoint && playerVariables.playerIsLive && !playerVariables.playerPausedInPlace && !gameLogic.gamePaused)
        {
            characterController.Move(thisTransform.forward * runSpeed * Time.deltaTime);

            if (currentRunAnimSpeed != 0.8f)
            {
                animator.SetFloat("Speed", 0.8f);
            }
        }
	}

    public void UpdateMovement()
    {
        // Receiving takes priority over the ragdoll and pause checks of the next branch.
        // targetPoint is overwritten with the ball, so the player keeps heading for it after
        // recievingBall clears, until something assigns a new target.
        if (recievingBall)
        {
            targetPoint = soccerBall;
            //calculate direction to destination
            direction = targetPoint.position - thisTransform.position;       //direction = target position - ai position
            direction.y = 0;


            //turn - only move forward when angle to desired direction is small enough
            if (direction.sqrMagnitude >= 1F)
                thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(direction), rotateSpeed * Time.deltaTime);

            //calculate relative position of destination (1 if in front, -1 if behind, 0 if exatly to side)
            thisTransform.eulerAngles = new Vector3(0, thisTransform.eulerAngles.y, 0);
            forward = thisTransform.TransformDirection(Vector3.forward);
            // Set without a distance check, unlike the branches below, so the player keeps running
            // for as long as it is receiving.
            hasTarget = true;
        }
        else if (targetPoint && !ragdollController.enableRagdoll && playerVariables.playerIsLive && !playerVariables.playerIsPaused && !playerVariables.playerPausedInPlace)
        {
            //calculate direction to destination
            direction = targetPoint.position - thisTransform.position;       //direction = target position - ai position

            direction.y = 0;
            // A chasing player stops at sqrMagnitude 1.9, about 1.38 units from the target;
            // otherwise the stop distance is about 0.11 units (0.013 squared). Turning happens
            // only beyond about 0.71 units (0.5 squared), so the player holds its heading on the
            // last stretch. The Slerp factor is rotateSpeed × deltaTime; with rotateSpeed 1 at 60
            // fps it covers about 1.7% of the remaining angle each frame.
            if (chasingPlayer)  //if the player is chasing the player need to stop walking into target once a certain distance is reached
            {
                if (direction.sqrMagnitude >= 1.9f)    //if the below sq mag equals tooo close to just hand off to where they are standing (on top of) and will be vunerable to stomping
                {
                    hasTarget = true;
                 
                    if (direction.sqrMagnitude >= 0.5F)
                        thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(direction), rotateSpeed * Time.deltaTime);

                    //calculate relative position of destination (1 if in front, -1 if behind, 0 if exatly to side)
                    thisTransform.eulerAngles = new Vector3(0, thisTransform.eulerAngles.y, 0);
                    forward = thisTransform.TransformDirection(Vector3.forward);
                }                    
                else     //if they get here look down at the ball immediately
                {
                    // Stops here, zeroes the animation speed and turns toward the ball instead of
                    // the target.
                    hasTarget = false;
                    animator.SetFloat("Speed", 0f);

                    ballDirection = soccerBall.position - thisTransform.position;
                    ballDirection.y = 0;

                    if (ballDirection.sqrMagnitude >= 0.5f)
                        thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(ballDirection), rotateSpeed * Time.deltaTime);
                }
            }
            else
            {
                if (direction.sqrMagnitude >= 0.013F)               //if the distance is less than the target the ai must be at then stop moving and face the ball immediately
                {
                    hasTarget = true;

                    if (direction.sqrMagnitude >= 0.5F)
                        thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(direction), rotateSpeed * Time.deltaTime);

                    //calculate relative position of destination (1 if in front, -1 if behind, 0 if exatly to side)
                    thisTransform.eulerAngles = new Vector3(0, thisTransform.eulerAngles.y, 0);
                    forward = thisTransform.TransformDirection(Vector3.forward);
                }
                else
                {
                    // Same stop-and-face-ball step as the chasing case, reached once within about
                    // 0.11 units of the target.
                    hasTarget = false;
                    animator.SetFloat("Speed", 0f);

                    ballDirection = soccerBall.position - thisTransform.position;
                    ballDirection.y = 0;

                    if (ballDirection.sqrMagnitude >= 0.5F)
                        thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(ballDirection), rotateSpeed * Time.deltaTime);
                }
            }                
        }
        else
        {
            
            // Covers a missing target, an active ragdoll, or a live or pause check failing: the
            // player stops moving on the next Update.
            hasTarget = false;
        }
    }

    public bool playerHasTheBall()
    {        
        // Ownership is decided only by BallBehavior.myOwner, not by what Collisions reports as
        // held.
        return(ballBehavior.myOwner == this.transform);
    }

    public void throwBall(Transform receiver)
    {

        if (playerHasTheBall())
        {
            animator.SetTrigger("ThrowBall");
            playerVariables.PauseInPlace(0.9f, true);
            transform.LookAt(receiver);
            // The ball speed equals the distance to the receiver, so a receiver 10 units away gets
            // a speed of 10.
            ballSpeed = Vector3.Distance(transform.position, receiver.position);
            ballDir = transform.forward;
            ballDir = new Vector3(ballDir.x, ballDir.y, ballDir.z);
            // Replaces the vertical part with sin 21° ≈ 0.358 before normalizing. Example: forward
            // (0,0,1) becomes about (0,0.337,0.941).
            ballDir.y = Mathf.Sin(21 * Mathf.Deg2Rad);
            ballDir.Normalize();

            StartCoroutine(BallMovementDelay(0.25f, ballDir, ballSpeed, true));
        }

    }

    public void shoot(Vector3 DirectionToThrow)
    {
        if (playerHasTheBall())
        {
            animator.SetTrigger("ThrowBall");
            playerVariables.PauseInPlace(0.9f, true);

            // This direction is not normalized, so the launch speed scales with DirectionToThrow.
            // A unit horizontal direction gives a length of about 1.06, so a speed of about 2.12.
            ballSpeed = 2.0f;
            if (Debug.isDebugBuild)
            {
                Debug.Log("face goal and throw at" + DirectionToThrow + " speed is" + ballSpeed);
            }
            transform.LookAt(transform.position + DirectionToThrow);
            ballDir = DirectionToThrow;
            ballDir.y = Mathf.Sin(21 * Mathf.Deg2Rad);
            // The velocity is set straight away and set again 0.25 s later by BallMovementDelay,
            // if this player still owns the ball then.
            ballRigidBody.velocity = ballDir * ballSpeed;

            StartCoroutine(BallMovementDelay(0.25f, ballDir, ballSpeed, true));
        }

    }

    public void punch()
    {

        if (playerVariables.playerIsLive && gameLogic.isGameInPlay)
        {
            // Comparing against the arm layer's current state keeps a punch or bat swing from
            // being retriggered while it is still playing.
            if (!playerVariables.hasWeapon && currentArmState.fullPathHash != Animator.StringToHash("Arms.Punch"))
            {
                if (playerVariables.playerCanAttack)
                {
                    animator.SetTrigger("Punch");

                    // Uses the first idle AudioSource; if every source is playing, the punch is
                    // silent.
                    for (int i = 0; i < audioSources.Length; i++)
                    {
                        if (!audioSources[i].isPlaying)
                        {
                            audioSources[i].clip = audioClip[1];
                            audioSources[i].volume = 0.5f;
                            audioSources[i].PlayDelayed(0);
                            break;
                        }
                    }
                }
            }
            else if (playerVariables.hasWeapon && currentArmState.fullPathHash != Animator.StringToHash("Arms.BatSwing"))
            {
                if (playerVariables.playerCanAttack)
                {
                    animator.SetTrigger("SwingBat");

                    for (int i = 0; i < audioSources.Length; i++)
                    {
                        if (!audioSources[i].isPlaying)
                        {
                            audioSources[i].clip = audioClip[0];
                            audioSources[i].Play();
                            break;
                        }
                    }
                }
            }
        }
	}

    public void Tackle()
    {
        // Speed is 0.8 while Update drives a run, so a tackle is only possible when running.
        if (animator.GetFloat("Speed") > 0.75f && playerVariables.playerIsLive && gameLogic.isGameInPlay && !playerVariables.hasWeapon && playerVariables.playerCanAttack)
        {
            playerVariables.PausePlayer(2.4f, false);
            playerVariables.AllowMecanimMovement(2.4f);
            animator.SetTrigger("Tackle");
        }
    }

    public void KickBall()
    {
        // Needs the ball to be held through Collisions and its capsule collider enabled; the team
        // is dispossessed at once, while the ball itself leaves 0.7 s later.
        if (collisions.objectHeld == soccerBall && ballBehavior.capsuleCollider.enabled && playerVariables.playerIsLive)
        {
            collisions.myTeam.DispossessTeam();
            playerVariables.PausePlayer(3f, true);
            ballBehavior.DisableBallCollider(0.5f);
            ballDir = transform.forward;
            ballDir = new Vector3(ballDir.x, ballDir.y, ballDir.z);
            // The lift angle comes from GameLogic.dirY in degrees and the speed from
            // GameLogic.ballSpeed.
            ballDir.y = Mathf.Sin(gameLogic.dirY * Mathf.Deg2Rad);
            ballDir.Normalize();

            StartCoroutine(BallMovementDelay(0.7f, ballDir, gameLogic.ballSpeed));

            // The kick animation and sound play only when BallBehavior also lists this player as
            // owner, which the check above does not require.
            if (ballBehavior.myOwner == thisTransform)            
            {
                animator.SetTrigger("KickBall");

                for (int i = 0; i < audioSources.Length; i++)
                {
                    if (!audioSources[i].isPlaying)
                    {
                        audioSources[i].clip = audioClip[5];
                        audioSources[i].volume = 0.85f;
                        audioSources[i].PlayDelayed(1);
                        break;
                    }
                }
            }
        }
    }

    public void AttackPlayerOnGround(bool hasAWeapon, PlayerVariables playerSteppingOnPlayerVars)
    {
        if (collisions.playerSteppingOnPlayerVars.enabled)
        {
            // The victim's stompingPauseTime is set to the same 5 s as this player's pause, and
            // marking the victim closed stops MovingToDownedOpponent from flagging it for others.
            playerVariables.PausePlayer(5, true);
            collisions.playerSteppingOnRagdollController.stompingPauseTime = 5;
            collisions.playerSteppingOnRagdollController.playerOpenToGroundAttack = false;

            if (!hasAWeapon)
            {
                animator.SetTrigger("GroundAttack");
            }
            else
            {
                animator.SetTrigger("GroundAttackWithWeapon");
            }

            // A fresh enumerator is needed each time because a finished one cannot be restarted;
            // it keeps AttackingPlayerOnGround true for 4.5 s.
            repeatBloodParticle = RepeatBloodParticle(4.5f);
            StartCoroutine(repeatBloodParticle);
        }
    }

    void StompHit()
    {        
        // Once no player is underfoot, the attack ends early: the animation breaks, the pause
        // lifts and the previous victim is reopened to ground attacks. Any exception from those
        // two steps is swallowed.
        if (!collisions.playerSteppingOn)
        {
            animator.SetTrigger("BreakAnimation");            
            playerVariables.StopPausePlayer();
            try
            {
                StopCoroutine(repeatBloodParticle);
                collisions.previousPlayerSteppingOnRagdollController.playerOpenToGroundAttack = true;
            }
            catch
            {
            }
        }
            
        if (AttackingPlayerOnGround && collisions.playerSteppingOnPlayerVars)
        {            
            playerVariables.PlaySound(6);
            collisions.playerSteppingOnPlayerVars.blood.Play();
            // Random.Range with ints excludes the upper bound, so a stomp deals 2 or 3.
            collisions.playerSteppingOnPlayerVars.PlayerAttacked(UnityEngine.Random.Range(2,4));
        }
    }

    void BatGroundHit()
    {
        if (!collisions.playerSteppingOn)
        {
            animator.SetTrigger("BreakAnimation");
            playerVariables.StopPausePlayer();            
            try
            {
                StopCoroutine(repeatBloodParticle);
                collisions.previousPlayerSteppingOnRagdollController.playerOpenToGroundAttack = true;
            }
            catch
            {
            }
        }

        if (AttackingPlayerOnGround && collisions.playerSteppingOnPlayerVars)
        {            
            playerVariables.PlaySound(2);
            collisions.playerSteppingOnPlayerVars.blood.Play();
            // Bat hits deal 3, 4 or 5 because the upper bound 6 is excluded.
            collisions.playerSteppingOnPlayerVars.PlayerAttacked(UnityEngine.Random.Range(3,6));
        }
    }

    private bool teamHasTheBall()
    {
        return soccerTeam.hasTheBall;
    }

    private bool isPC()
    {
        return soccerTeam.isPC;
    }

    /// <summary>
    /// Only clears the flag; a pending RecievingBall coroutine will still set it false again when
    /// its wait ends.
    /// </summary>
    public void StopRecieveCoroutines()
    {
        recievingBall = false;
    }

    private IEnumerator BallMovementDelay(float waitTime, Vector3 ballMovementDir, float ballMovementSpeed, bool spinBall = false)
    {
        yield return new WaitForSeconds(waitTime);

        // If the ball was taken during the wait, nothing is released.
        if (ballBehavior.myOwner == thisTransform)
        {
            collisions.objectHeld = null;
            soccerBall.transform.parent = null;
            ballBehavior.myOwner = null;
            soccerBall.GetComponent<Rigidbody>().velocity = ballMovementDir * ballMovementSpeed;
            ballBehavior.previousBallOwner = thisTransform;
            // Example: a pass releases here 0.25 s after throwBall, with previousBallOwner set to
            // this player.
            ballBehavior.gameSeconds = 0.5f;
            collisions.myTeam.DispossessTeam();
        }        
    }

    public void MoveToDownedOpponent(Transform opponentOnGround, RagdollController opponentRagdoll)
    {        
        StartCoroutine(MovingToDownedOpponent(2.0f, opponentOnGround, opponentRagdoll));
    }

    private IEnumerator MovingToDownedOpponent(float waitTime, Transform opponentOnGround, RagdollController opponentRagdoll)
    {
        // Retargeting to the opponent's head bone also clears chasingPlayer, so UpdateMovement
        // uses the short stop distance of about 0.11 units. If the bone path is missing,
        // targetPoint becomes null and the player stops.
        if (targetPoint != opponentOnGround.FindChild("MaleArm/COG/Back/Neck/Head"))
        {
            chasingPlayer = false;
            targetPoint = opponentOnGround.FindChild("MaleArm/COG/Back/Neck/Head");
        }     

        if (opponentRagdoll.playerOpenToGroundAttack)
        {
            _moveToDownedOpponent = true;
        }
        else
        {
            _moveToDownedOpponent = false;
        }

        yield return new WaitForSeconds(waitTime);
        _moveToDownedOpponent = false;
    }

    public void RecieveBall(float pauseTime)
    {
        StartCoroutine(RecievingBall(pauseTime));
    }

    private IEnumerator RecievingBall(float waitTime)
    {
        // Overlapping calls share one flag. Example: RecieveBall(2) at t=0 and again at t=1 clears
        // recievingBall at t=2, when the first coroutine ends.
        recievingBall = true;
        if (Debug.isDebugBuild)
        {
            Debug.Log("recieve ball");
        }
        yield return new WaitForSeconds(waitTime);
        recievingBall = false;
    }

    private IEnumerator RepeatBloodParticle(float waitTime)
    {
        // StompHit and BatGroundHit apply damage only while this flag is true.
        AttackingPlayerOnGround = true;
        yield return new WaitForSeconds(waitTime);

        if (collisions.playerSteppingOnPlayerVars)
        {
            // The blood decal is created only when the attack lasts the full wait without being
            // stopped.
            collisions.playerSteppingOnPlayerVars.CreateBloodDecal();
        }

        AttackingPlayerOnGround = false;
    }

    private IEnumerator HackyFixYPos(float waitTime)
    {
        while (coroutineLoop)
        {
            if (thisTransform.position.y != 0.0f)
            {
                Vector3 fixPos = thisTransform.position;
                fixPos.y = 0.0f;
                thisTransform.position = fixPos;
            }

            yield return new WaitForSeconds(waitTime);
        }        
    }
}
