/*
 * Keeps one game-wide object that survives scene loads and carries the chosen teams, their
 * indices, the game mode, the final scores and the full-version flag between scenes. Save and Load
 * store options and team data as JSON files in the persistent data path. Each of them works only
 * on the parts whose logic reference (optionLogic, editorLogic) is assigned. Load still reads team
 * names when no editor is present. StartLeagueMatch records both sides, sets the mode and loads
 * the match scene, where GameLogic reads these fields.
 */
using System;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour
{
	
	/// <summary>
	/// Set by the first instance to run Awake; any later instance destroys itself.
	/// </summary>
	public static GameControl control;
	
	public EditorLogic editorLogic;
	public OptionLogic optionLogic;

	public string playerTeam;
	public string cpuTeam;
	public int playerTeamIndex;
	public int cpuTeamIndex = 1;

	public string gameMode;

	public int playerScore;
	public int cpuScore;

	/// <summary>
	/// Ten team names, with five player names per team in playerNames: team t owns slots t*5 to
	/// t*5+4, so team 3 owns slots 15 to 19.
	/// </summary>
	public string[] teamNames = new string[10];
	public string[] playerNames = new string[50];

	public bool displaySplashScreen = true;

	public bool purchasedFullVersion;

	public GoogleIABEventListener iabAndroidEventListener;
	
	void Awake ()
	{
		// The first instance is kept alive across loads, so a scene that brings its own
		// GameControl keeps the original one and its state.
		if (control == null)
		{
			DontDestroyOnLoad (gameObject);
			control = this;
		}
		else if (control != this)
		{
			Destroy(gameObject);
		}
	}
	
	public void Save ()
	{
		// Options are written only when an OptionLogic is assigned in the current scene.
		if (optionLogic)
		{
			PlayerData data = new PlayerData();
			data.optCamera = optionLogic.optCamera;
			data.optShadow = optionLogic.optShadow;
			data.optGameLength = optionLogic.optGameLength;
			data.optRecording = optionLogic.optRecording;
			data.purchasedFullVersion = purchasedFullVersion;

			File.WriteAllText(Application.persistentDataPath + "/playerData.dat", JsonUtility.ToJson(data));
		}
		if (editorLogic)
		{
			TeamData data = new TeamData();

			// The edited team's name is copied into its slot first, so the serialized array holds
			// the new name.
			teamNames[editorLogic.teamEditing] = editorLogic.teamLabel.text;
			data.teamNames = teamNames;

			int i = 0;
			// Start of the edited team's block: with teamEditing 2, the labels fill slots 10, 11,
			// 12 and so on, in playerLabels order.
			i += editorLogic.teamEditing * 5;
			foreach (UILabel pLabel in editorLogic.playerLabels)
			{
				playerNames[i] = pLabel.text;
				i++;
			}
			data.playerNames = playerNames;
			File.WriteAllText(Application.persistentDataPath + "/teamData.dat", JsonUtility.ToJson(data));
		}
	}
	
	public void Load ()
	{
		if (optionLogic)
		{
			// With no file, the option values already on OptionLogic stay as they are.
			if(File.Exists(Application.persistentDataPath + "/playerData.dat"))
			{
				PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerData.dat"));

				optionLogic.optCamera = data.optCamera;
				optionLogic.optShadow = data.optShadow;
				optionLogic.optGameLength = data.optGameLength;
				optionLogic.optRecording = data.optRecording;
				purchasedFullVersion = data.purchasedFullVersion;
			}
		}
		if (editorLogic)
		{
			if(File.Exists(Application.persistentDataPath + "/teamData.dat"))
			{
				TeamData data = JsonUtility.FromJson<TeamData>(File.ReadAllText(Application.persistentDataPath + "/teamData.dat"));

				editorLogic.teamName = data.teamNameTest;
				teamNames = data.teamNames;
				playerNames = data.playerNames;

				// A file with no team names falls back to the built-in ten teams and fifty
				// players.
				if (data.teamNames == null || data.teamNames.Length == 0)
				{
					teamNames = new string[]{"Warriors", "Beasts", "Vikings", "Bears", "Ravens", "Giants", "Steelers", "Jaguars", "Patriots", "Juggernauts"};
					playerNames = new string[]{"Boone", "Bridge", "Grayson", "Marshall", "Hokkanen","Smith", "Jones", "Edwards", "Brady", "Rogers", "Peterson", "Simpson", "Rice", "Ferguson", "Dillon", "Lawhorn","Lewis", "Small", "Williams", "Turner", "Berg", "Spinks", "Vakey", "Green", "Taylor", "White", "Mitchell","Jones", "Harris", "Wall", "Rowley", "Dawson", "Kane", "Fallas", "Moss", "Harley", "Baker", "Hickson", "Ripers","Roberts", "Jonhson", "Hunter", "Austin", "Andre", "Hart", "Carey", "Stark", "Hicks", "Davidson", "Hall"};
				}
			}
			else
			{
				teamNames = new string[]{"Warriors", "Beasts", "Vikings", "Bears", "Ravens", "Giants", "Steelers", "Jaguars", "Patriots", "Juggernauts"};
				playerNames = new string[]{"Boone", "Bridge", "Grayson", "Marshall", "Hokkanen","Smith", "Jones", "Edwards", "Brady", "Rogers", "Peterson", "Simpson", "Rice", "Ferguson", "Dillon", "Lawhorn","Lewis", "Small", "Williams", "Turner", "Berg", "Spinks", "Vakey", "Green", "Taylor", "White", "Mitchell","Jones", "Harris", "Wall", "Rowley", "Dawson", "Kane", "Fallas", "Moss", "Harley", "Baker", "Hickson", "Ripers","Roberts", "Jonhson", "Hunter", "Austin", "Andre", "Hart", "Carey", "Stark", "Hicks", "Davidson", "Hall"};
			}
		}
		else if(File.Exists(Application.persistentDataPath + "/teamData.dat"))
		{
			TeamData data = JsonUtility.FromJson<TeamData>(File.ReadAllText(Application.persistentDataPath + "/teamData.dat"));

			teamNames = data.teamNames;
			playerNames = data.playerNames;
		}
		// Covers the no-editor case when the file is absent or holds no team names, giving the
		// same built-in defaults.
		if (!editorLogic && (!File.Exists(Application.persistentDataPath + "/teamData.dat") || teamNames == null || teamNames.Length == 0))
		{
			teamNames = new string[]{"Warriors", "Beasts", "Vikings", "Bears", "Ravens", "Giants", "Steelers", "Jaguars", "Patriots", "Juggernauts"};
			playerNames = new string[]{"Boone", "Bridge", "Grayson", "Marshall", "Hokkanen","Smith", "Jones", "Edwards", "Brady", "Rogers", "Peterson", "Simpson", "Rice", "Ferguson", "Dillon", "Lawhorn","Lewis", "Small", "Williams", "Turner", "Berg", "Spinks", "Vakey", "Green", "Taylor", "White", "Mitchell","Jones", "Harris", "Wall", "Rowley", "Dawson", "Kane", "Fallas", "Moss", "Harley", "Baker", "Hickson", "Ripers","Roberts", "Jonhson", "Hunter", "Austin", "Andre", "Hart", "Carey", "Stark", "Hicks", "Davidson", "Hall"};
		}
	}
	
	/// <summary>
	/// The mode "league" is not "tutorial", so GameLogic takes the match length from the options.
	/// </summary>
	public void StartLeagueMatch(string team1, int team1Index, string team2, int team2Index)
	{
		playerTeam = team1;
		playerTeamIndex = team1Index;
		
		cpuTeam = team2;
		cpuTeamIndex = team2Index;
		
		gameMode = "league";
		SceneManager.LoadScene ("Reduce draw calls");
	}
}

/// <summary>
/// Serialized by JsonUtility, which writes only these public fields.
/// </summary>
[Serializable]
internal class PlayerData
{
	//options
	public int optCamera;
	public int optShadow;
	public int optGameLength;
	public bool optRecording;
	public string teamNameTest;

	public bool purchasedFullVersion;
}

/// <summary>
/// JSON layout of teamData.dat; the arrays are stored whole.
/// </summary>
[Serializable]
internal class TeamData
{
	public string[] teamNames;
	public string[] playerNames;
	public string teamNameTest;
}
