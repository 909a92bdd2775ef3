/*
 * Handles what a player picks up, carries and drops, and tracks whether the player is standing on
 * a downed opponent. Physical contact with a loose ball or weapon, or a catch through PickUpBall,
 * parents the object to a hand bone and records it in objectHeld. For the ball, it also sets the
 * ball's owner and both teams' hasTheBall flags. DropObject and DropBall undo this, and UseWeapon
 * drops a weapon after three uses. Trigger contact with an enemy ragdoll sets the stepping-on
 * fields, which may lead to a ground attack through the third-person controller.
 */
using System;
using UnityEngine;

public class Collisions : MonoBehaviour
{
	private Transform objectCollidedWith;

	private Animator animator;

	public Transform rightHandBone;

	public Transform leftHandBone;

	public Transform objectHeld;

	public Transform ball;

	private BallBehavior ballBehaviour;

	private PlayerVariables playerVariables;

	public SoccerTeam myTeam;

	private SoccerTeam opponentTeam;

	public bool steppingOnHead;

	public Collider playerSteppingOn;

	public PlayerVariables playerSteppingOnPlayerVars;

	public RagdollController playerSteppingOnRagdollController;

	//when a player has stepped on a player, then steps off, the controller still thinks that the player
	//can be attacked while on the ground.  The firest player should still be in ragdoll but unable to be attacked
	//until he goes back up again
	public RagdollController previousPlayerSteppingOnRagdollController;

	private Transform myTransform;

	public int weaponTimesUsed;

	private PCThirdPersonController pCThirdPersonController;


	private void Awake()
	{
		if (this.gameObject.activeSelf) {
			this.animator = GetComponent<Animator> ();
			// Bones are looked up under two naming schemes: underscores first, then dots if the
			// right hand isn't found.
			this.rightHandBone = gameObject.transform.Find ("MaleArm/COG/Back/Shoulder_Right/Upperarm_Right/Forearm_Right/Hand_Right");
			this.leftHandBone = gameObject.transform.Find ("MaleArm/COG/Back/Shoulder_Left/Upperarm_Left/Forearm_Left/Hand_Left");

			if (rightHandBone == null)
			{
				this.rightHandBone = gameObject.transform.Find ("MaleArm/COG/Back/Shoulder.Right/Upperarm.Right/Forearm.Right/Hand.Right");
				this.leftHandBone = gameObject.transform.Find ("MaleArm/COG/Back/Shoulder.Left/Upperarm.Left/Forearm.Left/Hand.Left");
			}
			this.ball = GameObject.FindGameObjectWithTag("SoccerBall").transform;
			this.ballBehaviour = GameObject.FindGameObjectWithTag("SoccerBall").transform.GetComponent<BallBehavior>();
		}
	}

	private void Start()
	{
		myTransform = transform;

		myTeam = myTransform.parent.GetComponent<SoccerTeam> ();
		// The opponent is reached through the parent team's opponentTeam, so the player must be
		// parented under a SoccerTeam.
		opponentTeam = myTransform.parent.GetComponent<SoccerTeam> ().opponentTeam.GetComponent<SoccerTeam>();
		playerVariables = myTransform.GetComponent<PlayerVariables> ();

		pCThirdPersonController = myTransform.GetComponent<PCThirdPersonController> ();
	}


