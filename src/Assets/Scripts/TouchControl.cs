/*
 * Lets a tap or mouse click on a player of the BlueTeam-tagged team hand manual control to that
 * player. Presses in the upper part of the screen are sphere-cast into the scene, and the hit
 * collider is resolved to a player root by its tag. A live player then becomes the controlled one
 * while automatic switching pauses for five seconds.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour
{
	private BallBehavior ballBehaviour;

	public LayerMask myLayerMask;

	private SoccerTeam playerTeamLogic;

	private Ray inputPos;

	private RaycastHit inputRayCastHit;

	private Transform playerTeam;

	private double switchPlayerTouchArea;

	private float maxPickingDistance = 3000f;


	private void Start()
	{
		this.playerTeam = GameObject.FindGameObjectWithTag("BlueTeam").transform;
		this.playerTeamLogic = this.playerTeam.GetComponent<SoccerTeam>();
		this.ballBehaviour = GameObject.FindGameObjectWithTag("SoccerBall").GetComponent<BallBehavior>();
		// Screen y counts up from the bottom, so on a 1080-pixel-high screen only presses above
		// 480 pixels are used.
		this.switchPlayerTouchArea = Screen.height / 2.25;
	}

	private void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.position.y > this.switchPlayerTouchArea)
			{
				this.inputPos = Camera.main.ScreenPointToRay(touch.position);
				// Only a touch's Began phase counts, so a held finger switches once; the 1.85
				// radius lets slightly off-target taps still hit.
				if (touch.phase == TouchPhase.Began && Physics.SphereCast(this.inputPos, 1.85F, out this.inputRayCastHit, this.maxPickingDistance, this.myLayerMask))
				{
					this.checkForInputCollision();
				}
			}
		}
		if (Input.GetMouseButtonDown(0) && Input.mousePosition.y > this.switchPlayerTouchArea)
		{
			this.inputPos = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.SphereCast(this.inputPos, 1.85F, out this.inputRayCastHit, this.maxPickingDistance, this.myLayerMask))
			{
				this.checkForInputCollision();
			}
		}
	}

	private void checkForInputCollision()
	{
		// Switching is refused during kickoff preparation and while the ball's possession is
		// recorded as TeamA.
		if (!this.playerTeamLogic.prepareForKickOff && this.ballBehaviour.teamInPosession != "TeamA")
		{
			if (this.inputRayCastHit.collider.tag == "Player")
			{
				SwitchControlledPlayer(this.inputRayCastHit.collider.gameObject.transform);
			}

			if (this.inputRayCastHit.collider.tag == "CatchRange")
			{
				SwitchControlledPlayer(this.inputRayCastHit.collider.gameObject.GetComponent<GetAnimator>().rootGameObject);
			}

			if (this.inputRayCastHit.collider.tag == "Ragdoll")
			{
				SwitchControlledPlayer(this.inputRayCastHit.collider.gameObject.GetComponent<RootGameObject> ().rootGameObject);
			}
		}
	}

	private void SwitchControlledPlayer(Transform touchedPlayer)
	{
		if (touchedPlayer.GetComponent<PlayerVariables> ().playerIsLive) {
			this.playerTeamLogic.StopAutoSwitchCoroutine ();
			this.playerTeamLogic.switchControllingPlayer (touchedPlayer.GetComponent<PlayerVariables> ().playerInt);
			this.playerTeamLogic.DisableAutoSwitch (5f);
			if (Debug.isDebugBuild) {
				Debug.Log ("touched screen on player");
			}
		}
	}
}
