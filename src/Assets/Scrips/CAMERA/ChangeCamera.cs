/*
 * Button handler that steps the camera option, has the main camera's GameLogic move the camera,
 * shows the new camera name on this object's label and logs an analytics event.
 */
using UnityEngine;

public class ChangeCamera : MonoBehaviour {
	
	private GameLogic gameLogic;
	public OptionLogic optionLogic;
	public UILabel label;

	// Use this for initialization
	void Start () {
		gameLogic = Camera.main.GetComponent<GameLogic>();
		label = transform.GetComponent<UILabel>();
		optionLogic = GameObject.FindWithTag("OptionLogic").GetComponent<OptionLogic>();

	}
	public void OnClick()
	{
		optionLogic.IncrementOptionCamera();
		gameLogic.ChangeCameraPosition();
		label.text = gameLogic.cameraName;
		gameLogic.googleAnalytics.LogEvent("Menu item","Change camera view",string.Empty,0);
	}
}
