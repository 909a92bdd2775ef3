/*
 * Drives a touch- or keyboard-controlled soccer player. Each frame it turns joystick input into
 * camera-relative movement, feeds a speed value to the Animator and times how long the action
 * button is held in heldTime. On release, a player without the ball punches, tackles, swings a bat
 * or attacks a downed opponent, while the ball owner throws on a short press or kicks on a longer
 * hold. Throws and kicks start an animation and a delayed BallMovementDelay coroutine, which
 * launches the ball only if this player still owns it. Ground attacks disable this component and
 * start RepeatBloodParticle, whose flag gates the damage applied by StompHit and BatGroundHit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterControllerLogic : MonoBehaviour
{

    public float speed = 7f;

    /// <summary>
    /// Recomputed by ThrowBall from the distance to the target before each throw.
    /// </summary>
    private float ballSpeed = 14f;
    public GameLogic gameLogic;
    public TouchInputHolder touchInput;
    /// <summary>
    /// Throw elevation in degrees; its sine replaces the y of the facing direction before
    /// normalizing.
    /// </summary>
    private float ballAngle = 31f;
    [SerializeField] private Animator animator;
    private float h;
    private float v;
    private Transform thisTransform;
    private CharacterController character; // Reference to the CharacterController component.
    private AnimatorStateInfo currentBaseState;
    private AnimatorStateInfo currentArmState;
    public Collisions collisions;
    //Handling player states
    private int pickUpState;


    public Transform cameraTransform;

    private Transform objectHeld;
    private Transform soccerBall;
    private Rigidbody soccerBallRigidbody;


    private Vector3 ballDir;
    private float ballVelocity = 0;
    private float Vx;
    private float Vy;
    private float flightDuration = 0;

    /// <summary>
    /// Set by CalcDistanceToFacingPlayer; it is 20 when the cast finds nothing useful.
    /// </summary>
    public float distToPlayer;

    private RaycastHit hit;


    public Vector3 playerPos;
    private BallBehavior ballBehavior;
    private AudioClip[] audioClip;
    private AudioSource[] audioSources;

    private bool createDecal = false;

    private bool coroutineLoop = true;
    /// <summary>
    /// Cleared for 5 seconds by StopRepeatAttack so a ground attack cannot be repeated at once.
    /// </summary>
    private bool canAttack = true;

    private Vector3 movement;
    private Vector2 absJoyPos = new Vector2();
    private float philtest;

    Vector3 horizontalVelocity;

    private PlayerVariables recievingPlayerVars;
    /// <summary>
    /// Seconds the action button has been held, reset to 0 on release; a nonzero value keeps Update
    /// past its early return.
    /// </summary>
    public float heldTime;
    private PlayerVariables playerVariables;
    private PCThirdPersonController pcThirdPersonController;
    private CharacterControllerLogic characterControllerLogic;
    private SoccerTeam soccerTeam;
    /// <summary>
    /// True while RepeatBloodParticle runs; StompHit and BatGroundHit only deal damage while it is
    /// set.
    /// </summary>
    private bool AttackingPlayerOnGround = false;
    /// <summary>
    /// Kept so the hit handlers can stop the running instance; Start assigns an unstarted one so
    /// StopCoroutine never gets null.
    /// </summary>
    public System.Collections.IEnumerator repeatBloodParticle;

    void Awake()
    {
        thisTransform = GetComponent<Transform>();
        collisions = thisTransform.GetComponent<Collisions>();
        playerVariables = thisTransform.GetComponent<PlayerVariables>();
        // characterControllerLogic is this same component, cached so AttackPlayerOnGround can
        // disable it.
        characterControllerLogic = thisTransform.GetComponent<CharacterControllerLogic>();
        pcThirdPersonController = thisTransform.GetComponent<PCThirdPersonController>();
        character = thisTransform.GetComponent<CharacterController>();
        animator = thisTransform.GetComponent<Animator>();
        audioSources = thisTransform.GetComponents<AudioSource>();
        soccerTeam = playerVariables.soccerTeam;
        // Needs objects tagged MainCamera and SoccerBall to exist at Awake, or these lookups
        // throw.
        gameLogic = GameObject.FindWithTag("MainCamera").GetComponent<GameLogic>();
        touchInput = gameLogic.GetComponent<TouchInputHolder>();
        audioClip = gameLogic.GetComponent<AudioManager>().audioClip;
        cameraTransform = Camera.main.transform;
        soccerBall = GameObject.FindWithTag("SoccerBall").transform;
        soccerBallRigidbody = soccerBall.GetComponent<Rigidbody>();
        ballBehavior = soccerBall.GetComponent<BallBehavior>();
        objectHeld = soccerBall;

        // Compared with the base layer's fullPathHash; while this state plays, button input is
        // ignored.
        pickUpState = Animator.StringToHash("Base Layer.Pick Up");

    }


    // Use this for initialization
    void Start()
    {
        collisions = thisTransform.GetComponent<Collisions>();
        soccerTeam = playerVariables.soccerTeam;
        repeatBloodParticle = RepeatBloodParticle(4.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Stops movement and input while paused or before kickoff; the animator Speed keeps its
        // last value.
        if (playerVariables.playerIsPaused || playerVariables.playerPausedInPlace || soccerTeam.prepareForKickOff)
        {
            return;
        }

        if (touchInput.joystickInput != Vector2.zero)
        {
            // Maps the stick into camera space; zeroing y and normalizing keeps movement on the
            // ground plane when the camera pitches down.
            movement = cameraTransform.TransformDirection(touchInput.joystickInput.x, 0, touchInput.joystickInput.y);
            movement.y = 0;
            movement.Normalize();

            absJoyPos.Set(Mathf.Abs(touchInput.joystickInput.x), Mathf.Abs(touchInput.joystickInput.y));



            // Scales by the larger stick axis so diagonals are not faster: stick (0.6, -0.8) gives
            // 7 * 0.8 = 5.6 units per second.
            movement *= speed * (absJoyPos.x > absJoyPos.y ? absJoyPos.x : absJoyPos.y);

            // Mirrors the shared stick value to positive in place so the animator speed below
            // reads the larger absolute axis.
            if (touchInput.joystickInput.x < 0)
            {
                touchInput.joystickInput.x = -touchInput.joystickInput.x;
            }
            if (touchInput.joystickInput.y < 0)
            {
                touchInput.joystickInput.y = -touchInput.joystickInput.y;
            }


            movement *= Time.deltaTime;
            // Facing uses character.velocity from the previous Move, so it lags one frame behind
            // this movement.
            FaceMovementDirection();
            character.Move(movement);
        }

        // Larger axis times speed over 5: full stick at speed 7 gives 1.4. The tackle check needs
        // more than 0.75, an axis above about 0.54.
        philtest = speed * (touchInput.joystickInput.x > touchInput.joystickInput.y ? touchInput.joystickInput.x : touchInput.joystickInput.y) / 5;

        animator.SetFloat("Speed", philtest);
        // then get the current state of the animator
        if (!touchInput.GetButton && !touchInput.GetButtonUp && !Input.anyKey && !Input.anyKeyDown && heldTime == 0)
        {
            return;
        }


    	currentBaseState = animator.GetCurrentAnimatorStateInfo(0);


    	// Layer 1 is read separately so a punch or swing already playing there is not retriggered.
    	currentArmState = animator.GetCurrentAnimatorStateInfo(1);


        // While Pick Up plays, holds are not counted, and the reset at the end is skipped too, so
        // heldTime carries over.
        if ((touchInput.GetButton || Input.GetButton("Jump")) && currentBaseState.fullPathHash != pickUpState)
        {
            heldTime = heldTime + Time.deltaTime;
        }

        // Actions for a player without the ball; this block and the ownership block below both act
        // on the same release.
        if ((touchInput.GetButtonUp || Input.GetButtonUp("Jump")) && currentBaseState.fullPathHash != pickUpState)
        {
            if (ballBehavior.myOwner != thisTransform && !playerVariables.hasWeapon && gameLogic.isGameInPlay)
            {
                if (!collisions.playerSteppingOn || !collisions.playerSteppingOnRagdollController.playerOpenToGroundAttack)
                {

                    // Running fast and holding at least 0.15 s tackles; otherwise the release
                    // punches.
                    if (animator.GetFloat("Speed") > 0.75 && heldTime >= .15)
                    {
                        if (playerVariables.playerCanAttack)
                        {
                            animator.SetTrigger("Tackle");
                            // Both calls last 2.4 s, the tackle's pause and root-motion window.
                            playerVariables.PausePlayer(2.4f, false);
                            playerVariables.AllowMecanimMovement(2.4f);
                        }
                    }
                    else if (currentArmState.fullPathHash != Animator.StringToHash("Arms.Punch") && playerVariables.playerCanAttack)
                    {

                        animator.SetTrigger("Punch");
                        // Plays on the first idle AudioSource; if all are busy, no sound plays.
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
                else
                {
                    // A ground attack needs to stand on the victim's head while they are open to
                    // it and the cooldown has ended.
                    if (collisions.steppingOnHead && collisions.playerSteppingOnRagdollController.playerOpenToGroundAttack
                       && canAttack && playerVariables.playerCanAttack)
                    {
                        AttackPlayerOnGround(false);
                    }
                }
            }
            else if (ballBehavior.myOwner != thisTransform && playerVariables.hasWeapon && gameLogic.isGameInPlay)
            {

                if (!collisions.playerSteppingOn || !collisions.playerSteppingOnRagdollController.playerOpenToGroundAttack)
                {

                    if (currentArmState.fullPathHash != Animator.StringToHash("Arms.BatSwing") && playerVariables.playerCanAttack)
                    {
                        animator.SetTrigger("SwingBat");
                        for (int i = 0; i < audioSources.Length; i++)
                        {
                            if (!audioSources[i].isPlaying)
                            {
                                audioSources[i].clip = audioClip[0];
                                audioSources[i].PlayDelayed(0);
                                break;
                            }
                        }

                    }

                }
                else
                {
                    // Unlike the unarmed branch, this does not check playerCanAttack.
                    if (collisions.steppingOnHead && collisions.playerSteppingOnRagdollController.playerOpenToGroundAttack && canAttack)
                    {
                        AttackPlayerOnGround(true);
                    }
                }
            } 

        }

        // Ball owner: a release of 0.5 s or less throws, a longer one kicks. heldTime is reset
        // even when nothing happens.
        if ((touchInput.GetButtonUp || Input.GetButtonUp("Jump")) && currentBaseState.fullPathHash != pickUpState)
        {
            if (heldTime <= .5) // button press
            {
                if (ballBehavior.myOwner == thisTransform)
                {
                    ThrowBall();
                }
            }
            else // button hold
            {
                if (ballBehavior.myOwner == thisTransform)
                {
                    KickBall();
                }
            }

            heldTime = 0;
        }

        
    }

    private void FaceMovementDirection()
    {
        horizontalVelocity = character.velocity;
        horizontalVelocity.y = 0;
        // Below 0.1 the facing is left unchanged instead of snapping to a near-zero velocity
        // direction.
        if (horizontalVelocity.magnitude > 0.1f) // Magic number for error rate (feel free to change this).
        {
            thisTransform.forward = horizontalVelocity.normalized;
        }
    }


    void AttackPlayerOnGround(bool hasAWeapon)
    {
        if (collisions.playerSteppingOnPlayerVars.enabled)
        {
            // Starts a 5 s cooldown and pauses this player 5 s. The victim gets 5 s of stomping
            // pause and is closed to further ground attacks.
            StartCoroutine(StopRepeatAttack(5));
            pcThirdPersonController.enabled = true;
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


            // Hands back control: clears the team's controlling player, hides the indicator and
            // disables this component so Update stops.
            soccerTeam.controllingPlayer = null;
            soccerTeam.HideControlIndicator(thisTransform);
            characterControllerLogic.enabled = false;

            // A fresh iterator each time, because a finished enumerator cannot be restarted; it is
            // stored so the hit handlers can stop it.
            repeatBloodParticle = RepeatBloodParticle(4.5f);
            StartCoroutine(repeatBloodParticle);


        }
    }

    private void StompHit()
    {
        // If no one is underfoot, it ends the animation and pause, stops the blood coroutine and
        // reopens the previous victim. Any exception there is swallowed.
        if (!collisions.playerSteppingOn) // if the player who is pausing exists, only break animation if he is dead / removed from game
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
        // Random.Range with ints excludes its max, so a stomp deals 2 or 3.
        if (AttackingPlayerOnGround && collisions.playerSteppingOnPlayerVars)
        {
            playerVariables.PlaySound(6);
            collisions.playerSteppingOnPlayerVars.blood.Play(); 
            collisions.playerSteppingOnPlayerVars.PlayerAttacked(UnityEngine.Random.Range(2, 4));
        }

    }

    private void BatGroundHit()
    {
        if (!collisions.playerSteppingOn) // if the player who is pausing exists, only break animation if he is dead / removed from game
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
        // A bat hit deals 3, 4 or 5.
        if (AttackingPlayerOnGround && collisions.playerSteppingOnPlayerVars)
        {
            playerVariables.PlaySound(2);
            collisions.playerSteppingOnPlayerVars.blood.Play(); 
            collisions.playerSteppingOnPlayerVars.PlayerAttacked(UnityEngine.Random.Range(3, 6));
        }
    }

    private void ThrowBall()
    {
        // Holds the thrower in place for 0.9 s while the throw animation plays.
        playerVariables.PauseInPlace(0.90f, true);
        animator.SetTrigger("ThrowBall");

        CalcDistanceToFacingPlayer();

        // Doubled distance, compressed above 10: distance 8 gives 16 and then 12.4, distance 4
        // gives 8, and the default 20 gives 16.
        ballSpeed = distToPlayer * 2;
        if (ballSpeed > 10)
        {
            ballSpeed = 10 + (ballSpeed * .15f);
        }

        ballDir = this.transform.forward;
        ballDir = new Vector3(ballDir.x, ballDir.y, ballDir.z);
        // With a level facing, y = sin(31°) ≈ 0.515; after normalizing, the launch is about 27°
        // above horizontal, not 31°.
        ballDir.y = Mathf.Sin(ballAngle * Mathf.Deg2Rad);
        ballDir.Normalize();

        // The ball leaves after 0.25 s, and only if still owned then.
        StartCoroutine(BallMovementDelay(0.25f, ballDir, ballSpeed, true));
    }

    private void KickBall()
    {
        // Kicking requires the ball's capsule collider to be enabled; the kick then disables it
        // for 0.5 s.
        if (ballBehavior.capsuleCollider.enabled)
        {
            playerVariables.PausePlayer(3, true);
            ballBehavior.DisableBallCollider(.5f);

            ballDir = this.transform.forward;
            ballDir = new Vector3(ballDir.x, ballDir.y, ballDir.z);
            ballDir.y = Mathf.Sin(gameLogic.dirY * Mathf.Deg2Rad);
            ballDir.Normalize();

            // Kick angle and speed come from GameLogic; launch is delayed 0.7 s.
            StartCoroutine(BallMovementDelay(0.7f, ballDir, gameLogic.ballSpeed));
            

            if (ballBehavior.myOwner == thisTransform)
            {

                animator.SetTrigger("KickBall");
                for (int i = 0; i < audioSources.Length; i++)
                {
                    if (!audioSources[i].isPlaying)
                    {
                        audioSources[i].clip = audioClip[5];
                        audioSources[i].volume = 0.85f;
                        // The kick sound starts 1 s later.
                        audioSources[i].PlayDelayed(1);
                        break;
                    }
                }

            }
        }
    }

    private void CalcDistanceToFacingPlayer()
    {
        // Casts from a fixed height, starting distFromPlayer ahead, along the facing with no range
        // limit, hitting only layer 8.
        playerPos = new Vector3(thisTransform.position.x, gameLogic.heightOfSphereCast, thisTransform.position.z);

        if (Physics.SphereCast(playerPos + thisTransform.forward * gameLogic.distFromPlayer, gameLogic.sphereRadius, thisTransform.forward, out hit, Mathf.Infinity, 1 << 8))
        {
            // For a catch zone, distance is scaled by 0.85. Beyond 10.5 the receiver is released
            // and told to receive, otherwise paused 0.5 s. For example, 14 units gives 11.9, so
            // the receiver receives.
            if (hit.transform.tag == "CatchRange")
            {
                recievingPlayerVars = hit.transform.GetComponent<CatchBallCollision>().rootGameObject.GetComponent<PlayerVariables>();

                // Without PlayerVariables on the root, distToPlayer keeps its previous value.
                if (recievingPlayerVars)
                {



                    distToPlayer = (Vector3.Distance(hit.transform.position, thisTransform.position))*0.85f;

                    if (distToPlayer > 10.5f)
                    {
                        recievingPlayerVars.StopPauseInPlace();
                        recievingPlayerVars.pCThirdPersonController.RecieveBall(3);
                        if (Debug.isDebugBuild) Debug.Log("RECEIVE");
                    }
                    else
                    {
                        recievingPlayerVars.PauseInPlace(0.5f, true);
                        if (Debug.isDebugBuild) Debug.Log("PAUSE");
                    }


                }
            }
            else if (hit.transform.GetComponent<PlayerVariables>())
            {
                if (Debug.isDebugBuild) Debug.Log("hit player " + hit.transform.GetComponent<PlayerVariables>().playerName);
                // A direct player hit uses the unscaled distance.
                distToPlayer = Vector3.Distance(hit.transform.position, thisTransform.position);
            }
            else
            {
                distToPlayer = 20;
            }

            



        }
        else
        {
            distToPlayer = 20;

            if (Debug.isDebugBuild) Debug.Log("no hit");
        }
    }

    private IEnumerator BallMovementDelay(float waitTime, Vector3 BallMovementDir, float BallMovementSpeed, bool spinBall = false)
    {


        yield return new WaitForSeconds(waitTime);

        // Ownership may have changed during the wait; if so the ball is left alone.
        if (ballBehavior.myOwner == thisTransform)
        {
            // Launches the ball, then clears ownership and parenting, records this player as
            // previous owner and dispossesses the team.
            soccerBallRigidbody.velocity = (BallMovementDir * BallMovementSpeed);

            ballBehavior.myOwner = null;
            soccerBall.transform.parent = null;
            ballBehavior.previousBallOwner = thisTransform;
            ballBehavior.gameSeconds = 0.5f;

            collisions.objectHeld = null;

            collisions.myTeam.DispossessTeam();
        }


    }

    IEnumerator StopRepeatAttack(float waitTime)
    {
        // Blocks ground attacks for waitTime seconds.
        canAttack = false;
        yield return new WaitForSeconds(waitTime);
        canAttack = true;
    }

    IEnumerator RepeatBloodParticle(float waitTime)
    {
        // The flag spans the whole wait; afterwards a decal is left on the current victim if there
        // is one.
        AttackingPlayerOnGround = true;
        yield return new WaitForSeconds(waitTime);

        if (collisions.playerSteppingOnPlayerVars)
        {
            collisions.playerSteppingOnPlayerVars.CreateBloodDecal();
        }

        AttackingPlayerOnGround = false;
    }

}
