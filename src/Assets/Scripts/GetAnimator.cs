/*
 * Holds Inspector references to an Animator and a root transform, with no behaviour.
 */
using UnityEngine;

public class GetAnimator : MonoBehaviour {    
    public Animator animator;
    public Transform rootGameObject;
}
