using UnityEngine;

public class EditorLogic :
	MonoBehaviour
{
	public UILabel teamLabel;

	public UILabel[] playerLabels;

	public GameControl gameControl;

	public string teamName;

	public AudioSource audioSource;

	public int teamEditing;

	public UILabel IABLabel;


	private void OnEnable()
	{
		this.gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();
		this.gameControl.editorLogic = this;
		this.gameControl.Load();
		this.teamEditing = 0;
		this.teamLabel.text = this.gameControl.teamNames[0];
		int num = 0;
		UILabel[] array = this.playerLabels;
		for (int i = 0; i < array.Length; i++)
		{
			UILabel uILabel = array[i];
			uILabel.text = this.gameControl.playerNames[num];
			num++;
		}
		this.audioSource.Play();
	}

	private void UpdateTeamShown()
	{
		this.teamLabel.text = this.gameControl.teamNames[this.teamEditing];
		int num = 0;
		int num2 = this.teamEditing * 5;
		Debug.Log (num + num2);
		UILabel[] array = this.playerLabels;
		for (int i = 0; i < array.Length; i++)
		{
			UILabel uILabel = array[i];
			uILabel.text = this.gameControl.playerNames[num + num2];
			num++;
		}
	}

	public void NextTeam()
	{
		if (this.teamEditing < 9)
		{
			this.teamEditing++;
		} else
		{
			this.teamEditing = 0;
		}
		this.UpdateTeamShown();
	}

	public void PrevTeam()
	{
		if (this.teamEditing > 0)
		{
			this.teamEditing--;
		} else
		{
			this.teamEditing = 9;
		}
		this.UpdateTeamShown();
	}

	public void MySubmit()
	{
		this.gameControl.Save();
	}

	public void ClearTextTeamName()
	{
		this.teamLabel.transform.gameObject.GetComponent<UIInput>().value = this.gameControl.teamNames[this.teamEditing];
	}

	public void ClearTextPlayer1()
	{
		this.playerLabels[0].transform.gameObject.GetComponent<UIInput>().value = this.gameControl.playerNames[this.teamEditing * 5];
	}

	public void ClearTextPlayer2()
	{
		this.playerLabels[1].transform.gameObject.GetComponent<UIInput>().value = this.gameControl.playerNames[this.teamEditing * 5 + 1];
	}

	public void ClearTextPlayer3()
	{
		this.playerLabels[2].transform.gameObject.GetComponent<UIInput>().value = this.gameControl.playerNames[this.teamEditing * 5 + 2];
	}

	public void ClearTextPlayer4()
	{
		this.playerLabels[3].transform.gameObject.GetComponent<UIInput>().value = this.gameControl.playerNames[this.teamEditing * 5 + 3];
	}

	public void ClearTextPlayer5()
	{
		this.playerLabels[4].transform.gameObject.GetComponent<UIInput>().value = this.gameControl.playerNames[this.teamEditing * 5 + 4];
	}
}
