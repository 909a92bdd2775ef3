using UnityEngine;
using System.Collections;

public class FollowTransform : MonoBehaviour {
	//Transform of football or player with possession
	public Transform targetTransform;
	//Transform of this script
	private Transform thisTransform;
	
	private Vector3 targetTransformClamped;
	
	
	public GameObject mainCamera;
	
	//script attached to football
	private BallBehavior football;
	//transform component of football
	private Transform footballTransform;
	//transform component of player with possession
	private Transform footballOwnerTransform;
	private float minX, minY, minZ, maxX, maxY, maxZ;
	
	private Vector3 dir;
	private float range;
	public float moveCamRange;



	//used in coroutine
	public IEnumerator moveCamera;
	private bool coroutineLoop = true;
	
	private Vector3 targetTranslation;
	private Vector3 targetPosition;
	
	private GameLogic gameLogic;
	
	void Awake() {
		//get reference to components on football
		football = GameObject.FindGameObjectWithTag("SoccerBall").GetComponent<BallBehavior>();
		footballTransform = GameObject.FindGameObjectWithTag("SoccerBall").transform;
	}
	void Start() {
		//set thisTransform to reference local transform component
		thisTransform = transform;
		
		moveCamera = MoveCamera(0.5f);
		StartCoroutine( moveCamera );
		
		gameLogic = mainCamera.GetComponent<GameLogic>();
	}
	
	void Update() {
		//Target translation is set in coroutine, following football / player movements
		//if game not paused and range to player with football possession big enough
		if (!gameLogic.gamePaused && range >= moveCamRange)
		{
			thisTransform.Translate (targetTranslation);
		}
	}
	
	public void SetCameraLimits(float minimumX, float minimumY, float minimumZ, float maximumX, float maximumY, float maximumZ)
	{
		minX = minimumX;
		maxX = maximumX;
		
		minY = minimumY;
		maxY = maximumY;
		
		minZ = minimumZ;
		maxZ = maximumZ;
	}
	
	/// <summary>
	/// Recomputes targetTranslation every waitTime seconds; Update applies that same step every
	/// frame until the next refresh.
	/// </summary>
	IEnumerator MoveCamera(float waitTime)
	{
		//coroutineLoop is set to true by default and never changes, so this will run for the entire duration of the match
		//Update the target transform a few times a second, rather than every frame
		while(coroutineLoop)
		{			
			if (football.myOwner)
			{
				footballOwnerTransform = football.myOwner.transform;
				targetTransform = footballOwnerTransform;
			}
			else
			{
				targetTransform = footballTransform;
			}
			
			targetTransformClamped = targetTransform.position;
			
			//If the camera points at a location outside it's pre-defined area, use the area instead
			//these values are set in the corner reference object / Object / CameraLimitsRef child gameobject
			targetTransformClamped = new Vector3(Mathf.Clamp(targetTransformClamped.x, minX, maxX), Mathf.Clamp(targetTransformClamped.y, minY, maxY),Mathf.Clamp(targetTransformClamped.z, minZ, maxZ));
			
			// Range is measured to the clamped point. A target beyond the limits stops pulling
			// once the camera nears the edge, and Update does not move while range is below
			// moveCamRange.
			range = Vector3.Distance (transform.position, targetTransformClamped);


			//direction from camera to <object> (football)
			dir = targetTransformClamped - thisTransform.position;
			dir.Normalize();
			
			//speed grows with the range divided by some arbitrary divisor number
			//this makes movement more fluid the further the camera is behind its target
			targetTranslation = dir * (3.5f * (range / 2.5f)) * Time.deltaTime;
			
			//wait 0.5 seconds
			yield return new  WaitForSeconds(waitTime);                                                                                                                 
		}
	}
}
