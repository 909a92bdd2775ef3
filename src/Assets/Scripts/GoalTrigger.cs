/*
 * Reacts to a goal: when the ball enters this trigger while its collider is enabled, the side
 * opposite goalTeam scores and the conceding side gets possession. It then plays every AudioSource
 * on this object, disables the hideOnGoal colliders and stops the match timer. Two coroutines each
 * wait 3 seconds; one resets both teams and the ball for kick-off, the other re-enables the hidden
 * colliders.
 */
using UnityEngine;
using System.Collections;

public class GoalTrigger : MonoBehaviour {

    /// <summary>
    /// Expected to be "TeamA" or "TeamB", naming the side that defends this goal. Any other value
    /// skips scoring but still plays sounds and runs both resets.
    /// </summary>
    public string goalTeam;
    public Transform soccerBall;
    public BallBehavior ballLogic;
    public SoccerTeam teamA;
    public SoccerTeam teamB;
    private GameLogic gameLogic;
    private AudioSource[] audioSource;
    public BoxCollider[] hideOnGoal;

	// Use this for initialization
	void Awake () {
        // These lookups replace any Inspector values, so objects tagged "MainCamera",
        // "SoccerBall", "BlueTeam" (team A) and "RedTeam" (team B) must exist.
        gameLogic = GameObject.FindWithTag("MainCamera").GetComponent<GameLogic>();
        soccerBall = GameObject.FindWithTag("SoccerBall").transform;
        ballLogic = GameObject.FindWithTag("SoccerBall").transform.GetComponent<BallBehavior>();
        teamA = GameObject.FindWithTag("BlueTeam").transform.GetComponent<SoccerTeam>();
        teamB = GameObject.FindWithTag("RedTeam").transform.GetComponent<SoccerTeam>();
        audioSource = transform.GetComponents<AudioSource>();
	}
	
	void OnTriggerEnter (Collider other) 
    {
        // Checking this trigger's own collider lets the goal be switched off by disabling it.
        if(other.gameObject.tag == "SoccerBall" && transform.GetComponent<Collider>().enabled)
        {
            if (goalTeam == "TeamA")
            {
                // The side that conceded takes possession for the restart.
                teamA.hasTheBall = true;
                teamB.hasTheBall = false;
                gameLogic.teamBScore++;
                teamA.GoalConceeded();
                teamB.GoalScored();
            }
            else if (goalTeam == "TeamB")
            {
                teamA.hasTheBall = false;
                teamB.hasTheBall = true;
                gameLogic.teamAScore++;
                teamA.GoalScored();
                teamB.GoalConceeded();                
            }

            foreach (AudioSource audio in audioSource)
            {
                audio.Play();
            }

            foreach (BoxCollider hiddenCollider in hideOnGoal)
            {
                hiddenCollider.enabled = false;
            }

            StartCoroutine(Pause(3));
            // Nothing in this class sets pauseMatchTimer back to false.
            gameLogic.pauseMatchTimer = true;
            StartCoroutine(PauseBeforeEnable(3));
        }
	}

    private IEnumerator Pause(float waitTime) {
          yield return new WaitForSeconds(waitTime);

          teamA.PrepareForKickOff();
          teamB.PrepareForKickOff();

          // Both teams drop their controlling player before the ball itself is reset.
          teamA.controllingPlayer = null;
          teamB.controllingPlayer = null;

          ballLogic.OnGoal();
    }

    private IEnumerator PauseBeforeEnable(float waitTime) {
          yield return new WaitForSeconds(waitTime);

          foreach (BoxCollider hiddenCollider in hideOnGoal)
          {
              hiddenCollider.enabled = true;
          }
    }
}
