/*
 * Trigger on a player's catch range that reacts to two things. A loose ball is handed to the
 * parent's Collisions for a pickup. An opponent's catch range whose animator is in a Tackle state
 * knocks this player down. Tackle checks run on both enter and stay, and PlayerTackled disables
 * steering, drops any carried ball, switches on the ragdoll and applies damage.
 */
using System;
using UnityEngine;

public class CatchBallCollision : MonoBehaviour
{
	private Transform ball;

	private BallBehavior ballBehavior;

	private Collisions collisions;
	public Transform rootGameObject;


	private Animator animator;


	private PlayerVariables playerVariables;

	private PlayerVariables otherPlayerVariables;

	private void Awake()
	{
		
		this.ball = GameObject.FindGameObjectWithTag ("SoccerBall").transform;
		this.ballBehavior = GameObject.FindGameObjectWithTag ("SoccerBall").transform.GetComponent<BallBehavior>();
		// This object must be a child of an object carrying Collisions, since pickups are routed
		// through the parent.
		this.collisions = transform.parent.GetComponent<Collisions>();

		this.animator = rootGameObject.GetComponent<Animator>();

		this.playerVariables = rootGameObject.GetComponent<PlayerVariables>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "SoccerBall" && ballBehavior.myOwner == null) {
			//should the player catch the ball?
			if (ballBehavior.myOwner == null && playerVariables.playerIsLive) {
				collisions.PickUpBall ();
			}
		}

		//if another player has run into
		if (other.gameObject.tag == "CatchRange" && !other.gameObject.transform.IsChildOf (this.rootGameObject)) {
			if (other.GetComponent<GetAnimator> ().animator) {
				if (other.GetComponent<GetAnimator> ().animator.GetCurrentAnimatorStateInfo (0).IsName ("Tackle")) {
					// A player already in ragdoll can't be tackled again.
					if (!this.rootGameObject.GetComponent<RagdollController> ().enableRagdoll)
					{
						otherPlayerVariables = other.GetComponent<GetAnimator> ().rootGameObject.GetComponent<PlayerVariables> ();

						if (otherPlayerVariables.PlayerCanAttack())
						{
							PlayerTackled (otherPlayerVariables);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Repeats the tackle check on every physics step of an overlap, so a tackle animation that
	/// begins after the ranges already touch still lands.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		//if another player has run into
		if (other.gameObject.tag == "CatchRange" && !other.gameObject.transform.IsChildOf (this.rootGameObject)) {
			if (other.GetComponent<GetAnimator> ().animator) {
				if (other.GetComponent<GetAnimator> ().animator.GetCurrentAnimatorStateInfo (0).IsName ("Tackle")) {
					if (!this.rootGameObject.GetComponent<RagdollController> ().enableRagdoll)
					{
						otherPlayerVariables = other.GetComponent<GetAnimator> ().rootGameObject.GetComponent<PlayerVariables> ();

						if (otherPlayerVariables.PlayerCanAttack())
						{
							PlayerTackled (otherPlayerVariables);
						}
					}
				}
			}
		}
	}

	private void PlayerTackled(PlayerVariables otherPlayerVariables)
	{
		// Clearing the target and disabling the controller stop any steering before the ragdoll
		// takes over.
		this.rootGameObject.GetComponent<PCThirdPersonController> ().targetPoint = null;
		this.rootGameObject.GetComponent<PCThirdPersonController> ().enabled = false;
	
		otherPlayerVariables.PlayerHasAttacked ();
		this.animator.SetFloat ("Speed", 0f);

		//drop the ball if player has it
		if (this.ball.GetComponent<BallBehavior> ().myOwner == this.rootGameObject) {
			this.ball.GetComponent<BallBehavior> ().DropTheBall ();
		}

		this.rootGameObject.GetComponent<RagdollController> ().enableRagdoll = true;

		// Random.Range with ints excludes the upper bound, so the damage passed is 6 to 9.
		this.playerVariables.PlayerAttacked (UnityEngine.Random.Range (6, 10));
		this.playerVariables.PlaySound (7);
	}
}
