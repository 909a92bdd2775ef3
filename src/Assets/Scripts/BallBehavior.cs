using UnityEngine;
using System.Collections;

//the soccer ball: who holds it, and where it goes back to after a goal
public class BallBehavior : MonoBehaviour {

    //player holding the ball, null when it is loose
    public Transform myOwner;
    public Transform previousBallOwner;
    public float gameSeconds;
    public bool canMove = true;
    public Rigidbody thisRigidbody;
    public CapsuleCollider capsuleCollider;

    private Vector3 startingPosition;

    //name of the team holding the ball ("TeamA" or "TeamB"), empty when it is loose
    public string teamInPosession
    {
        get { return myOwner ? myOwner.parent.name : string.Empty; }
    }

    void Awake()
    {
        thisRigidbody = GetComponent<Rigidbody>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        startingPosition = transform.position;
    }

    public void DisableBallCollider(float waitTime)
    {
        StartCoroutine(BallColliderOff(waitTime));
    }

    private IEnumerator BallColliderOff(float waitTime)
    {
        capsuleCollider.enabled = false;
        yield return new WaitForSeconds(waitTime);
        capsuleCollider.enabled = true;
    }

    //the holder lets go of the ball
    public void DropTheBall()
    {
        if (myOwner)
        {
            myOwner.GetComponent<PlayerVariables>().soccerTeam.DispossessTeam();
            previousBallOwner = myOwner;
        }
        myOwner = null;
        transform.parent = null;
        thisRigidbody.isKinematic = false;
    }

    //back to the centre, held still until the kick off check frees it
    public void OnGoal()
    {
        if (myOwner)
        {
            myOwner.GetComponent<Collisions>().objectHeld = null;
        }
        myOwner = null;
        transform.parent = null;
        transform.position = startingPosition;
        thisRigidbody.velocity = Vector3.zero;
        thisRigidbody.isKinematic = true;
        canMove = false;
    }
}
