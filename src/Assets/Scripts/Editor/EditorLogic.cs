/*
 * Drives a team-name editor screen over a shared GameControl. On enable it links itself to that
 * object, loads the stored names and shows team 0, and the next and previous buttons cycle through
 * ten teams. Team names come from teamNames by team index, while player names sit in playerNames
 * in blocks of five per team. The ClearText handlers copy the stored name back into a label's
 * input field, and MySubmit hands saving to GameControl.
 */
using UnityEngine;

public class EditorLogic : MonoBehaviour
{
	public UILabel teamLabel;

	public UILabel[] playerLabels;

	public GameControl gameControl;

	public string teamName;

	public AudioSource audioSource;

	/// <summary>
	/// Index of the team on screen, kept between 0 and 9 by NextTeam and PrevTeam, which wrap at
	/// either end.
	/// </summary>
	public int teamEditing;

	public UILabel IABLabel;


	private void OnEnable()
	{
		gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();
		gameControl.editorLogic = this;
		gameControl.Load();
		teamEditing = 0;
		teamLabel.text = gameControl.teamNames[0];
		int playerIndex = 0;
		foreach (UILabel playerLabel in playerLabels)
		{
			playerLabel.text = gameControl.playerNames[playerIndex];
			playerIndex++;
		}
		audioSource.Play();
	}

	private void UpdateTeamShown()
	{
		teamLabel.text = gameControl.teamNames[teamEditing];
		int playerIndex = 0;
		// Team n owns playerNames[n*5] to [n*5+4]; team 3, for example, starts at 15, so team 9
		// reads up to index 49.
		int firstPlayerOfTeam = teamEditing * 5;
		Debug.Log (playerIndex + firstPlayerOfTeam);
		foreach (UILabel playerLabel in playerLabels)
		{
			playerLabel.text = gameControl.playerNames[playerIndex + firstPlayerOfTeam];
			playerIndex++;
		}
	}

	public void NextTeam()
	{
		if (teamEditing < 9)
		{
			teamEditing++;
		} else
		{
			teamEditing = 0;
		}
		UpdateTeamShown();
	}

	public void PrevTeam()
	{
		if (teamEditing > 0)
		{
			teamEditing--;
		} else
		{
			teamEditing = 9;
		}
		UpdateTeamShown();
	}

	public void MySubmit()
	{
		gameControl.Save();
	}

	public void ClearTextTeamName()
	{
		teamLabel.transform.gameObject.GetComponent<UIInput>().value = gameControl.teamNames[teamEditing];
	}

	public void ClearTextPlayer1()
	{
		playerLabels[0].transform.gameObject.GetComponent<UIInput>().value = gameControl.playerNames[teamEditing * 5];
	}

	public void ClearTextPlayer2()
	{
		playerLabels[1].transform.gameObject.GetComponent<UIInput>().value = gameControl.playerNames[teamEditing * 5 + 1];
	}

	public void ClearTextPlayer3()
	{
		playerLabels[2].transform.gameObject.GetComponent<UIInput>().value = gameControl.playerNames[teamEditing * 5 + 2];
	}

	public void ClearTextPlayer4()
	{
		playerLabels[3].transform.gameObject.GetComponent<UIInput>().value = gameControl.playerNames[teamEditing * 5 + 3];
	}

	public void ClearTextPlayer5()
	{
		playerLabels[4].transform.gameObject.GetComponent<UIInput>().value = gameControl.playerNames[teamEditing * 5 + 4];
	}
}
