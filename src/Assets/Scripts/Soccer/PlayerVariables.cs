/*
 * Tracks a soccer player's health, attack lock, pause flags and sounds, and turns a player whose
 * health reaches zero into a ragdoll with a separate head object. Awake caches components and
 * loads the head and blood decal prefabs. Update checks health each frame and, while a timed
 * window is open, moves the controller from an animator value. PlayerAttacked only lowers health;
 * the next Update handles the death. The pause, attack and movement windows are coroutines that
 * set flags, which playerIsLive, playerPausedInPlace and PlayerCanAttack expose.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlayerVariables : MonoBehaviour {

    public string playerName;
    public int playerHealth = 30;
    public Transform playerHead;
    GameObject playerHeadGameObject;
    public int aggresionAmount;
    public Transform startingPosition;
    public bool hasBall;
    public bool hasWeapon;
    public RagdollController ragdollController;
    public Transform playerControlArrow;
    Transform thisTransform;
    public Collisions collisions;

    public LocatorHUD locatorHud;
    public SoccerTeam soccerTeam;
    public ParticleSystem blood;

    AudioClip[] audioClip;
    AudioSource[] audioSources;
    public PCThirdPersonController pCThirdPersonController;
    public int faceTexture;

    public GameObject bloodDecal;
    Transform bloodDecalTransform;
    Transform decalHolder;
    Animator animator;
    CharacterController controller;
    bool useMecanimMovement;
    
    public bool playerCanAttack = true;
    public bool _playerPaused;
    public bool playerIsPaused { get { return _playerPaused; } }
    public bool _playerPausedInPlace;

    public bool playerPausedInPlace { get { return _playerPausedInPlace; } set { _playerPausedInPlace = value; } }

    public bool playerIsLive
    {
        get
        {
            // A player is live only while this component is enabled, health is positive, the
            // ragdoll is off and a movement pause is not active; an in-place pause does not count.
            if (this.enabled == true && playerHealth > 0 && ragdollController.enableRagdoll == false && playerIsPaused == false)
            {                
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public int playerInt;
    /// <summary>
    /// These count running pause coroutines, so overlapping pauses clear their flag only when the
    /// last one finishes.
    /// </summary>
    int pausePlayerCouroutineCount;
    int pausePlayerInPlaceCouroutineCount;

    public System.Collections.Generic.List<PlayerModifier> playerModifiers;

    void Awake()
    {
        thisTransform = transform;
        ragdollController = thisTransform.GetComponent<RagdollController>();
        // The playerHead value set in the Inspector is replaced here by the loaded prefab's
        // transform.
        playerHeadGameObject = Resources.Load("Prefabs/PlayerHead") as GameObject;
        playerHead = playerHeadGameObject.transform;

        // PlaySound indexes into this clip array, which is taken from the AudioManager on the main
        // camera's GameLogic object.
        audioClip = Camera.main.GetComponent<GameLogic>().GetComponent<AudioManager>().audioClip;
        audioSources = thisTransform.GetComponents<AudioSource>();

        collisions = thisTransform.GetComponent<Collisions>();
        pCThirdPersonController = thisTransform.GetComponent<PCThirdPersonController>();

        bloodDecal = Resources.Load("Prefabs/BloodDecal") as GameObject;
        bloodDecalTransform = bloodDecal.transform;

        decalHolder = GameObject.Find("PitchMarking").transform;

        animator = GetComponent<Animator>();
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {

        // The value -999 marks that death was already handled, so this block runs once; for
        // example, health 5 hit for 10 becomes -5, the block runs, and then health is set to -999.
        if (playerHealth <= 0 & playerHealth != -999)
        { // Player has been killed so force a ragdoll.

            // The neck position and head rotation are read before the ragdoll is enabled, so the
            // spawned head starts where the live head was.
            Vector3 postionToStart = thisTransform.FindChild("MaleArm/COG/Back/Neck").position;
            Quaternion rotationToStart = thisTransform.FindChild("MaleArm/COG/Back/Neck/Head").rotation;

            ragdollController.EnableRagdoll();

            Transform playerHeadInstance = Instantiate(playerHead) as Transform;

            

            

            // Material slot 2 receives the face texture: a faceTexture of 1 picks faceOne, and any
            // other value picks faceTwo.
            Material[] playerHeadMaterials = playerHeadInstance.transform.Find("HumanMale").gameObject.GetComponent<Renderer>().materials;

             

            if (this.faceTexture == 1)
            {
                playerHeadMaterials[2].mainTexture = this.soccerTeam.faceOne;
            }
            else {                
                playerHeadMaterials[2].mainTexture = this.soccerTeam.faceTwo;
            }


            playerHeadInstance.parent = thisTransform;
            playerHeadInstance.position = postionToStart;
            playerHeadInstance.rotation = rotationToStart;

            playerHealth = -999; // shouldn;t run this block of code anymore

            // Play a death Sound
            PlaySound(4);

            // The team is told after each death so it can react to its death count.
            soccerTeam.areTooManyPlayersKilled();
        }

        if (this.useMecanimMovement == true)
        {
            // The distance per frame is the animator's Movement value × 10 × frame time; for
            // example, Movement 0.5 over a 0.02 s frame moves 0.1 units forward.
            controller.Move(this.transform.forward * this.animator.GetFloat("Movement") * 10 * Time.deltaTime);
        }
	}

    public void PlayerAttacked(int damage)
    {
        if (collisions)
        {
            collisions.DropObject();
        }

        // Health can go below zero here; Update makes the ragdoll on its next pass.
        playerHealth -= damage;           

        if (blood)
        {
            blood.Play();
        }
    }

    public bool PlayerCanAttack()
    {
        // Returns true if the player can attack.
        return playerCanAttack;
    }

    public void PlayerHasAttacked()
    {
        // Call a coroutine stoping repeat fire
        StartCoroutine(StopRepeatAttack(0.75f));
    }

    public void CreateBloodDecal()
    {
        // The decal uses the player's x and z at a fixed height just above the pitch. Because the
        // integer Range excludes its maximum, it gets a random yaw from 1 to 359 degrees, and it
        // is parented under the PitchMarking object.
        Transform bloodSplatter = Instantiate(bloodDecalTransform, new Vector3(thisTransform.position.x, 0.1235926f, thisTransform.position.z), Quaternion.identity) as Transform;
        bloodSplatter.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(1, 360), 0);
        bloodSplatter.parent = decalHolder;
    }

    IEnumerator StopRepeatAttack(float waitTime)
    {
        playerCanAttack = false;
        yield return new WaitForSeconds(waitTime);
        playerCanAttack = true;
    }

    /// <summary>
    /// Stops the player from moving.
    /// </summary>
    /// <param name="pauseTime">Pause time.</param>
    public void PausePlayer(float pauseTime, bool resetAnimatorSpeed=true)
    {
        StartCoroutine(PauseMovement(pauseTime, resetAnimatorSpeed));
    }

    /// <summary>
    /// Pauses the player time next to another.
    /// </summary>
    public void PauseInPlace(float pauseTime, bool resetAnimatorSpeed=true)
    {
        StartCoroutine(PausePlayerInPlace(pauseTime, resetAnimatorSpeed));
    }

    IEnumerator PauseMovement(float waitTime, bool resetAnimatorSpeed)
    {
        if (resetAnimatorSpeed == true && animator)
        {
            animator.SetFloat("Speed", 0f);
        }

        _playerPaused = true;
        // Example: a 2 s pause at t=0 and a 1 s pause at t=0.5 raise the count to 2. At t=1.5 the
        // count drops to 1 and the player stays paused. At t=2 it reaches 0 and the flag clears.
        pausePlayerCouroutineCount += 1;
        yield return new WaitForSeconds(waitTime);
        pausePlayerCouroutineCount -= 1;
        if (pausePlayerCouroutineCount == 0)
        {
            _playerPaused = false;
        }
    }

    /// <summary>
    /// Pauses the player time next to another.
    /// </summary>
    /// <returns>The player in place.</returns>
    /// <param name="waitTime">Wait time.</param>
    IEnumerator PausePlayerInPlace(float waitTime, bool resetAnimatorSpeed)
    {
        if (resetAnimatorSpeed == true && animator)
        {
            animator.SetFloat("Speed", 0f);
        }
        _playerPausedInPlace = true;
        pausePlayerInPlaceCouroutineCount += 1;
        yield return new WaitForSeconds(waitTime);
        pausePlayerInPlaceCouroutineCount -= 1;
        if (pausePlayerInPlaceCouroutineCount == 0)
        {
            _playerPausedInPlace = false;
        }
    }

    public void AllowMecanimMovement(float pauseTime)
    {
        StartCoroutine(MecanimMovement(pauseTime));
    }

    IEnumerator MecanimMovement(float waitTime)
    {        
        useMecanimMovement = true;
        yield return new WaitForSeconds(waitTime);
        useMecanimMovement = false;
    }

    public void StopPauseInPlace()
    {
        // The in-place flag is cleared only for a live player. The counter is left unchanged, so
        // coroutines that are still running decrement it later.
        if (playerIsLive == true)
        {
            _playerPausedInPlace = false;
        }
    }

    public void StopPausePlayer()
    {
        // This clears the flag without touching the counter, so a pause coroutine still waiting
        // will decrement the counter when it ends.
        _playerPaused = false;
    }

    public void PlaySound(int audioId)
    {
        // The clip goes to the first AudioSource that is not playing, at a fixed volume of 0.75.
        // If every source is busy, the sound is skipped.
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (audioSources[i].isPlaying == false)
            {
                audioSources[i].clip = audioClip[audioId];
                audioSources[i].volume = 0.75f;
                audioSources[i].Play();

                return;
            }
        }
    }
}
