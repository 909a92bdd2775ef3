/*
 * Runs a ten-team league for the menu. It builds each round's fixtures, scores them into
 * leagueTable, shows the table and latest results on UI labels, and keeps the state in a binary
 * save file through LeagueData. Each time the league screen is enabled, OnEnable looks up the
 * labels again and loads the save unless a restart is pending. When a league match has just
 * finished, it moves the round's fixtures to previousFixtures, scores them, advances the round and
 * builds the next fixtures. It then sorts, redraws and saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LeagueLogic : MonoBehaviour {

	
	public GameControl gameControl;
	public string[] latestResults;
	
	//stores indices of upcoming fixes in teamNames list from gameControl i.e. upcomingFixtures[0] and  upcomingFixtures[1] are pair
	public List<int> upcomingFixtures; 
	/// <summary>
	/// Fixtures of the round just scored, in the same pair layout as upcomingFixtures.
	/// FillLatestResults writes them to the result team labels in order, so labels 0 and 1 hold the
	/// player's match.
	/// </summary>
	public List<int> previousFixtures;
	private int numTeams = 10;
	/// <summary>
	/// The row number equals the team index because FillTable writes column 0 that way. Played is
	/// not counted per match; it is set to leagueRound for every row.
	/// </summary>
	public int[,] leagueTable; //team index, played (0 / 9), won, drawn, lost, points
	/// <summary>
	/// A permutation of table rows sorted in FillTable. Display row i is drawn from row
	/// leagueOrder[i], and the end-of-league check takes leagueOrder[0] as the winner.
	/// </summary>
	int[] leagueOrder;
	private int leagueRound;
	private List<string> teamNames;
	/// <summary>
	/// 99 is the no-team sentinel that OnEnable tests, Load checks in the saved data and
	/// RestartLeague sets.
	/// </summary>
	public int playerTeamSelected = 99; //user-selected team in league mode
	
	//Default / Latest blue panel
	public UILabel playerTeam;
	public UILabel opponentTeam;
	public UILabel[] latestResultsLabels;
	public UILabel[] latestResultsTeamLabels;
	
	//League table
	private UILabel[] teamNameLabels;
	private UILabel[] teamPlayedLabels;
	private UILabel[] teamWonLabels;
	private UILabel[] teamDrawLabels;
	private UILabel[] teamLostLabels;
	private UILabel[] teamPointsLabels;
	
	private GameObject[] upcomingFixtureLabels;
	private UILabel endOfLeagueMessage;
	private UILabel upcomingFixureLabel;
	private UILabel restartLeagueLabel;
	private UILabel leagueSectionHeading;

	public PlayBtn menuLogic;
	private MenuSound menuSound;
	
	//Sorts a rectangular array (leagueTable)
	RectangularComparer rectangularComparer;

	void Awake() {
		gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();
		menuSound = GameObject.Find("UI Root").GetComponent<MenuSound>();
		
		teamNames = new List<string> ( gameControl.teamNames );
	}

	/// <summary>
	/// The "restartLeague" mode makes the next OnEnable skip Load. Saving with playerTeamSelected
	/// at 99 makes any later Load return early, so the player must pick a team again.
	/// </summary>
	public void RestartLeague() {
		gameControl.gameMode = "restartLeague";
		previousFixtures.Clear();
		upcomingFixtures.Clear();
		playerTeamSelected = 99;
		leagueRound = 0;
		
		// Columns 1 to 5 (played, won, drawn, lost, points) are zeroed, while column 0 keeps each
		// row's team index.
		for (int X = 0; X < numTeams; X++) {
			//Starting at latter columns
			for (int Y = 1; Y < 6; Y++) {
				leagueTable[X, Y] = 0;
			}
		}
		foreach (UILabel label in latestResultsLabels)
		{
			label.text = string.Empty;
		}
		foreach (UILabel label in latestResultsTeamLabels)
		{
			label.text = string.Empty;
		}
		UpdateLeagueTableLabels();
		endOfLeagueMessage.enabled = false;
		upcomingFixureLabel.enabled = true;
		restartLeagueLabel.enabled = false;
		
		//Note: with the "restartLeague" gameMode the saved data is not loaded the next time OnEnable fires,
		//so no team is selected and the player is sent to the team selection
		Save();
		menuLogic.LoadLeagueTeamSelection();
	}
	/// <summary>
	/// Order matters here: InitialSetup allocates fresh zeroed arrays, Load may then replace them
	/// with saved ones, and only after that are fixtures and results derived.
	/// </summary>
	public void OnEnable() {
		InitialSetup();
		
		if (gameControl.gameMode != "restartLeague") 
		{
			Load();
		}
		
		if (playerTeamSelected != 99)
		{
			// Regenerates the fixtures of the current leagueRound, replacing any loaded list.
			FillUpcomingFixture();
			
			//a league match has just been played: the fixtures of this round become the previous fixtures
			if (gameControl.gameMode == "league")
			{
				previousFixtures.Clear();
				foreach (int fixture in upcomingFixtures)
				{
					previousFixtures.Add(fixture);
				}
				
				FillLatestResults(true);
				
				// Advancing the round before the second FillUpcomingFixture yields the next
				// pairings. Clearing gameMode afterwards keeps a later enable from scoring the
				// same round again.
				leagueRound ++;
				
				FillUpcomingFixture();

				gameControl.gameMode = string.Empty;
			}
			
			if(previousFixtures.Count > 0) {
				// Redraws the stored scores without generating new ones.
				FillLatestResults(false);
			}
			
			// Entries 0 and 1 are always the player's team and its opponent, because
			// GenerateMatches adds that pair first.
			playerTeam.text = teamNames[upcomingFixtures[0]];
			opponentTeam.text = teamNames[upcomingFixtures[1]];

			FillTable();
			UpdateLeagueTableLabels();
			
			// For (web) stability, only call save once we are certain it is neccesary to 
			//i.e. a league match has been played or the player has restarted the league
			Save();
		}
		else
		{
			//Redirect here if no team selected by the end of this method
			//I.e. new game
			menuLogic.LoadLeagueTeamSelection();
		}
		
		//Set team names
		if (playerTeam && playerTeamSelected != 99)
		{
			teamNames.Clear();
			teamNames = new List<string> ( gameControl.teamNames );
			playerTeam.text = teamNames[upcomingFixtures[0]];
			opponentTeam.text = teamNames[upcomingFixtures[1]];
			
			if(previousFixtures.Count > 0) {
				FillLatestResults(false);
			}
			
			UpdateLeagueTableLabels();
		}
		
		// Nine rounds is the full schedule, since each of the nine CPU teams is met once. Round 9
		// therefore ends the league, and the upcoming fixture labels are blanked.
		if (playerTeamSelected != 99 && leagueRound == 9)
		{
			endOfLeagueMessage.enabled = true;

			foreach(GameObject label in upcomingFixtureLabels) 
			{
				label.GetComponent<UILabel>().text = string.Empty;
			}
			
			// leagueOrder holds row indices and rows equal team indices, so the first sorted row
			// can be compared directly with the chosen team.
			if (leagueOrder[0] == playerTeamSelected)
			{
				leagueSectionHeading.text = "CONGRATULATIONS";
				endOfLeagueMessage.text = "You have won the league!";
			}
			else
			{
				leagueSectionHeading.text = "TRY AGAIN";
				endOfLeagueMessage.text = "You failed to win the league!";
			}
			
			upcomingFixureLabel.enabled = false;
			restartLeagueLabel.enabled = true;
		}
	}
	
	/// <summary>
	/// Runs on every enable, so leagueTable starts zeroed and leagueOrder starts as 0 to 9 unless
	/// Load replaces them. Labels are found by scene object names with 1-based suffixes, e.g. Team1
	/// to Team10 and Result1 to Result5.
	/// </summary>
	private void InitialSetup() {
		//init arrays
		leagueTable = new int[numTeams,6];
		leagueOrder = new int [] {0,1,2,3,4,5,6,7,8,9};
		latestResults = new string[5];
			
		playerTeam = GameObject.Find ("PlayerTeam").GetComponent<UILabel>();
		opponentTeam = GameObject.Find ("OpponentTeam").GetComponent<UILabel>();
		
								
		//init latest results table
		latestResultsTeamLabels = new UILabel[numTeams];
		for (int i = 0; i < numTeams; i++) 
		{
			latestResultsTeamLabels[i] = GameObject.Find ("Team" + (i+1)).GetComponent<UILabel>();
		}
			
		//init league table
		teamNameLabels = new UILabel[numTeams];
		teamPlayedLabels = new UILabel[numTeams];
		teamWonLabels = new UILabel[numTeams];
		teamDrawLabels = new UILabel[numTeams];
		teamLostLabels = new UILabel[numTeams];
		teamPointsLabels = new UILabel[numTeams];
		for (int i = 0; i < numTeams; i++) 
		{
			teamNameLabels[i] = GameObject.Find ("TeamName" + (i+1)).GetComponent<UILabel>();
			teamPlayedLabels[i] = GameObject.Find ("PlayedTeam" + (i+1)).GetComponent<UILabel>();
			teamWonLabels[i] = GameObject.Find ("TeamWon" + (i+1)).GetComponent<UILabel>();
			teamDrawLabels[i] = GameObject.Find ("TeamDraw" + (i+1)).GetComponent<UILabel>();
			teamLostLabels[i] = GameObject.Find ("TeamLost" + (i+1)).GetComponent<UILabel>();
			teamPointsLabels[i] = GameObject.Find ("TeamPoints" + (i+1)).GetComponent<UILabel>();		
		}
		
		//init latest results scores
		latestResultsLabels = new UILabel[5];
		for (int i = 0; i < 5; i++) 
		{
			latestResultsLabels[i] = GameObject.Find ("Result" + (i+1)).GetComponent<UILabel>();
		}
		
		upcomingFixtureLabels = new GameObject[3];
		upcomingFixtureLabels[0] = GameObject.Find ("PlayerTeam");
		upcomingFixtureLabels[1] = GameObject.Find ("OpponentTeam");
		upcomingFixtureLabels[2] = GameObject.Find ("VS");
		
		upcomingFixureLabel = GameObject.Find ("Play Match").GetComponent<UILabel>();
		restartLeagueLabel = GameObject.Find ("Restart League").GetComponent<UILabel>();
		endOfLeagueMessage = GameObject.Find ("LeagueMessage").GetComponent<UILabel>();
		leagueSectionHeading = GameObject.Find ("League Section Heading").GetComponent<UILabel>();
		
		restartLeagueLabel.enabled = false;
		endOfLeagueMessage.enabled = false;
	}
	
	/// <summary>
	/// Passes the shown team names together with the first fixture pair's indices, so the labels
	/// and upcomingFixtures must be in step, as OnEnable leaves them.
	/// </summary>
	public void StartNextGame () {
		menuSound.PlaySound();
		
		GameObject.Find ("Play Match").GetComponent<UILabel>().text = "LOADING...";
		gameControl.StartLeagueMatch(playerTeam.text, upcomingFixtures[0], opponentTeam.text, upcomingFixtures[1]);
	}
	public void FillTable() {
		//Set the team index column of the league 
		leagueTable[0,0] = 0;
		leagueTable[1,0] = 1;
		leagueTable[2,0] = 2;
		leagueTable[3,0] = 3;
		leagueTable[4,0] = 4;
		leagueTable[5,0] = 5;
		leagueTable[6,0] = 6;
		leagueTable[7,0] = 7;
		leagueTable[8,0] = 8;
		leagueTable[9,0] = 9;
			
		// Every team plays once per round, so played equals leagueRound for all rows.
		for(int i = 0; i < numTeams; i++) {
			leagueTable[i,1] = leagueRound;
		}
		
		rectangularComparer = new RectangularComparer (leagueTable);

		// Only leagueOrder is reordered; leagueTable rows stay in team-index order.
		System.Array.Sort(leagueOrder, rectangularComparer);
	}
	
	public void UpdateLeagueTableLabels() 
	{			
		for(int i = 0 ; i < teamNameLabels.Length; i ++)
		{		
			// The name is looked up through column 0, which FillTable sets to the row index.
			teamNameLabels[i].text = teamNames[leagueTable[leagueOrder[i],0]];
			teamPlayedLabels[i].text = leagueTable[leagueOrder[i],1].ToString();
			teamWonLabels[i].text = leagueTable[leagueOrder[i],2].ToString();
			teamDrawLabels[i].text = leagueTable[leagueOrder[i],3].ToString();
			teamLostLabels[i].text = leagueTable[leagueOrder[i],4].ToString();
			teamPointsLabels[i].text = leagueTable[leagueOrder[i],5].ToString();
		}
	}
	
	/// <summary>
	/// With generateScores false, this only redraws names and stored scores. With true, it also
	/// writes this round's scores and applies them to leagueTable: 3 points for a win, 1 each for a
	/// draw.
	/// </summary>
	public void FillLatestResults (bool generateScores)
	{	
		int count = 0;
		foreach(int i in previousFixtures)
		{
			latestResultsTeamLabels[count].text = teamNames[i];
			count ++;
		}
		
		//RECENT RESULTS started with no actual string array filled with scores, those are filled after each game...
		
		//For the game the user played, fill latest results with actual player score & CPU score		
		
		if (generateScores) 
		{
			// Result slot 0 is the player's match, matching previousFixtures entries 0 and 1.
			latestResults[0] = gameControl.playerScore.ToString() + " - " + gameControl.cpuScore.ToString();
			
			//Update league table
			//Player vs CPU
			if(gameControl.playerScore > gameControl.cpuScore) {
				//Player victory
				leagueTable[previousFixtures[0],2]++;
				leagueTable[previousFixtures[1],4]++;
				leagueTable[previousFixtures[0],5] += 3;
			} else if (gameControl.playerScore < gameControl.cpuScore) {
				leagueTable[previousFixtures[0],4]++;
				leagueTable[previousFixtures[1],2]++;
				leagueTable[previousFixtures[1],5] += 3;
			} else {
				leagueTable[previousFixtures[0],3]++;
				leagueTable[previousFixtures[1],3]++;
				
				leagueTable[previousFixtures[0],5] ++;
				leagueTable[previousFixtures[1],5] ++;
			}
			
			//Other Teams vs Other Teams (random scorelines)
			int current = 2;
			for (int i = 1; i < 5; i ++) {
				// Range with int arguments excludes the maximum, so each side scores 0 to 4. For
				// example, 3 and 1 give the team at previousFixtures[current] a win and 3 points,
				// and the next entry a loss.
				int random1 = UnityEngine.Random.Range(0,5);
				int random2 = UnityEngine.Random.Range(0,5);
				latestResults[i] = random1.ToString() + " - " + random2.ToString();
				if(random1 > random2) {
					leagueTable[previousFixtures[current],2]++;
					leagueTable[previousFixtures[current],5] += 3;
					current++;
					leagueTable[previousFixtures[current],4]++;
					current++;
				} else if (random1 < random2) {
					leagueTable[previousFixtures[current],4]++;
					current++;
					leagueTable[previousFixtures[current],2]++;
					leagueTable[previousFixtures[current],5] += 3;
					current++;
				} else {
					leagueTable[previousFixtures[current],3]++;
					leagueTable[previousFixtures[current],5]++;
					current++;
					leagueTable[previousFixtures[current],3]++;
					leagueTable[previousFixtures[current],5]++;
					current++;
				}
			}
		}
		
		int j = 0;
		foreach (UILabel label in latestResultsLabels)
		{
			latestResultsLabels[j].text = latestResults[j];
			j++;
		}
	}
	
	/// <summary>
	/// GenerateMatches only appends, so the list is emptied first. Otherwise the second call in
	/// OnEnable would double it.
	/// </summary>
	public void FillUpcomingFixture()
	{
		if(upcomingFixtures.Count > 0) {
			upcomingFixtures.Clear();
		}
		
		GenerateMatches (teamNames);
	}

	public void GenerateMatches(List<string> ListTeam)
	{		
		int rounds = numTeams-1;
		int half = numTeams/2;
		
		var teams = new List<string>();
		teams.AddRange(ListTeam);
		// Removing the player's team leaves the nine CPU teams, whose positions in this reduced
		// list drive the rotation.
		teams.RemoveAt(playerTeamSelected);
		
		int teamsSize = teams.Count;
		
		// The player meets the CPU team at position leagueRound mod 9, so rounds 0 to 8 meet each
		// CPU team once.
		int cpuStart = leagueRound % teamsSize;
		
		//first pair: player team versus the CPU team for this round
		upcomingFixtures.Add(teamNames.IndexOf(ListTeam[playerTeamSelected]));
		upcomingFixtures.Add(teamNames.IndexOf(teams[cpuStart]));
		
		//remaining pairs: CPU teams mirrored around the CPU team playing the player
		for (int g = 1; g < half; g++)
		{
			// For round 0, the CPU pairs are positions 1-8, 2-7, 3-6 and 4-5 after opponent 0.
			// Each pair sums to 2*leagueRound mod 9, and no two rounds share that sum, so every
			// CPU pair meets exactly once over nine rounds.
			int home = (leagueRound + g) % teamsSize;
			int away = (leagueRound + teamsSize - g) % teamsSize;
			
			upcomingFixtures.Add(teamNames.IndexOf(teams[home]));
			upcomingFixtures.Add(teamNames.IndexOf(teams[away]));
		}
	}
	
	/// <summary>
	/// Overwrites the in-memory state only when the file exists, carries the format marker and
	/// stores a chosen team; otherwise the values from InitialSetup stay. A file cut short after
	/// the marker makes BinaryReader throw EndOfStreamException.
	/// </summary>
	public void Load() {
		//file name for the save file; stores data in device
		if(File.Exists(Application.persistentDataPath + "/leagueData.dat")) {
			LeagueData data;
			using (BinaryReader reader = new BinaryReader(File.Open(Application.persistentDataPath + "/leagueData.dat", FileMode.Open))) {
				data = LeagueData.ReadFrom(reader);
			}
			
			if (data == null || data.playerTeamSelected == 99) {
				return;
			}
			
			leagueRound = data.leagueRound;
			latestResults = data.latestResults;
			
			upcomingFixtures = data.upcomingFixtures;
			previousFixtures = data.previousFixtures;
			
			leagueTable = data.leagueArray;
			playerTeamSelected = data.playerTeamSelected;
		}
	}
	
	public void Save() {
		LeagueData data = new LeagueData();
		
		data.leagueRound = leagueRound;
		data.latestResults = latestResults;
		
		data.upcomingFixtures = upcomingFixtures;
		data.previousFixtures = previousFixtures;
		
		data.leagueArray = leagueTable;
		data.playerTeamSelected = playerTeamSelected;
		
		// File.Create replaces any earlier file, and the lists and arrays are written as they are
		// at the call.
		using (BinaryWriter writer = new BinaryWriter(File.Create(Application.persistentDataPath + "/leagueData.dat"))) {
			data.WriteTo(writer);
		}
	}
}

//LeagueData not a component of any game object; hence we're in control of serialization
[System.Serializable]
class LeagueData {
	//marks files written in this format
	private const int FormatMarker = 0x4C474431;
	
	public int leagueRound = 0;
	public string[] latestResults;
	public List<int> upcomingFixtures;
	public List<int> previousFixtures;
	public int[,] leagueArray;
	public int playerTeamSelected;
	
	/// <summary>
	/// The field order must match ReadFrom exactly, since the file holds no field names. The marker
	/// goes first so ReadFrom can reject other files.
	/// </summary>
	public void WriteTo(BinaryWriter writer) {
		writer.Write(FormatMarker);
		writer.Write(leagueRound);
		WriteStrings(writer, latestResults);
		WriteInts(writer, upcomingFixtures);
		WriteInts(writer, previousFixtures);
		WriteTable(writer, leagueArray);
		writer.Write(playerTeamSelected);
	}
	
	//returns null when the file was not written in this format
	public static LeagueData ReadFrom(BinaryReader reader) {
		// Streams under four bytes, or with another leading int, are rejected before any field is
		// read.
		if (reader.BaseStream.Length < 4 || reader.ReadInt32() != FormatMarker) {
			return null;
		}
		
		LeagueData data = new LeagueData();
		data.leagueRound = reader.ReadInt32();
		data.latestResults = ReadStrings(reader);
		data.upcomingFixtures = ReadInts(reader);
		data.previousFixtures = ReadInts(reader);
		data.leagueArray = ReadTable(reader);
		data.playerTeamSelected = reader.ReadInt32();
		return data;
	}
	
	/// <summary>
	/// A count of -1 stands for a null array. Each element carries a bool flag, so null entries
	/// such as unfilled latestResults slots come back as null.
	/// </summary>
	private static void WriteStrings(BinaryWriter writer, string[] values) {
		if (values == null) {
			writer.Write(-1);
			return;
		}
		writer.Write(values.Length);
		foreach (string value in values) {
			writer.Write(value != null);
			if (value != null) {
				writer.Write(value);
			}
		}
	}
	
	private static string[] ReadStrings(BinaryReader reader) {
		int length = reader.ReadInt32();
		if (length < 0) {
			return null;
		}
		string[] values = new string[length];
		for (int i = 0; i < length; i++) {
			if (reader.ReadBoolean()) {
				values[i] = reader.ReadString();
			}
		}
		return values;
	}
	
	/// <summary>
	/// Uses the same -1 convention for a null list, followed by the count and the values.
	/// </summary>
	private static void WriteInts(BinaryWriter writer, List<int> values) {
		if (values == null) {
			writer.Write(-1);
			return;
		}
		writer.Write(values.Count);
		foreach (int value in values) {
			writer.Write(value);
		}
	}
	
	private static List<int> ReadInts(BinaryReader reader) {
		int count = reader.ReadInt32();
		if (count < 0) {
			return null;
		}
		List<int> values = new List<int>(count);
		for (int i = 0; i < count; i++) {
			values.Add(reader.ReadInt32());
		}
		return values;
	}
	
	/// <summary>
	/// Writes rows and columns, then the values row by row. A null table writes only -1, so
	/// ReadTable reads no column count in that case.
	/// </summary>
	private static void WriteTable(BinaryWriter writer, int[,] table) {
		if (table == null) {
			writer.Write(-1);
			return;
		}
		int rows = table.GetLength(0);
		int columns = table.GetLength(1);
		writer.Write(rows);
		writer.Write(columns);
		for (int x = 0; x < rows; x++) {
			for (int y = 0; y < columns; y++) {
				writer.Write(table[x, y]);
			}
		}
	}
	
	private static int[,] ReadTable(BinaryReader reader) {
		int rows = reader.ReadInt32();
		if (rows < 0) {
			return null;
		}
		int columns = reader.ReadInt32();
		int[,] table = new int[rows, columns];
		for (int x = 0; x < rows; x++) {
			for (int y = 0; y < columns; y++) {
				table[x, y] = reader.ReadInt32();
			}
		}
		return table;
	}
}
