using UnityEngine;
using System.Collections;
/// <summary>
/// Runs one side of the match. It spawns and kits the players, assigns formation targets, and
/// drives the AI through timed coroutines.
/// </summary>
public class SoccerTeam : MonoBehaviour
{
	//This variable determines whether the game is in 
	//"Fake Player" mode (in which you can play against 
	//a computer opponent) or if you will be playing
	//against real human opponents (multiplayer). If
	//the game is in Multiplayer mode, all character 
	//controllers should be disabled. You can control
	//them manually if you download the "Soccer_Platform_Mulitplayer" 
	//scripts or setup your own Multiplayer game.
	public bool isPC = true; //used to toggle switch between CharacterController and PCThirdPersonController components
	//--These variable are used to determine total team health, player behavior patterns,
	//accuracy, and team formation. They are mainly only used in fake player mode, as they
	//have no impact when controlling human players, who rely on their own instinct and skill
	//to achieve the outcome you witness in multiplayer mode.
	public float playerComfortZone = 40.0f;
	public float minimumPassDistance = 15;
	/// <summary>
	/// Null means no player is currently controlled. A lifted j != controllingPlayer is true for
	/// every index while it is null.
	/// </summary>
	public int? controllingPlayer;
	private RagdollController[] ragdollControllers;
	public PlayerVariables[] playerVariables; //all variables accounting for player health, speed, name, etc...
	private Collisions[] playerCollisions;
	private Vector3[] playerPositions;
	public int? supportingPlayer;
	private int? playerClosestToBall;
	public Transform targetGoal;
	public bool hasTheBall = false;
	public Transform opponentTeam;
	public SoccerTeam opponentSoccerTeamLogic; //used to access logic variables of opponent
	private Transform[] defendingTargets; //defending postitions for each type of player (goalie, defense, etc...)
	private Transform[] attackingTargets; //attacking positions for each type of player
	public Transform soccerBall;
	public bool isAttacking;
	public bool isDefending;
	//PREPARE FOR GAME TYPE (KICK OFF/THROW IN)
	public bool prepareForKickOff; //stops all players when referee is adjusting teams
	public bool prepareForThrowIn; //used to tell player when throw in is taken...team prepare formation for throw in
	public Transform[] players; //all of the SoccerPlayers in the team fot the match
	public FootballPitch footballPitch;
	private int[] attackRegionsTeamA;
	private int[] defendRegionsTeamA;
	private int[] attackRegionsTeamB;
	private int[] defendRegionsTeamB;
	public Transform footballPlayer;
	public Transform[] supportSpots;
	public Transform bestSupportSpot;
	private Material bestSupportSpotMat;
	
