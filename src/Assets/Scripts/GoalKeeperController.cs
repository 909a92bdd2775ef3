using UnityEngine;

/// <summary>
/// Walks toward targetPoint each frame. Once within 0.1 units (sqrMagnitude 0.01), it stops and
/// turns to face the ball.
/// </summary>
public class GoalKeeperController : MonoBehaviour {

    private string currentState;
    //Public params
    public Transform targetPoint;
    public Vector3 direction;   //direction to next point on path
    public Vector3 ballDirection;

    public bool canMove = true;
    public float walkSpeed=0.3f;
    public float runSpeed=0.17f;
    public float kickSpeed=40;
    public float passSpeed=20;
    public float rotateSpeed=500;

    //Hidden params

    private Transform soccerBall;

    void Awake()
    {
        soccerBall = GameObject.FindWithTag("SoccerBall").transform;
    }

    void Start () {
	
	}
	
	void Update () 
    {
        if(canMove)
        {
            // targetPoint must be assigned, or Update throws every frame while canMove is true.
            direction = targetPoint.position - transform.position;
            direction.y = 0;


            //turn - only move forward when angle to desired direction is small enough
            if (direction.sqrMagnitude >= 0.01F)
            {
                // Slerp clamps t to 1. With rotateSpeed 500 at 60 fps, t is about 8.3, so the turn
                // happens in a single frame.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotateSpeed * Time.deltaTime);

                //calculate relative position of destination (1 if in front, -1 if behind, 0 if exatly to side)
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                Vector3 forward = transform.TransformDirection(Vector3.forward);
                float relativePos = Vector3.Dot(forward, direction.normalized);
                relativePos = Mathf.Clamp01(relativePos);

                //scale max speed down if moving away from destination point
                direction = forward * runSpeed * relativePos;
                // The move is per frame and not scaled by deltaTime. At 0.17 per frame and 60 fps
                // that is about 10.2 units per second, so speed follows frame rate.
                transform.Translate(Vector3.forward * runSpeed);
            }
            else
            {
                ballDirection = soccerBall.position - transform.position;
                ballDirection.y = 0;

                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(ballDirection), rotateSpeed * Time.deltaTime);
            }
        }
    }

    public bool playerHasTheBall()
    {
        // True only while the ball's owner is this keeper's own transform.
        return(soccerBall.GetComponent<Rigidbody>().GetComponent<BallBehavior>().myOwner == this.transform);
    }

    //Goal Keeper Methods
    private void TendGoal()
    {

    }

    private void ReturnHome()
    {

    }

    private void PutBallBackInPlay()
    {

    }

    private void InterceptBall()
    {

    }
}