	private void Update()
	{
		// Re-applies a fixed local pose every frame so a held weapon stays seated in the right
		// hand.
		if (objectHeld != null && objectHeld.tag == "Weapon") {
			objectHeld.localPosition = new Vector3 (0f, 0.25f, -0.035f);
			objectHeld.localRotation = Quaternion.Euler (0f, 90f, 0f);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Counts only enemy ragdoll colliders outside this player whose PlayerVariables is
		// enabled, and only while this player isn't the ball's owner.
		if (ballBehaviour.myOwner != gameObject.transform && (!other.gameObject.transform.IsChildOf (gameObject.transform) && other.gameObject.tag == "Ragdoll" && other.GetComponent<RootGameObject>().rootGameObject.GetComponent<PlayerVariables>().soccerTeam != this.playerVariables.soccerTeam && other.GetComponent<RootGameObject>().rootGameObject.GetComponent<PlayerVariables>().enabled))
		{
			this.playerSteppingOn = other;
			this.playerSteppingOnPlayerVars = other.GetComponent<RootGameObject> ().rootGameObject.GetComponent<PlayerVariables> ();
			this.playerSteppingOnRagdollController = other.GetComponent<RootGameObject> ().rootGameObject.GetComponent<RagdollController> ();

			if (this.playerSteppingOnPlayerVars.playerHealth > 0 && this.playerVariables.playerIsPaused == false) {
				this.steppingOnHead = true;

				if (this.pCThirdPersonController.enabled) {
					// Range(0, 15) gives 0 to 14, so values 0 to 7 attack on about 8 entries in
					// 15. The attack also needs the downed player to be on the opponent team and
					// open to a ground attack, and this player must not have the ball.
					int attackRandom = UnityEngine.Random.Range (0, 15);

					if (attackRandom <= 7 && playerSteppingOnPlayerVars.soccerTeam == opponentTeam && playerSteppingOnRagdollController.playerOpenToGroundAttack && !pCThirdPersonController.playerHasTheBall ()) {
						this.pCThirdPersonController.AttackPlayerOnGround (this.playerVariables.hasWeapon , this.playerSteppingOnPlayerVars);
					}
				} else {
					// With the controller off no attack is made; instead the contact is polled
					// until the downed player's collider is switched off.
					StartCoroutine (CheckIfColliderEnabled (0.5f , playerSteppingOn));
				}
			}
		}
	}

	private void OnTriggerExit(Collider other) {
		if (!other.gameObject.transform.IsChildOf (this.gameObject.transform) && other.gameObject.tag == "Ragdoll") {
			steppingOnHead = false;
			this.playerSteppingOn = null;
			this.playerSteppingOnPlayerVars = null;
			this.previousPlayerSteppingOnRagdollController = null;

			if (playerSteppingOnRagdollController != null) {
				this.previousPlayerSteppingOnRagdollController = playerSteppingOnRagdollController;
			}

			this.playerSteppingOnRagdollController = null;
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Weapon" || other.gameObject.tag == "SoccerBall") {
			if (this.playerVariables.playerIsLive) {
				this.objectCollidedWith = other.transform;

				// Case one: a ball with no parent and no owner, met with empty hands, goes to the
				// left hand.
				if (other.gameObject.tag == "SoccerBall" && other.transform.parent == null && objectHeld == null && ballBehaviour.myOwner == null && transform.GetComponent<Rigidbody>()) {

					if (playerVariables.playerPausedInPlace) {
						playerVariables.StopPauseInPlace ();
					}
						
					SetControllingPlayer();

					this.animator.SetTrigger ("PickUpM");
					this.playerVariables.PauseInPlace (0.6f , true);

					ballBehaviour.myOwner = transform;

					myTeam.hasTheBall = true;
					opponentTeam.hasTheBall = false;
					other.transform.parent = leftHandBone;

					objectHeld = other.gameObject.transform;
				}

				// Case two: an unparented weapon met with empty hands goes to the right hand and
				// resets the use count. Once case one has filled objectHeld, this case is skipped.
				if (objectHeld == null && other.gameObject.tag == "Weapon" && other.transform.parent == null) {
					this.animator.SetTrigger ("PickUp");
					this.playerVariables.PauseInPlace (0.6f , true);

					objectHeld = other.gameObject.transform;
					other.transform.parent = rightHandBone;

					playerVariables.hasWeapon = true;
					weaponTimesUsed = 0;
				}

				if (objectHeld != null) {
					
					// Case three: holding a weapon and touching a loose ball swaps them, throwing
					// the weapon away before taking the ball.
					if (objectHeld.tag == "Weapon" && other.gameObject.tag == "SoccerBall" && other.transform.parent == null) {
						if (playerVariables.playerPausedInPlace) {
							playerVariables.StopPauseInPlace ();
						}
							
						SetControllingPlayer();

						DropObject ();

						this.animator.SetTrigger ("PickUpM");
						this.playerVariables.PauseInPlace (0.6f , true);

						objectHeld = other.transform;

						ballBehaviour.myOwner = myTransform;

						myTeam.hasTheBall = true;
						opponentTeam.hasTheBall = false;

						other.transform.parent = leftHandBone;
					}
				}
			}
		}
	}

	/// <summary>
	/// Called by the catch trigger. Unlike contact pickups, it first drops whatever is held, and it
	/// plays the catch animation only if an Animator exists.
	/// </summary>
	public void PickUpBall() {
		if (this.playerVariables.playerIsLive && transform.GetComponent<Rigidbody>() && this.enabled) {
			if (playerVariables.playerPausedInPlace) {
				playerVariables.StopPauseInPlace ();
			}
			SetControllingPlayer();

			if (objectHeld != null) {
				DropObject ();
			}

			if (this.animator) {
				this.animator.SetTrigger ("CatchBall");
			}
				
			this.playerVariables.PauseInPlace (0.55f , true);

			ballBehaviour.myOwner = myTransform;

			myTeam.hasTheBall = true;
			opponentTeam.hasTheBall = false;

			ball.parent = leftHandBone;
			objectHeld = ball;
		}
	}

	private void SetControllingPlayer() {
		//Players picks the ball up, make the player controlled by the player

			if (this.myTeam.name == "TeamA") {
				// For TeamA, control moves to this player unless a kickoff is being prepared or
				// this player already has control.
				if (!myTeam.prepareForKickOff && myTeam.controllingPlayer != playerVariables.playerInt) {
					myTeam.StopAutoSwitchCoroutine ();
					myTeam.switchControllingPlayer (playerVariables.playerInt);
				}
			}
			// A team flagged isPC calls StopRecieveCoroutines on this player's controller once the
			// ball is taken.
			if (this.myTeam.isPC) {
				if (Debug.isDebugBuild) {
					Debug.Log ("pikced up ball");
				}

				pCThirdPersonController.StopRecieveCoroutines ();
			}
	}

	public void DropObject()
	{
		playerVariables.hasWeapon = false;

		// DropBall runs first and nulls objectHeld if it was the ball, so the throw below only
		// applies to other objects such as a weapon.
		DropBall ();

		if (objectHeld != null)
		{
			objectHeld.parent = null;
			// Each axis gets a random speed of 0 to 7 and a torque of 0 to 100, so a dropped
			// object tumbles away.
			objectHeld.GetComponent<Rigidbody> ().velocity = new Vector3 (UnityEngine.Random.Range (0f, 7f), UnityEngine.Random.Range (0f, 7f), UnityEngine.Random.Range (0f, 7f));
			objectHeld.GetComponent<Rigidbody> ().AddRelativeTorque (UnityEngine.Random.Range (0f, 100f), UnityEngine.Random.Range (0f, 100f), UnityEngine.Random.Range (0f, 100f));

			objectHeld = null;
		}
	}

	public void DropBall()
	{
		//I will do a tag check in this one to make sure it is the ball
		if (objectHeld != null && objectHeld.tag == "SoccerBall") {
			ballBehaviour.DropTheBall();

			objectHeld = null;
		}
	}

	//used when a weapon is used.  Decides if the player has used the weapon enough time to drop in
	public void UseWeapon()
	{
		// Drops on the third use: counts 1 and 2 keep the weapon, and 3 drops it and resets the
		// count to 0.
		weaponTimesUsed++;
		if (weaponTimesUsed >= 3) {
			DropObject ();
			weaponTimesUsed = 0;
		}
	}

	/// <summary>
	/// Polls every waitTime seconds while steppingOnHead holds. When the downed player's collider
	/// is disabled, it clears the stepping state, which also ends the loop.
	/// </summary>
	private System.Collections.IEnumerator CheckIfColliderEnabled(float waitTime, Collider collider)
	{
		while (steppingOnHead)
		{
			if (!collider.enabled)
			{
				steppingOnHead = false;
				playerSteppingOn = null;
				playerSteppingOnPlayerVars = null;

				StopCoroutine("CheckIfColliderEnabled");
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
}