	private int i;
	private GUIText currentState; 
	//coroutine calculations
	public Transform[] safePassPlayers;
	public Transform safePassPlayer;
	private float distancetoPasser;
	private float distancetoPasser2;
	private float distancetoPasser3;
	private float distToPlayer;
	private float distToPlayer2;
	public string teamName;
	public string[] teamAPlayerNames;
	public string[] teamBPlayerNames;
	public CharacterControllerLogic[] playerCharacterControllerLogic;
	public PCThirdPersonController[] playerPCThirdPersonController;
    private BallBehavior ballBehavior;
    private GameControl gameControl;
	private GameLogic gameLogic;
	private int kickBallRandom;
	private bool canKickBall = false;
	private bool canPassBall = false;
    private bool disableAutoSwitch = false;
    private PlayerVariables recievingPlayerVars;
	//textures
    public Texture faceOne;
	public Texture faceTwo;
    private float ballSqrDistance;
	private float newDistance;
	private float oldDistance;
	private float newDistance2;
	private bool coroutineLoop = true;
	private int playersOnTeam = 5;
	public IEnumerator setTargetPoint;
    private FollowTransform followTransform;
	void Awake ()
	{		
		//assign face textures
		faceOne = Resources.Load<Texture>("Kits/Faces/face_skin_1");
		faceTwo = Resources.Load<Texture>("Kits/Faces/face_skin_2");
        // The inspector length of players sets the team size. The array is then replaced with
        // freshly spawned players further down.
        playersOnTeam = players.Length;
        teamAPlayerNames = new string[playersOnTeam];
		defendingTargets = new Transform[playersOnTeam];
		attackingTargets = new Transform[playersOnTeam];
		playerVariables = new PlayerVariables[playersOnTeam];
		playerPositions = new Vector3[playersOnTeam];
		supportSpots = new Transform[30];
        soccerBall = GameObject.FindWithTag("SoccerBall").transform;
		ballBehavior = soccerBall.GetComponent<BallBehavior>();
		footballPitch = GameObject.FindWithTag("Pitch").transform.parent.GetComponent<FootballPitch>();
		if(GameObject.FindGameObjectWithTag("GameControl")) {
			//find the GameControl object that each team references
            gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();
		} else {
			//this will only trigger if you run the Menu_Test scene. This is only a failsafe and will not work in final build.
			//to test menu scene, run the child "Main" scene.
			GameObject gameControlObject = new GameObject("GameControl");
			gameControlObject.AddComponent<GameControl>();
			gameControlObject.tag = "GameControl";
			gameControl = gameControlObject.GetComponent<GameControl>();
		}
		isAttacking = false;
		isDefending = true;
		playerPCThirdPersonController = new PCThirdPersonController[playersOnTeam];
		playerCharacterControllerLogic = new CharacterControllerLogic[playersOnTeam];
        playerVariables = new PlayerVariables[playersOnTeam];
		ragdollControllers = new RagdollController[playersOnTeam];
		players = new Transform[playersOnTeam];
        playerCollisions = new Collisions[playersOnTeam];
        for (int i=0;i<playersOnTeam;i++) {
			//spawn in player game objects
			players[i] = Instantiate(footballPlayer, new Vector3(10,3,0),Quaternion.identity) as Transform;
			players[i].gameObject.transform.parent = this.gameObject.transform;
			//access all variables and logic components of each player
			ragdollControllers[i] = players[i].GetComponent<RagdollController>();
			playerVariables[i] = players[i].GetComponent<PlayerVariables>();
            playerCollisions[i] = players[i].GetComponent<Collisions>();
            playerPCThirdPersonController[i] = players[i].GetComponent<PCThirdPersonController>();
			playerCharacterControllerLogic[i] = players[i].GetComponent<CharacterControllerLogic>();
			playerVariables[i].playerInt = i;
			if(name == "TeamA") {
				Material[] teamShirts = players[i].transform.Find("HumanMale").gameObject.GetComponent<Renderer>().materials;
				// For example, playerTeamIndex 0 and i 0 load "Kits/Numbers/Team1_Number1".
				teamShirts[1].mainTexture = Resources.Load<Texture>("Kits/Numbers/Team" + (gameControl.playerTeamIndex+1) + "_Number" + (i+1));
				// Renderer.materials returns a copy of the array, so the edited array must be
				// written back. Slot 1 holds the number and slot 2 the face.
				players[i].transform.Find("HumanMale").gameObject.GetComponent<Renderer>().materials = teamShirts;
				// Renderer.material is the first material, which here holds the kit.
				players[i].transform.Find("HumanMale").gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>("Kits/Team" + (gameControl.playerTeamIndex+1) + "_Kit");
				// The int overload returns 1 to 5. This team takes faceOne for 1 and 2 (2 in 5),
				// while TeamB takes it for 1 to 3 (3 in 5).
				float faceRandom = Random.Range(1,6);
				if(faceRandom < 3) {
					teamShirts[2].mainTexture = faceOne;
					playerVariables[i].faceTexture = 1;
				} else {
					teamShirts[2].mainTexture = faceTwo;
					playerVariables[i].faceTexture = 2;
				}
				//toggle player layers so that one is different than the other team
				foreach(Transform child in players[i])
					SetLayerRecursively(child.parent, 8);
			}
			if(name == "TeamB") {
				//toggle player layers so that one is different than the other team
				foreach(Transform child in players[i])
					SetLayerRecursively(child.parent, 9);
				Material[] teamShirts = players[i].transform.Find("HumanMale").gameObject.GetComponent<Renderer>().materials;
				teamShirts[1].mainTexture = Resources.Load<Texture>("Kits/Numbers/Team" + (gameControl.cpuTeamIndex+1) + "_Number" + (i+1));
				players[i].transform.Find("HumanMale").gameObject.GetComponent<Renderer>().materials = teamShirts;
				players[i].transform.Find("HumanMale").gameObject.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>("Kits/Team" + (gameControl.cpuTeamIndex+1) + "_Kit");
				float faceRandom = Random.Range(1,6);
				if(faceRandom <= 3) {
					teamShirts[2].mainTexture = faceOne;
					playerVariables[i].faceTexture = 1;
				} else {
					teamShirts[2].mainTexture = faceTwo;
					playerVariables[i].faceTexture = 2;
				}
			}
		}
		if(transform.tag == "RedTeam") {
			opponentTeam = GameObject.FindWithTag("BlueTeam").transform;
		} else {
			opponentTeam = GameObject.FindWithTag("RedTeam").transform;
		}
		defendingFormation();
		opponentSoccerTeamLogic = opponentTeam.GetComponent<SoccerTeam>();
		UpdatePlayerNames();
		gameLogic = GameObject.FindWithTag("MainCamera").GetComponent<GameLogic>();
		// The same IEnumerator object is kept so that StopCoroutine(setTargetPoint) matches the
		// coroutine later started from it in CheckIfPlayersInPosition.
		setTargetPoint = SetTargetPoint(.25f);
		followTransform = GameObject.FindWithTag("CameraControl").GetComponent<FollowTransform>();
	}
	//this sets each layer to the passed in integer
	public static void SetLayerRecursively(Transform go, int layerNumber) 
	{
		// The true argument includes inactive children, and the list also includes go itself.
		foreach(Transform trans in go.transform.GetComponentsInChildren<Transform>(true)) 
		{
			trans.gameObject.layer = layerNumber;    
		}
	}
	void Start ()
	{
		//get player positions
		StartCoroutine(GetPlayerPositions(2f));
		//find closest player to the ball
		StartCoroutine(FindClosestToBall(2f));
		//check if the controlling player can punch or tackle
		StartCoroutine(CheckForPunch(1.5f));
		//randomize when the ball can be kicked away
		StartCoroutine(KickBallFrequency(4));
		//randomize when the ball can be passed
		StartCoroutine(PassBallFrequency(4));
		//find supporting player
		StartCoroutine(FindSupportPlayer(2f));
		//find best support spot
		StartCoroutine(CalculateBestSupportSpot(2.5f));
		//check downed opponents and decide player support
		StartCoroutine(CheckForGroundAttack(1f));
		//switch the controlling player to the player closest to the ball
		StartCoroutine(CheckControllingPlayer(0.1f));
		//for the fake opponent (left team) only
		if(transform.tag == "RedTeam") {
			//This function monitors threat levels towards the fake team
			StartCoroutine(CheckIfThreatened(2f));
			//this function checks to see if the controlling player can shoot at goal
			StartCoroutine(CheckForShot(2f));
			//check if player is in position (the support spot)
			StartCoroutine(IsSupportingPlayerInSpot(2.5f));
		}
		//setup the support spots
		foreach(GameObject Obj in GameObject.FindGameObjectsWithTag("SupportSpot"))
		{
			Obj.transform.position = new Vector3(5,Obj.transform.position.y,Obj.transform.position.z);
		}
		transform.position = new Vector3(transform.position.x,-3,transform.position.z);
		bestSupportSpotMat = Resources.Load<Material>("green");
		//pitch region indices used as attacking and defending positions for each player
		attackRegionsTeamA = new int[] {1, 14, 12, 6, 10, 4};
		defendRegionsTeamA = new int[] {1, 8, 6, 5, 7, 3};
		attackRegionsTeamB = new int[] {16, 11, 9, 5, 7, 3};
		defendRegionsTeamB = new int[] {16, 14, 12, 11, 10, 9};
		
		if(tag == "BlueTeam") 
		{
			// The BlueTeam-tagged side uses the TeamA region tables, and every other tag uses the
			// TeamB tables.
			for(int num = 0; num < attackingTargets.Length; num++)
			{
				attackingTargets[num] = footballPitch.pitchRegions[attackRegionsTeamA[num]].transform;
			}
			
			for(int num = 0; num < defendingTargets.Length; num++) 
			{
				defendingTargets[num] = footballPitch.pitchRegions[defendRegionsTeamA[num]].transform;
			}
		} 
		else 
		{
			for(int num = 0; num < attackingTargets.Length; num++)
			{
				attackingTargets[num] = footballPitch.pitchRegions[attackRegionsTeamB[num]].transform;
			}
			
			for(int num = 0; num < defendingTargets.Length; num++) 
			{
				defendingTargets[num] = footballPitch.pitchRegions[defendRegionsTeamB[num]].transform;
			}
		}
		// This uses the field i, which is still 0 on the single call to Start. supportSpots has 30
		// slots and every later loop reads all 30, so each container needs exactly 30 children.
		if(name == "TeamA") {
			foreach(Transform support in GameObject.Find("SupportSpotsTeamA").transform)
			{
				supportSpots[i] = support;
				supportSpots[i].gameObject.AddComponent<SupportSpot>();
				Destroy(supportSpots[i].gameObject.GetComponent<SphereCollider>());
				i++;
			}
		} else {
			foreach(Transform support in GameObject.Find("SupportSpotsTeamB").transform)
			{
				supportSpots[i] = support;
				supportSpots[i].gameObject.AddComponent<SupportSpot>();
				Destroy(supportSpots[i].gameObject.GetComponent<SphereCollider>());
				i++;
			}
		}
		PrepareForKickOff();
	}
	
