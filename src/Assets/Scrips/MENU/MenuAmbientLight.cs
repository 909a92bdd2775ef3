/*
 * Each frame, this optionally ramps the Light's intensity up and down between about 0.35 and 0.85
 * in steps of 0.0015. It can also orbit the object around objectToRotateAround at 45 degrees per
 * second about the world up axis.
 */
using UnityEngine;

public class MenuAmbientLight : MonoBehaviour {

	private bool increaseIntensity;
	public bool lightRotation;
	public bool lightIntensity;
	
	//object to hover light around
	public Transform objectToRotateAround;
	
	void Awake () {
	
	}
	
	void Start () {
		increaseIntensity = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(lightIntensity) {
			if(increaseIntensity) {
				this.GetComponent<Light>().intensity += 0.0015f;
			} else {
				this.GetComponent<Light>().intensity -= 0.0015f;
			}
			if (this.GetComponent<Light>().intensity >= 0.85) 
			{
				increaseIntensity = false;
			}
			if (this.GetComponent<Light>().intensity <= 0.35) 
			{
				increaseIntensity = true;
			}
		}
		
		if(lightRotation) {
			transform.RotateAround(objectToRotateAround.position, Vector3.up, 45 * Time.deltaTime);
		}
	}
}
