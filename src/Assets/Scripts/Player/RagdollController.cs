using UnityEngine;
using System.Collections;

//knocks the player down (tackles, hard hits) and gets him up again; death keeps him down
public class RagdollController : MonoBehaviour {

    public bool enableRagdoll;
    //opponents may stomp the player while this is set
    public bool playerOpenToGroundAttack;
    //set by a stomp: the player stays down this much longer
    public float stompingPauseTime;
    public float timeOnGround = 4f;

    private bool playerIsDown;
    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (enableRagdoll && !playerIsDown)
        {
            StartCoroutine(LieOnGround(timeOnGround));
        }
    }

    //the player has been killed: down for good, and out of the game
    public void EnableRagdoll()
    {
        StopAllCoroutines();
        GetComponent<PlayerVariables>().enabled = false;
        playerIsDown = true;
        enableRagdoll = true;
        playerOpenToGroundAttack = false;
        animator.enabled = false;
    }

    private IEnumerator LieOnGround(float waitTime)
    {
        playerIsDown = true;
        playerOpenToGroundAttack = true;
        animator.enabled = false;
        yield return new WaitForSeconds(waitTime);

        while (stompingPauseTime > 0)
        {
            float pauseTime = stompingPauseTime;
            stompingPauseTime = 0;
            yield return new WaitForSeconds(pauseTime);
        }

        enableRagdoll = false;
        playerOpenToGroundAttack = false;
        animator.enabled = true;
        playerIsDown = false;
        //the tackle took his AI away: back to it, unless he is under the joystick
        if (!GetComponent<CharacterControllerLogic>().enabled)
        {
            GetComponent<PCThirdPersonController>().enabled = true;
        }
    }
}
