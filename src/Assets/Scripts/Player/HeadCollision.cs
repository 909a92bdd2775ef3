/*
 * Reacts to an opposing player's fist collider hitting this player's head, and the attacker's arm
 * layer decides the hit type. A Punch state does light or heavy damage depending on health. A
 * BatSwing state does more damage, always leaves a blood decal and counts as one use of the
 * attacker's weapon. Both paths make the victim drop anything carried, stop, play a hurt animation
 * and sound, bleed, and sometimes fall into ragdoll.
 */
using System;
using UnityEngine;

public class HeadCollision : MonoBehaviour
{
	private Animator animator;

	public ParticleSystem blood;

	public Transform rootGameObject;

	private PlayerVariables playerVars;

	public GameObject bloodDecal;

	private Transform decalHolder;

	private Transform bloodDecalTransform;

	public GameObject ball;

	private AudioClip[] audioClip;

	private AudioSource[] audioSources;

	private AnimatorStateInfo currentArmState;

	private AnimatorStateInfo currentBaseState;

	private RagdollController ragdollController;

	private GetAnimator otherObjGetAnimator;

	private PlayerVariables otherObjPlayerVars;


	private void Awake()
	{
		this.animator = this.rootGameObject.GetComponent<Animator>();
		this.playerVars = this.rootGameObject.GetComponent<PlayerVariables>();
		this.decalHolder = GameObject.Find("PitchMarking").transform;
		// The decal prefab is loaded from Resources, and its transform is cloned for each decal,
		// parented under the pitch marking object.
		this.bloodDecal = Resources.Load("Prefabs/BloodDecal") as GameObject;

		this.bloodDecalTransform = this.bloodDecal.transform;

		this.audioClip = Camera.main.gameObject.GetComponent<GameLogic>().GetComponent<AudioManager>().audioClip;
		this.audioSources = this.rootGameObject.GetComponents<AudioSource>();

		this.ragdollController = this.rootGameObject.GetComponent<RagdollController>();
	}

