/*
 * Lets the player cycle through the ten team names with wrap-around at both ends. teamEditing
 * resets to 0 each time the object is enabled, and PlayBtn reads it as the chosen team index.
 */
using UnityEngine;

public class TeamSelection : MonoBehaviour {
	
	public UILabel teamLabel;
	public GameControl gameControl;
	public string teamName;
	public int teamEditing;


	private void OnEnable() 
	{
		gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();
		teamEditing = 0;
		teamLabel.text = gameControl.teamNames[0];
	}
	
	private void UpdateTeamShown() {
		teamLabel.text = gameControl.teamNames[teamEditing];
	}

	public void NextTeam() {
		if (teamEditing < 9) {
			teamEditing ++;
		} else {
			teamEditing = 0;
		}
		UpdateTeamShown();
	}	
	public void PrevTeam() {
		if (teamEditing > 0) {
			teamEditing --;
		} else {
			teamEditing = 9;
		}
		UpdateTeamShown();
	}
}
