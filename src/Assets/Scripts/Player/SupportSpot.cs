/*
 * Keeps an invisible flat marker sized to a pass-safety score. Every three seconds it sets the x
 * and z scale to safePassScore times distanceAway and the y scale to zero, so a score of 1 and a
 * distance of 4 give (4, 0, 4).
 */
using UnityEngine;
using System.Collections;

public class SupportSpot : MonoBehaviour
{
    public float distanceAway;
    private Transform thisTransform;
    public float safePassScore = 1f;
    private bool coroutineLoop = true;

    void Awake()
    {
        thisTransform = transform;

        GetComponent<Renderer>().enabled = false;

        StartCoroutine(UpdateSupportSpotSize(3f));
    }

    private IEnumerator UpdateSupportSpotSize(float waitTime)
    {
        while (coroutineLoop)
        {
            thisTransform.localScale = new Vector3(safePassScore , 0 , safePassScore);

            thisTransform.localScale = new Vector3(thisTransform.localScale.x * distanceAway , 0 , thisTransform.localScale.z * distanceAway);

            yield return new WaitForSeconds(waitTime);
        }
    }
}