	private void OnTriggerEnter(Collider other)
	{
		// The attacker's GetAnimator and PlayerVariables are kept in fields and only replaced when
		// the entering collider provides them.
		if (other.GetComponent<GetAnimator>()) {
			this.otherObjGetAnimator = other.GetComponent<GetAnimator> ();

			if (this.otherObjGetAnimator.rootGameObject.GetComponent<PlayerVariables>()) {
				this.otherObjPlayerVars = this.otherObjGetAnimator.rootGameObject.GetComponent<PlayerVariables>();
			}
		}

		if (other.gameObject.tag == "Fist" && !other.gameObject.transform.IsChildOf(this.rootGameObject))
		{
			if (this.otherObjGetAnimator && this.otherObjPlayerVars.PlayerCanAttack())
			{
				if (this.otherObjGetAnimator.animator.GetCurrentAnimatorStateInfo(1).IsName("Punch"))
				{
					
					this.otherObjPlayerVars.PlayerHasAttacked ();
					if (this.animator)
					{
						this.currentArmState = this.animator.GetCurrentAnimatorStateInfo(1);
						this.currentBaseState = this.animator.GetCurrentAnimatorStateInfo(0);
					}
					// Proceeds unless the victim is already in both the arm HitByPunch state and
					// the base Punched state.
					if (this.currentArmState.fullPathHash != Animator.StringToHash("Arms.HitByPunch") || this.currentBaseState.fullPathHash != Animator.StringToHash("Base Layer.MaleArm|Punched"))
					{
						// A ball carrier is paused for 1.5 seconds and lets go of the ball before
						// the general drop below.
						if (this.ball.GetComponent<BallBehavior>().myOwner == this.rootGameObject)
						{
							this.rootGameObject.GetComponent<PlayerVariables>().PausePlayer(1.5F, true);
							//drop backs should call the soft function.  There are too many bugs with freezes when players are forced to drop the ball
							this.rootGameObject.GetComponent<Collisions>().DropBall();
						}
						if (this.rootGameObject && this.rootGameObject.GetComponent<Collisions>())
						{
							this.rootGameObject.GetComponent<Collisions>().DropObject();
						}
						// Health of 12 or more takes a light punch; below that the player is also
						// paused in place for 5.4 seconds.
						if (this.playerVars.playerHealth >= 12)
						{
							if (this.animator)
							{
								this.animator.SetFloat("Speed", 0f);
								this.animator.SetTrigger("PunchedLight");
								// Plays the hit clip on the first idle AudioSource of the player;
								// if all are busy, no sound plays.
								for (int i = 0; i < this.audioSources.Length; i ++)
								{
									if (!this.audioSources[i].isPlaying)
									{
										this.audioSources[i].clip = this.audioClip[2];
										this.audioSources[i].Play();
										break;
									}
								}
							}
							if (this.playerVars)
							{
								// Int Range(0, 5) removes 0 to 4 health.
								this.playerVars.playerHealth -= UnityEngine.Random.Range(0, 5);
							}
						}
						else
						{
							if (this.animator)
							{
								this.animator.SetFloat("Speed", 0f);
								this.animator.SetTrigger("Punched");
								for (int j = 0; j < this.audioSources.Length; j ++)
								{
									if (!this.audioSources[j].isPlaying)
									{
										this.audioSources[j].clip = this.audioClip[2];
										this.audioSources[j].Play();
										break;
									}
								}
							}
							if (this.playerVars)
							{
								this.playerVars.PauseInPlace(5.4F, true);
								this.playerVars.PausePlayer(5.4F, true);
								this.playerVars.playerHealth -= UnityEngine.Random.Range(0, 5);
							}
						}
						if (this.blood)
						{
							this.blood.Play();
						}
						// Range(0, 10) above 7 means 8 or 9, so a decal appears on about 2 punches
						// in 10. It is placed at the player's x and z, at a fixed height, with a
						// random yaw.
						if (UnityEngine.Random.Range(0, 10) > 7)
						{
							Transform bloodPos = Instantiate(this.bloodDecalTransform, new Vector3(this.rootGameObject.position.x, 0.1235926F, this.rootGameObject.position.z), Quaternion.identity) as Transform;
							bloodPos.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(1, 360), 0);
							bloodPos.parent = this.decalHolder;
						}
						// Range(0, 20) equals 5 about once in 20 punches, which knocks the player
						// into ragdoll.
						if (UnityEngine.Random.Range(0, 20) == 5)
						{
							this.ragdollController.enableRagdoll = true;
						}
					}
				}
			}


			// Still inside the Fist tag check, so a bat hit arrives through a Fist-tagged collider
			// and is told apart only by the attacker's BatSwing state.
			if (this.otherObjPlayerVars.PlayerCanAttack())
			{
				if (this.otherObjGetAnimator.animator.GetCurrentAnimatorStateInfo(1).IsName("BatSwing"))
				{

					this.otherObjPlayerVars.PlayerHasAttacked ();
					if (this.animator)
					{
						this.currentArmState = this.animator.GetCurrentAnimatorStateInfo(1);
					}
					// Unlike a punch, only the arm state is checked here.
					if (this.currentArmState.fullPathHash != Animator.StringToHash("Arms.HitByPunch"))
					{
						if (this.ball.GetComponent<BallBehavior>().myOwner == this.rootGameObject)
						{
							this.rootGameObject.GetComponent<PlayerVariables>().PausePlayer(1.5F, true);
							//drop backs should call the soft function.  There are too many bugs with freezes when players are forced to drop the ball
							this.rootGameObject.GetComponent<Collisions>().DropBall();
						}
						if (this.rootGameObject && this.rootGameObject.GetComponent<Collisions>())
						{
							this.rootGameObject.GetComponent<Collisions>().DropObject();
						}
						if (this.animator)
						{
							this.animator.SetFloat("Speed", 0f);
							this.animator.SetTrigger("Punched");
							for (int i = 0; i < this.audioSources.Length; i ++)
							{
								if (!this.audioSources[i].isPlaying)
								{
									this.audioSources[i].clip = this.audioClip[3];
									this.audioSources[i].Play();
									break;
								}
							}
						}
						if (this.blood)
						{
							this.blood.Play();
						}
						Transform bloodPos = Instantiate(this.bloodDecalTransform, new Vector3(this.rootGameObject.position.x, 0.1235926F, this.rootGameObject.position.z), Quaternion.identity) as Transform;
						bloodPos.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(1, 360), 0);
						bloodPos.parent = this.decalHolder;
						if (this.playerVars)
						{
							//player hurt
							this.playerVars.playerHealth -= UnityEngine.Random.Range(5, 15);
						}
						// One chance in 10 of ragdoll.
						if (UnityEngine.Random.Range(0, 10) == 5)
						{
							this.ragdollController.enableRagdoll = true;
						}
						// Each bat hit counts toward the attacker's three uses before the weapon
						// is dropped.
						otherObjGetAnimator.rootGameObject.GetComponent<Collisions>().UseWeapon();
					}
				}
			}

		}
	}
}