	/// <summary>
	/// The order matters here. preparingFormation sets prepareForKickOff, which blocks player
	/// switching. Stopping the formation loop keeps it from overwriting the kick-off targets, and
	/// CheckIfPlayersInPosition restarts it once everyone is home.
	/// </summary>
	public void PrepareForKickOff() {
		//This is called when kick off is triggered
		preparingFormation();
		//prepare for game
		StopCoroutine(setTargetPoint);
		StartCoroutine(CheckIfPlayersInPosition(0.75f));
		followTransform.moveCamRange = 0;
	}
	
	public void UpdatePlayerNames() {
		if(string.IsNullOrEmpty(gameControl.playerTeam)) {
			//for debug
			gameControl.playerTeam = gameControl.teamNames[0];
			gameControl.cpuTeam = gameControl.teamNames[1];
		}
		int i = 0;
		int nameModifier;
		if(name == "TeamA") {
			for(int j = 0; j < gameControl.teamNames.Length; j++) {
				if(gameControl.teamNames[j] == gameControl.playerTeam) {
					// playerNames is read in blocks of five per team. For example, team index 2
					// uses names 10 to 14. A team larger than five would take names from the next
					// block.
					nameModifier = j*5;
					for(int k = 0; k < playersOnTeam; k++) {
    					//change the team names
						playerVariables[i].playerName = gameControl.playerNames[i+nameModifier];
						playerVariables[i].soccerTeam = this;
						i++;
					}
					break;
				}
			}
		} else {
			for(int j = 0; j < gameControl.teamNames.Length; j++) {
				if(gameControl.teamNames[j] == gameControl.cpuTeam) {
					nameModifier = j*5;
					for(int k = 0; k < playersOnTeam; k++) {
    					//change the team names
						playerVariables[i].playerName = gameControl.playerNames[i+nameModifier];
						playerVariables[i].soccerTeam = this;
						i++;
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// This is the squared distance ignoring height. For example, (3,9,4) against (0,0,0) gives 25.
	/// </summary>
	public static float GetSqrDistXZ(Vector3 a, Vector3 b) {
		Vector3 v = new Vector3(
			a.x - b.x,
		0.0f,
			a.z - b.z
		);
		
		return(
			v.sqrMagnitude
		);
	}
		
	/// <summary>
	/// Sends eligible non-controlling players to their defending slots. The controlling player goes
	/// to the ball and chases only when the opponent holds it.
	/// </summary>
	public void defendingFormation() {
		int i = 0;
		for(int j = 0; j < players.Length; j++) {
			//when a player is disabled, the array object still exists, so we do this to prevent the index from being incremented for disabled player
			if(playerVariables[j].enabled && !playerVariables[j].playerIsPaused && !playerPCThirdPersonController[j].moveToDownedOpponent && !ragdollControllers[j].enableRagdoll) {
				if(j != controllingPlayer) {
					playerPCThirdPersonController[j].targetPoint = defendingTargets[i];
					playerPCThirdPersonController[j].chasingPlayer = false;
					// i counts only the players actually placed, so the eligible non-controlling
					// players fill defendingTargets from slot 0 with no gaps.
					i++;
				} else {
					playerPCThirdPersonController[j].targetPoint = soccerBall;
					if(opponentTeam.GetComponent<SoccerTeam>().hasTheBall) {
						playerPCThirdPersonController[j].chasingPlayer = true;
					} else {
						playerPCThirdPersonController[j].chasingPlayer = false;
					}
				}
			}
		}
	}
	//used when kick off is called (all players stop and move to position)
    public void preparingFormation() {
        prepareForKickOff = true;
		supportingPlayer = null;
		controllingPlayer = null;
		bestSupportSpot = null;
        int playerNumber = 0;
		for(int j = 0; j < playersOnTeam; j++) {
            if(playerVariables[j].enabled) {
			    playerPCThirdPersonController[j].targetPoint = defendingTargets[playerNumber];
				playerPCThirdPersonController[j].chasingPlayer = false;
				playerNumber++;
				//disable the CharacterController and enable PCThirdPersonController
				//this ensures no errors will occur when AI controls one player
				//while another responds to the player controller
				if(players[j].GetComponent<CharacterControllerLogic>().enabled) {
					players[j].GetComponent<CharacterControllerLogic>().enabled = false;
				}
				if(!players[j].GetComponent<PCThirdPersonController>().enabled) {
					players[j].GetComponent<PCThirdPersonController>().enabled = true;
				}
				if(playerVariables[j].locatorHud.enabled) {
					 playerVariables[j].locatorHud.enabled = false;
				}
            }
		}
	}

	//used when players positions are assigned, the friendly support player is set
	public void attackingFormation() {
        int i = 0;
        for(int j = 0; j < players.Length; j++) {
			//when a player is disabled, the array object still exists, so we do this to prevent the index from being incremented for disabled player
			if(playerVariables[j].enabled && !playerVariables[j].playerIsPaused && !ragdollControllers[j].enableRagdoll) {
				//j matches the array positions of playerPCThirdPersonController
				if(j != supportingPlayer && !playerVariables[j].playerIsPaused && !playerPCThirdPersonController[j].moveToDownedOpponent) {
					if(j != controllingPlayer) {
						playerPCThirdPersonController[j].targetPoint = attackingTargets[i];
						playerPCThirdPersonController[j].chasingPlayer = false;
					} else {
						// The cast is safe here because j equals controllingPlayer, so it is not
						// null.
						if(!playerPCThirdPersonController[(int)controllingPlayer].playerHasTheBall()) {
							playerPCThirdPersonController[j].targetPoint = soccerBall;
							if(opponentTeam.GetComponent<SoccerTeam>().hasTheBall) {
								playerPCThirdPersonController[j].chasingPlayer = true;
							} else {
								playerPCThirdPersonController[j].chasingPlayer = false;
							}
						} else {
							playerPCThirdPersonController[j].targetPoint = targetGoal;
							playerPCThirdPersonController[j].chasingPlayer = false;
						}
					}
					// Unlike defendingFormation, i also advances for the controlling player, so
					// that player's attacking slot is left unused. The supporting player is
					// skipped entirely so the support spot set in SetTargetPoint is not
					// overwritten.
					i++;
				}
			}
		}
	}
	//called from whichever team has scored/conceeded
	public void GoalScored() {
		StopCoroutine(setTargetPoint);
		for(int i = 0; i < playersOnTeam; i++) {
			if(playerVariables[i].enabled) {
				playerCharacterControllerLogic[i].enabled = false;
				playerPCThirdPersonController[i].enabled = true;
				playerVariables[i].PausePlayer(5,true);
				playerVariables[i].PauseInPlace(5,true);
				if(players[i].GetComponent<Animator>().enabled) {
					players[i].GetComponent<Animator>().SetTrigger("Cheer");
					players[i].GetComponent<Animator>().SetFloat("Speed",0);
				}
			}
		}
		gameLogic.score.text = gameLogic.teamAShort + " " + gameLogic.teamAScore.ToString() + " - " + gameLogic.teamBScore.ToString() + " " + gameLogic.teamBShort;
		//set the 7 segment display scores
		gameLogic.scoreBoardTextOne.text = gameLogic.teamAScore.ToString() + " : " + gameLogic.teamBScore.ToString();
		gameLogic.scoreBoardTextTwo.text = gameLogic.teamAScore.ToString() + " : " + gameLogic.teamBScore.ToString();
	}
	//called from whichever team has scored/conceeded
	public void GoalConceeded() {
		StopCoroutine(setTargetPoint);
		for(int i = 0; i < players.Length; i++) {
			if(playerVariables[i].enabled) {
				playerCharacterControllerLogic[i].enabled = false;
				playerPCThirdPersonController[i].enabled = true;
				playerVariables[i].PausePlayer(5,true);
				playerVariables[i].PauseInPlace(5,true);
				if(players[i].GetComponent<Animator>().enabled) {
					players[i].GetComponent<Animator>().SetTrigger("Sad");
					players[i].GetComponent<Animator>().SetFloat("Speed",0);
				}
			}
		}
		gameLogic.score.text = gameLogic.teamAShort + " " + gameLogic.teamAScore.ToString() + " - " + gameLogic.teamBScore.ToString() + " " + gameLogic.teamBShort;
		//set the 7 segment display scores
		gameLogic.scoreBoardTextOne.text = gameLogic.teamAScore.ToString() + " : " + gameLogic.teamBScore.ToString();
		gameLogic.scoreBoardTextTwo.text = gameLogic.teamAScore.ToString() + " : " + gameLogic.teamBScore.ToString();
	}
	
	//checks whether every active player has reached his defending position
	public bool allPlayersAtHome() {
		int playerNumber = 0;
		for(int i = 0; i < players.Length; i++) {
			//always enabled in editor, this is just a failsafe in case a player collider is enabled in the editor
			if(playerVariables[i].enabled) {
				// 12.4 is a squared distance, so a player counts as home within about 3.52 units
				// of his slot. playerNumber walks defendingTargets in the same order
				// preparingFormation assigned them.
				if((players[i].position - defendingTargets[playerNumber].position).sqrMagnitude > 12.4) {
					//if not, kickOff still == true, or in the case of a bloodsport player running with the ball, 
					//the ball doesn't go in play before the kickOff
					return false;
				}
				playerNumber++;
			}
		}
		// Reached only when every enabled player is home. This releases the ball and restarts the
		// match clock.
		ballBehavior.canMove = true;
		ballBehavior.capsuleCollider.enabled = true;
		gameLogic.pauseMatchTimer = false;
		return true;
	}

	public void areTooManyPlayersKilled() {
		int playerHealthIndicator = 0;
		for(int i = 0; i < players.Length; i++) {
			// A health of -999 marks a killed player. Four or more killed players ends the match,
			// passing the opponent's teamName.
			if(playerVariables[i].playerHealth == -999) {
				playerHealthIndicator += 1;
			}
		}
		if(playerHealthIndicator > 3) {
			gameLogic.EndOfMatch(opponentSoccerTeamLogic.teamName,true);
		}
	}	

	/// <summary>
	/// This switches between attack and defence whenever possession changes. While attacking, the
	/// supporter is sent to bestSupportSpot before attackingFormation runs, and that call leaves
	/// him alone.
	/// </summary>
	IEnumerator SetTargetPoint(float waitTime) {
		while(coroutineLoop) {
			//formations are defendingFormation, attackingFormation and preparingFormation
			//the this refers to the soccerTeam the script is attached to
			if(isDefending) {
				if(hasTheBall) {
					isDefending = false;
					isAttacking = true;
					attackingFormation();
				} else {
					defendingFormation();
				}
			} else {
				if(!hasTheBall) {
					isDefending = true;
					isAttacking = false;
					defendingFormation();
				} else {
					if(bestSupportSpot) {
						if(supportingPlayer != null && playerPCThirdPersonController[(int)supportingPlayer] && playerPCThirdPersonController[(int)supportingPlayer].enabled &&
						!playerVariables[(int)supportingPlayer].playerIsPaused && !ragdollControllers[(int)supportingPlayer].enableRagdoll) {
							playerPCThirdPersonController[(int)supportingPlayer].targetPoint = bestSupportSpot.transform;
							playerPCThirdPersonController[(int)supportingPlayer].chasingPlayer = false;
						}
					}
					attackingFormation();
				}
			}
			yield return new WaitForSeconds(waitTime);
		}
	}

	/// <summary>
	/// Other coroutines read these cached positions, which can be up to waitTime old.
	/// </summary>
	IEnumerator GetPlayerPositions(float waitTime) {
		while(coroutineLoop) {
			int i = 0;
			while(i < players.Length) {
				playerPositions[i] = players[i].position;
				i++;
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	/// <summary>
	/// If no player is live and unpaused, the previous closest player is kept. Before the first
	/// match it stays null.
	/// </summary>
	IEnumerator FindClosestToBall(float waitTime) {
		while(coroutineLoop) {
			float ballSqrDistance = Mathf.Infinity;
			for (int i=0;i<playersOnTeam;i++) {
				//don't count dead or paused players
				if(playerVariables[i].playerIsLive && !playerVariables[i].playerIsPaused) {
					float newDistance = (playerPositions[i] - soccerBall.position).sqrMagnitude;
					if (newDistance < ballSqrDistance) {
						//closest player changes
						playerClosestToBall = i;
						ballSqrDistance = newDistance;
					}
				}
		    }
			yield return new WaitForSeconds(waitTime);
		}
	}
	IEnumerator CheckControllingPlayer(float waitTime) {
		while(coroutineLoop) {
			if(!prepareForKickOff && !disableAutoSwitch && controllingPlayer != playerClosestToBall &&
			playerVariables[(int)playerClosestToBall].playerIsLive) {
				float newDistance = (playerPositions[(int)playerClosestToBall] - soccerBall.position).sqrMagnitude;
				//check to make sure the controlling player is not null before making switch
				if(controllingPlayer != null) {
					float oldDistance = (playerPositions[(int)controllingPlayer] - soccerBall.position).sqrMagnitude;
					//this creates more of a delay in switching so that its not so frequent...still keeps a player moving towards the ball at any time
					if(isPC || newDistance < oldDistance*0.65) {	
						//this checks if the closestplayer is using PlayerCam or PlayerMovement. We dont want to switch players
						//while the other is in use...Its confusing with two player movement scripts enabled, as well as 2 cameras are involved
						if(playerPCThirdPersonController[(int)playerClosestToBall].enabled) {
							switchControllingPlayer((int)playerClosestToBall);
							StopCoroutine("DisableAutoPlayerSwitch");
						}
					}
				} else {
					switchControllingPlayer((int)playerClosestToBall);
					StopCoroutine("DisableAutoPlayerSwitch");
				}
			}
			yield return new WaitForSeconds(waitTime);
		}
	}

	IEnumerator CalculateBestSupportSpot(float waitTime) {
		while(coroutineLoop) {
			// Runs only while attacking with a controlling player.
			if(isAttacking && controllingPlayer != null) {
				//raycast out from the player towards each support spot to see if its safe to pass
				//do for loop that iterates through each position of the support spot...
				for (int i=0;i<supportSpots.Length;i++)
				{
					//get vector from the controlling player to the support spot
					Vector3 direction = (supportSpots[i].position - playerPositions[(int)controllingPlayer]);
					//keep the direction at a fixed height
					direction = new Vector3(direction.x,0.2f,direction.z);
					RaycastHit hit;
					if(Physics.SphereCast(
						//origin currently 1 unit above transform
						new Vector3(playerPositions[(int)controllingPlayer].x, 1, playerPositions[(int)controllingPlayer].z),
						gameLogic.sphereRadius,
						//direction of the cast
						direction,
						out hit,
						//has to be passed...could say 1000 or whatever..this is the distance to cast ray
						Mathf.Infinity,
						1<<8)
					)	
					{
						if(hit.collider.tag == "CatchRange")
						{
							//so... to get the root gameObject of the HitRange, we grab the component CatchRange (from the transform). This 
							//transform is the HitRange, we access the component CatchRangeColision, this contains a variable that gives
							//us the parent of the HitRange (which is the Player) object. I didnt look hardcore into making it work the other
							//way around, but this is fine for now. Then once we have this object, we store it in something to check it with
							if(hit.transform.GetComponent<CatchBallCollision>() && hit.transform.GetComponent<CatchBallCollision>().rootGameObject.parent.name == name) {
								//We want to penalize spots closer to another player: 0 - 1.0:
								supportSpots[i].GetComponent<SupportSpot>().safePassScore = 0.5f;
							}
						} else {
							//A perfect score:
							supportSpots[i].GetComponent<SupportSpot>().safePassScore = 1.0f;
						}
					}
				}
				//Now prefer points closest to optimalDistance away from the ball:
				float optimalDistance = 20.0f;
				
				for (int i=0;i<supportSpots.Length;i++)
				{
					float dist = Vector3.Distance(supportSpots[i].position, playerPositions[(int)controllingPlayer]);
					float test = Mathf.Abs(optimalDistance - dist);
					
					if(test < optimalDistance)
					{
						// This is a score in the range 0 to 1 that peaks at optimalDistance. For
						// example, d = 15 gives (20 - 5) / 20 = 0.75, and d = 20 gives 1. Spots at
						// distance 0, or 40 or more, fail the test above and keep their previous
						// value.
						supportSpots[i].GetComponent<SupportSpot>().distanceAway = (optimalDistance - test)/optimalDistance;
					}
				}
				
				//Have the highest scoring point stored in "bestSupportSpot" variable:
				double BestScoreSoFar = 0.0f;
				for (int i = 0; i < supportSpots.Length; i++) {
					// The choice reads each spot's localScale.x, and a strictly greater value is
					// needed to replace the current best. Ties keep the lowest index, and spots
					// with a scale of 0 or less are never picked. If no spot qualifies,
					// bestSupportSpot keeps the value it had before.
					if(supportSpots[i].localScale.x > BestScoreSoFar){
						BestScoreSoFar = supportSpots[i].localScale.x;
						bestSupportSpot = supportSpots[i];
					}
				}
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	IEnumerator IsSupportingPlayerInSpot(float waitTime) {
		while(coroutineLoop) {
			// Runs only on the RedTeam, and only when isPC is set.
			if(bestSupportSpot && supportingPlayer != null && controllingPlayer != null && isPC) {
				distancetoPasser2 = Vector3.Distance(playerPositions[(int)supportingPlayer],playerPositions[(int)controllingPlayer]);
				//if the support player is beyond minimum pass distance, pass the ball
				//there can be no joins on the ball...ex: the controller cant be holding the ball is some way...i forget why, but its important
				if(distancetoPasser2 > minimumPassDistance && soccerBall.transform.parent != null) {
					//we dont need to pass the ball if we are the supporter...ball is already on same team, just move into spot
					if(playerVariables[(int)supportingPlayer].playerIsLive) {
						//pass the ball 60% of the time
						float passChance = Random.Range(0,10);
						// Random.Range(0,10) returns an int from 0 to 9, so values 0 to 5 give a
						// 60% chance.
						if(passChance < 6) {
							if(controllingPlayer != null) {
								playerPCThirdPersonController[(int)controllingPlayer].throwBall(players[(int)supportingPlayer]);
								canPassBall = false;
							}
							//if the pass is long enough, the supporting player runs to receive it,
							//otherwise he waits in place for the ball
							if(supportingPlayer != null) {
								// With d > minimumPassDistance (15 by default), 0.85 * d is
								// already above 12.75. So at the default setting the supporter
								// always runs to receive. For example, d = 16 gives 13.6.
								distToPlayer = distancetoPasser2*.85f;
								if(distToPlayer > 10.5f) {
									playerVariables[(int)supportingPlayer].StopPauseInPlace();
									playerPCThirdPersonController[(int)supportingPlayer].RecieveBall(3);
								} else {
									playerVariables[(int)supportingPlayer].PauseInPlace(0.5f,true);
								}
							}
						}
					}
				}
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	IEnumerator CheckForGroundAttack(float waitTime) {
		while(coroutineLoop) {
			int checkRandom = Random.Range(0,20);
			// Random.Range(0,20) gives 0 to 19, so values up to 7 give a 40% chance on each check.
			if(checkRandom <= 7) {
				for(int opponents = 0; opponents < opponentSoccerTeamLogic.players.Length; opponents++) {
					//get the numbers for each of the enemy players...
					if(opponentSoccerTeamLogic.ragdollControllers[opponents].playerOpenToGroundAttack && gameLogic.isGameInPlay) {
                        //default closest player to = 0 (to avoid a compiler error as "within the player check, there is no case where closestToDownedOpponent is assigned. So in the rare
                        //case that the ground attack triggers (playerOpenToGroundAttack == true) and for some reason no player is not paused and has PCThirdPersonController enabled, the closestToDownedOpponent
                        //to the enemy would be 0, which is the goalie. since this is the only condition I can see where this could happen and its also so rare, this compromise is acceptable)
						int closestToDownedOpponent = 0;
						float closestToOpp = Mathf.Infinity;
						// Index 0 is skipped, so player 0 is never sent after a downed opponent.
						for(int j = 1; j < players.Length; j++) {
							//the loop starts at 1 so that the goalie never leaves the goal to attack a downed opponent
							//check robots existance plus if they are paused from previous player support
							if(playerVariables[j] && playerPCThirdPersonController[j] && playerPCThirdPersonController[j].enabled && !playerVariables[j].playerIsPaused) {
								float newDistance2 = (players[j].position - opponentSoccerTeamLogic.players[opponents].position).sqrMagnitude;
								if (newDistance2 < closestToOpp) {
									//closest player changes
									closestToDownedOpponent = j;
									closestToOpp = newDistance2;
								}
							}
						}
						// If no candidate qualified, closestToOpp stays Infinity and this test
						// fails, so the default index 0 is never sent. 150 squared is about 12.25
						// units.
						if(closestToOpp < 150) {
                            //moves the player in question to the downed opponent (if someone else doesnt before them)
    						playerPCThirdPersonController[closestToDownedOpponent].MoveToDownedOpponent(opponentSoccerTeamLogic.players[opponents], opponentSoccerTeamLogic.ragdollControllers[opponents]);
                        }
					}
				}
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	IEnumerator CheckForPunch(float waitTime) {
		while(coroutineLoop) {
			if(controllingPlayer != null && isPC) {
				//check to see if play is live and the opponent has the ball
				if(playerVariables[(int)controllingPlayer].playerIsLive && gameLogic.isGameInPlay && opponentSoccerTeamLogic.hasTheBall) {
					//get player number of player with ball
					int playerWithBall = (int)opponentSoccerTeamLogic.controllingPlayer;
					//get the distance from player with ball to punch player
					float distToPlayerWithBall = Vector3.Distance(playerPositions[(int)controllingPlayer],opponentSoccerTeamLogic.playerPositions[playerWithBall]);
					//if player with ball close enough for punch, initiate punch
					if(distToPlayerWithBall < 1.5f) {
						playerPCThirdPersonController[(int)controllingPlayer].punch();
					} else if(distToPlayerWithBall < 6.5f) {//otherwise tackle him if close enough
						playerPCThirdPersonController[(int)controllingPlayer].Tackle();
					}
				}
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	IEnumerator CheckForShot(float waitTime) {
		while(coroutineLoop) {
			if(controllingPlayer != null) {
				//check to see if the controlling player is live
				//calculate distance from player towards goal
				if(playerVariables[(int)controllingPlayer].playerIsLive) {
					float distanceToGoal = Vector3.Distance(players[(int)controllingPlayer].transform.position, targetGoal.position);
					if(distanceToGoal < 15f) {
						// There are three aim points at the goal x minus the width, the goal x,
						// and the goal x plus the width. For example, a localScale.x of 3 gives
						// aims at x - 6, x and x + 6.
						float goalWidth = targetGoal.transform.localScale.x*2;
						//try 3 shots across the goal, with the middle one being down the center
						for(int i = 0; i < 3; i++) {
						Vector3 shotDirection = new Vector3(targetGoal.position.x-goalWidth+(goalWidth*i),2,targetGoal.transform.position.z) - new Vector3(playerPositions[(int)controllingPlayer].x, 2, playerPositions[(int)controllingPlayer].z);
						RaycastHit hitInfo;
						if(Physics.Raycast(
							//origin currently 2 units above transform
							new Vector3(playerPositions[(int)controllingPlayer].x, 2, playerPositions[(int)controllingPlayer].z),
							//direction of the ray
							shotDirection,
							out hitInfo,
							//has to be passed...could say 1000 or whatever..this is the distance to cast ray
							500)	
						)	
						{
							//if a player is encountered on the path to goal..cancel shot
							if(hitInfo.transform.tag != "Player") {
								playerPCThirdPersonController[(int)controllingPlayer].shoot(shotDirection);
								break;
							}
						}
						}
					}
				}
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	void FindPass() {
		int x = 0;
		safePassPlayers = null;
		safePassPlayers = new Transform[playersOnTeam];
		for(int i = 0; i < players.Length; i++) {
			//make sure there are no disabled players accessed
			if(playerVariables[i].enabled) {
				//get vector from the controlling player to this player
				Vector3 direction = (playerPositions[i] - playerPositions[(int)controllingPlayer]);
				//keep the direction at a fixed height
				direction = new Vector3(direction.x,0.2f,direction.z);
				RaycastHit hit;
				if(Physics.SphereCast(
					//origin currently 1.5 units above transform
					new Vector3(playerPositions[(int)controllingPlayer].x, 1.5f, playerPositions[(int)controllingPlayer].z),
					0.2f,
					//direction of the cast
					direction,
					out hit,
					//has to be passed...could say 1000 or whatever..this is the distance to cast ray
					500)	
				)	
				{
					if(hit.collider.tag == "CatchRange")
					{
						//so... to get the root gameObject of the HitRange, we grab the component CatchRange (from the transform). This 
						//transform is the HitRange, we access the component CatchRangeColision, this contains a variable that gives
						//us the parent of the HitRange (which is the Player) object. I didnt look hardcore into making it work the other
						//way around, but this is fine for now. Then once we have this object, we store it in something to check it with
						if(hit.transform.GetComponent<CatchBallCollision>().rootGameObject.GetComponent<PlayerVariables>()) {
							recievingPlayerVars = hit.transform.GetComponent<CatchBallCollision>().rootGameObject.GetComponent<PlayerVariables>();
						}
						//if playerVariables == null...player is dead...dont count them
						//RecievingPlayerVariables prevents an error from occuring when person with ball is hit by opponent and lands on the ground, i dont know why, but YES
						//it works! Happens with the constant raycasting for each player in a FOR loop.
						if(recievingPlayerVars && hit.transform.GetComponent<CatchBallCollision>().rootGameObject.parent.name == name && recievingPlayerVars.playerIsLive) {
							//make sure the player hit by the cast is not the controlling player himself
							if(hit.transform.GetComponent<CatchBallCollision>().rootGameObject != players[(int)controllingPlayer]) {
								distancetoPasser3 = Vector3.Distance(playerPositions[i],playerPositions[(int)controllingPlayer]);
								//if the support player is beyond minimum pass distance, pass the ball
								//there can be no joins on the ball...ex: the controller cant be holding the ball is some way...i forget why, but its important
								if(distancetoPasser3 >= minimumPassDistance && soccerBall.transform.parent != null) {
									safePassPlayers[i] = players[i].transform;
								}
							}
						}
					}
				}
				x++;
			}
		}
			
		float newDistance = Mathf.Infinity;
		// If no entry qualified, this stays 0. The null check on safePassPlayers below then keeps
		// any throw from happening.
		int closestPlayerToGoal = 0;
		for (int i = 0; i < safePassPlayers.Length; i++) {
			if(safePassPlayers[i] != null) {
				//get comparison distance in quickly calculateable format with float
				float newDistance2 = (safePassPlayers[i].position - targetGoal.position).sqrMagnitude;
				if (newDistance2 < newDistance) {
					//closest player changes
					closestPlayerToGoal = i;
					newDistance = newDistance2;
				}
			}
		} 
		//find the player actually close enough to pass to grab variables associated with that player object
		safePassPlayer = players[closestPlayerToGoal];
		distancetoPasser = Vector3.Distance(playerPositions[closestPlayerToGoal],playerPositions[(int)controllingPlayer]);
		//if the support player is beyond minimum pass distance, pass the ball
		//there can be no joins on the ball...ex: the controller cant be holding the ball is some way...i forget why, but its important
		if(distancetoPasser > minimumPassDistance && soccerBall.transform.parent != null) {
			if(controllingPlayer != null && safePassPlayers[closestPlayerToGoal] != null && playerVariables[closestPlayerToGoal].playerIsLive) {
				playerPCThirdPersonController[(int)controllingPlayer].throwBall(players[closestPlayerToGoal]);
				//make this false, so the bloodsport player doesnt immediately interfere with controls when this kick is taken
				canPassBall = false; //we dont want the player to think there was more than one opportunity to pass the ball. We exit this function without passing
				//we're giving him the least amount of control we can over the pass...this is good, the Cpu is not omnipotent...he has to wait like a human in order to cut
				//lose control of the ball...like the real world, he does not have the special powers to always control the ball all by himself
			}
			//we dont need to pass the ball if we are the supporter...ball is already on same team, just move into spot
			if(supportingPlayer != null) {
				if(playerVariables[(int)supportingPlayer].playerIsLive) {
					distToPlayer2 = distancetoPasser*.85f;
					if(distToPlayer2 > 10.5f) {
						playerVariables[(int)supportingPlayer].StopPauseInPlace();
						playerPCThirdPersonController[(int)supportingPlayer].RecieveBall(3);
					} else {
						playerVariables[(int)supportingPlayer].PauseInPlace(0.5f,true);
					}
				}
			}
		}	
	}
	public void switchControllingPlayer(int newControllingPlayer) {
        if(!disableAutoSwitch) {
			//before we change controlling player to closest to ball, turn off this target circle
			if(!isPC) {
				if(controllingPlayer != null) {
					switchController((int)controllingPlayer);
				}
				//enable new controller components
				switchController(newControllingPlayer);
                //first turn off arrow of player we are switching away from
                //only toggle the hud if player switch is called by CheckControllPlayer()...switch player in match
                if(!prepareForKickOff) {
                    // This runs before controllingPlayer is reassigned below, so it hides the
                    // arrow of the player being switched away from. When controllingPlayer was
                    // null, switchController has just set it to the new player, and the arrow
                    // hidden here is shown again a few lines down.
                    playerVariables[(int)controllingPlayer].playerControlArrow.gameObject.SetActive(false);
					//turn off player look at crosshair
					playerVariables[(int)controllingPlayer].locatorHud.enabled = false;
                }
			}
			controllingPlayer = newControllingPlayer;
			if(!isPC) {
				//turn on action on new player based on closest player
				playerVariables[(int)controllingPlayer].playerControlArrow.gameObject.SetActive(true);
				//turn on player look at crosshair
				playerVariables[(int)controllingPlayer].locatorHud.enabled = true;
			}
		}
	}

	//called every time the closest player to the player changes (auto switch)
	//also inside the function switchControllingPlayer() manual switch (player chosen using input)
	public void switchController(int soccerPlayer) {
        if(controllingPlayer == null) {
            playerVariables[soccerPlayer].playerControlArrow.gameObject.SetActive(true);
			//turn on player look at crosshair
			playerVariables[soccerPlayer].locatorHud.enabled = true;
            // Setting controllingPlayer here lets switchControllingPlayer index it straight away
            // on the first switch, when there was no previous player.
            controllingPlayer = soccerPlayer;
        }
		//toggle between the character controller (input) and the AI controller of this player
		if(playerCharacterControllerLogic[soccerPlayer] && !playerCharacterControllerLogic[soccerPlayer].enabled) {
			playerCharacterControllerLogic[soccerPlayer].enabled = true;
			playerPCThirdPersonController[soccerPlayer].enabled = false;
		} else if(playerCharacterControllerLogic[soccerPlayer]) {
			playerPCThirdPersonController[soccerPlayer].enabled = true;
			playerCharacterControllerLogic[soccerPlayer].enabled = false;
		}
	}
	//bloodsport player calls this function during play (cpu player only)
	public bool isThreatened() {
		// Returns true at the first opponent within playerComfortZone. The opponent team is looked
		// up by GameObject name on every call.
		if(isPC) {
            float distanceToThreat;
			if(controllingPlayer != null) {
				//if this is the red team (fake player) the team we are checking for threats
				//is the blue team (opponent)...
				if(name == "TeamA") {
					//this iterates through all robots on TEAMB, the robots
					//this fake player should avoid (until they have the ball)
					foreach(Transform teamMember in GameObject.Find("TeamB").GetComponent<SoccerTeam>().players) {
						//calculate distance from team member to controlling player.
						//if distance to player falls below a certain amount..return true...
						//pass the ball to safePassPlayer (closest player to fake player to target) 
						distanceToThreat = Vector3.Distance(playerPositions[(int)controllingPlayer],teamMember.transform.position);
						if(distanceToThreat < playerComfortZone) {
							return true;
						}
					}
				} else if(name == "TeamB") {
					foreach(Transform teamMember in GameObject.Find("TeamA").GetComponent<SoccerTeam>().players) {
						//calculate distance from team member to controlling player.
						//if distance to player falls below a certain amount..return true...
						//pass the ball to safePassPlayer (closest player to fake player to target) 
						distanceToThreat = Vector3.Distance(playerPositions[(int)controllingPlayer],teamMember.transform.position);
						if(distanceToThreat < playerComfortZone) {
							return true;
						}
					}			
				}
			}
		}
		return false;
	}
	public void HideControlIndicator(Transform bloodsportPlayer) {
        bloodsportPlayer.GetComponent<PlayerVariables>().playerControlArrow.gameObject.SetActive(false);
		//turn off player look at crosshair
		bloodsportPlayer.GetComponent<PlayerVariables>().locatorHud.enabled = false;
	}
	//AGAIN HELPER METHOD
	void HideSupportSpots() {
        //access each child...aka support spot...set active to false...make it look pretty
        foreach(Transform child in supportSpots) {
            //access the transform then the renderer, then turn off the renderer for each support spot
            child.transform.GetComponent<Renderer>().enabled = false;
        }
	}
	//AGAIN HELPER METHOD
	void ShowSupportSpots() {
        //access each child...aka support spot...set active to true
        foreach(Transform child in supportSpots) {
            //access the transform then the renderer, then turn on the renderer for each support spot
            child.transform.GetComponent<Renderer>().enabled = true;
        }
	}
	public void DispossessTeam() {
		//when the ball is knocked away, the team hasTheBall variable switches off until it is gained again
		hasTheBall = false;
	}
	public void DisableTeam() {
        //disable each player on team...turns off all configurations attached to player...turns team off until next kick off
        for (int i=0;i<players.Length;i++)
        {
            //not all goals have a bloodsport player, so if no bloodsport on that team, there will be an error
            if(playerVariables[i]) {
                playerVariables[i].locatorHud.enabled = false;
		        playerVariables[i].enabled = false;
                //stop the run animation of each player
                if(players[i].GetComponent<Animator>()) {
					players[i].GetComponent<Animator>().SetFloat("Speed",0);
                }
                if(playerCharacterControllerLogic[i]) {
					playerCharacterControllerLogic[i].enabled = false;
				}
				if(playerPCThirdPersonController[i]) {
					// Pointing the target at the player's own transform leaves him nowhere to
					// move.
					playerPCThirdPersonController[i].targetPoint = players[i].transform;
					playerPCThirdPersonController[i].enabled = false;
				}
                //access the CollisionDetectionLogic component ant turn it off...reactivates when game is live again
                //if more than one at a time has ball true, game will crash, this prevents that
                if(players[i].GetComponent<Collisions>()) {
                    players[i].GetComponent<Collisions>().DropBall();
                    players[i].GetComponent<Collisions>().ball.tag = "Untagged";
                    players[i].GetComponent<Collisions>().enabled = false;
                }
            }
        }    
	}
	public void SetHealth(float gameMinutes) {
        //convert the minutes on the game clock to a whole number
        int convertedMinutes = (int)gameMinutes;
        //set team health for each player on team based on how many minutes are on game clock
        switch(convertedMinutes) {
            case 2:
            //assign the health to each player on this team
            for (int i=0;i<players.Length;i++) {
                playerVariables[i].playerHealth = 25;
            }
            break;
            case 3:
            //assign the health to each player on this team
            for (int i=0;i<players.Length;i++) {
                playerVariables[i].playerHealth = 35;
            }
            break;
            case 4:
            //assign the health to each player on this team
            for (int i=0;i<players.Length;i++) {
                playerVariables[i].playerHealth = 45;
            }
            break;
            case 5:
            //assign the health to each player on this team
            for (int i=0;i<players.Length;i++) {
                playerVariables[i].playerHealth = 55;
            }
            break;
            case 6:
            //assign the health to each player on this team
            for (int i=0;i<players.Length;i++) {
                playerVariables[i].playerHealth = 65;
            }
            break;
        }
	}
	public void DisableAutoSwitch(float pauseTime) {
		//starts DisableAutoPlayerSwitch(), which stops the automatic player switch for the passed in time.
		//it can be stopped early with StopAutoSwitchCoroutine()...look in PCThirdPersonController() to see how this is
		//used.
		StartCoroutine("DisableAutoPlayerSwitch",pauseTime);
	}
	public void StopAutoSwitchCoroutine() {
		// Stopping the coroutine early skips its final reset, so the flag is cleared here.
		disableAutoSwitch = false;
		StopCoroutine("DisableAutoPlayerSwitch");
	}
	public void PauseTeam() {
		for(int i = 0; i < playersOnTeam; i++) {
			// Each player is paused for six seconds.
			playerVariables[i].PauseInPlace(6,true);
			playerVariables[i].PausePlayer(6,true);
		}
	}
	IEnumerator FindSupportPlayer(float waitTime) {
		while(coroutineLoop) {
			float supportSqrDistance = Mathf.Infinity;
			for (int i=0;i<playersOnTeam;i++) {
				//don't count ragdoll or disabled in the movement script (when knocked over, we dont want the ball selecting them as closest
				//if the players position is closest...bloodsport would then run to an invisible, knocked over player...game would stop, nothing will happen!!!!
				if(playerVariables[i].enabled && !ragdollControllers[i].enableRagdoll && !playerVariables[i].playerIsPaused && !playerPCThirdPersonController[i].moveToDownedOpponent) {
					//check to make sure SupportSpot has been found...it gets turned off on presentation scene and results all show (everything, pitch, everything in 3d is turned off)...
					if(bestSupportSpot) {
						float newDistance2 = (playerPositions[i] - bestSupportSpot.position).sqrMagnitude;
						if (newDistance2 < supportSqrDistance) {
							//closest player changes
							//only change the supporting player if the supporting player is not the controlling player
							//if controllingPlayer is null, any player can be the supporting player
							if(i != controllingPlayer || controllingPlayer == null) {
								supportingPlayer = i;
								supportSqrDistance = newDistance2;
							}
						}
					}
				}
			}
			// The loop runs at half the given interval, once a second for the 2 passed in Start.
			yield return new WaitForSeconds(waitTime/2.0f);
		}
	}
	//SOME COROUTINES
	IEnumerator KickBallFrequency(float waitTime) {
		while(coroutineLoop) {
			int kickballRandom = Random.Range(0,70);
			// A roll of 0 to 2 out of 70 gives about a 4.3% chance per tick.
			if(kickballRandom < 3) {
				canKickBall = true;
			} else {
				canKickBall = false;
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	IEnumerator PassBallFrequency(float waitTime) {
		while(coroutineLoop) {
			int passballRandom = Random.Range(0,50);
			// A roll of 0 to 4 out of 50 gives a 10% chance per tick.
			if(passballRandom < 5) {
				canPassBall = true;
			} else {
				canPassBall = false;
			}
			yield return new WaitForSeconds(waitTime);
		}
	}

	IEnumerator CheckIfThreatened(float waitTime) {
		while(coroutineLoop) {
			if(isAttacking && isThreatened()) {
				if(canKickBall) {
					// The cast is safe because isThreatened() returns true only when
					// controllingPlayer is set. A kick takes priority over a pass when both flags
					// are on.
					if(playerCollisions[(int)controllingPlayer].objectHeld == soccerBall) {
						playerPCThirdPersonController[(int)controllingPlayer].KickBall();
						canKickBall = false;
					}
				} else if (canPassBall) {
					FindPass();
				}
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	IEnumerator CheckIfPlayersInPosition(float waitTime) {
		while(coroutineLoop) {
			// The && binds tighter than ||, so this reads: we are home AND (the opponent is home
			// and we have the ball, OR the ball has an owner). allPlayersAtHome() frees the ball
			// and unpauses the match timer as soon as it succeeds, even when the rest of this test
			// fails. The opponent's check runs only after ours passes.
			if(allPlayersAtHome() && (opponentSoccerTeamLogic.allPlayersAtHome() && hasTheBall || ballBehavior.myOwner != null)) {
				if(ballBehavior.thisRigidbody.isKinematic) {
					ballBehavior.thisRigidbody.isKinematic = false;
				}
				ballBehavior.canMove = true;
				// Clearing this re-enables automatic player switching in CheckControllingPlayer.
				prepareForKickOff = false;
				StartCoroutine(setTargetPoint);
				StopCoroutine("CheckIfPlayersInPosition");
				// The camera range stays 0 during kick-off preparation and is restored to 2.5
				// here.
				followTransform.moveCamRange = 2.5f;
				// Ends this loop for good. A new one is started by the next PrepareForKickOff.
				yield break;
			}
			yield return new WaitForSeconds(waitTime);
		}
	}
	public IEnumerator DisableAutoPlayerSwitch(float waitTime) {
		disableAutoSwitch = true;
		if(Debug.isDebugBuild) {
			Debug.Log("disable auto switch player");
		}
		yield return new WaitForSeconds(waitTime);
		disableAutoSwitch = false;
		if(Debug.isDebugBuild) {
			Debug.Log("enable auto switch player");
		}
	}
}
