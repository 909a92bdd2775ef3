using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionLogic : MonoBehaviour {

	public UILabel labelShadow;
	public UILabel labelGameLength;
	public UILabel labelRecording;
	public GameControl gameControl;
	
	public int optShadow = 1;
	//6 camera angles
	public int optCamera = 6;
	public int optGameLength = 3;
	public bool optRecording = false;

	
	void Awake() {
		//if this is the first time the user loaded the game
		//gameControl.optionLogic will be null in the editor
		//so if that's true we set that value to reference this script (memory addressing it)
		gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();
		// An existing registered instance is kept; this one is used only when none is set or it
		// was destroyed.
		if(!gameControl.optionLogic) {
			gameControl.optionLogic = this;
		}
		//loads in saved game settings for updated labels
		gameControl.Load();
		// Only an instance with labels refreshes them, after Load so they show the loaded values.
		if(labelGameLength) {
			ChangeShadow();
			ChangeGameLength();
			ChangeRecording();
		}
	}
	
	/// <summary>
	/// Cycles 1 to 6; 6 or above wraps to 1.
	/// </summary>
	public void IncrementOptionCamera()
	{
		if(optCamera < 6) {
			optCamera ++;
		} else {
			optCamera = 1;
		}
	}
	
	public void IncrementOptionShadow()
	{
		if(optShadow < 2) {
			optShadow ++;
		} else {
			optShadow = 0;
		}
		ChangeShadow();
	}
	
	/// <summary>
	/// Cycles 2 to 6 minutes; 6 or above wraps to 2.
	/// </summary>
	public void IncrementOptionGameLength()
	{
		if(optGameLength < 6) {
			optGameLength ++;
		} else {
			optGameLength = 2;
		}
		ChangeGameLength();
	}
	
	//Button acts as toggle
	public void IncrementOptionRecording()
	{
		if(optRecording) {
			optRecording = false;
		} else {
			optRecording = true;
		}
		ChangeRecording();
	}
	
	//Switch statement given an integer, and finds a specified string to assign to the label to change its displayed text
	public void ChangeShadow()
	{
		// A value without a case leaves the label unchanged.
		switch (optShadow)
		{
			case 2:
				labelShadow.text = "High detail";
				break;
			case 1:
				labelShadow.text = "Low detail";
				break;
			case 0:
				labelShadow.text = "None";
				break;
		}
		
	}
	
	public void ChangeGameLength()
	{		
		switch(optGameLength)
		{
			case 6: labelGameLength.text = "6 Minutes";
					break;
			case 5: labelGameLength.text = "5 Minutes";
					break;
			case 4: labelGameLength.text = "4 Minutes";
					break;
			case 3: labelGameLength.text = "3 Minutes";
					break;
			case 2: labelGameLength.text = "2 Minutes";
					break;
		}
	}
	
	public void ChangeRecording() {
		if(optRecording) {
			labelRecording.text = "On";
		} else {
			labelRecording.text = "Off";
		}
	}
	
	public void SaveOptions()
	{
		gameControl.Save();
	}
	
	//load current match over again
	public void RestartMatch()
	{  
		// timeScale survives the scene load, so a paused match would otherwise restart frozen.
		Time.timeScale = 1;
		SceneManager.LoadScene ("Reduce draw calls");
	}
	
	//unpause game and quit current match and back to menu
	public void ExitMatch()
	{
		Time.timeScale = 1;
		// Any mode but 'league' keeps the menu from scoring a league result.
		gameControl.gameMode = "ExitMatch";
		SceneManager.LoadScene ("Main Menu");
	}
}
