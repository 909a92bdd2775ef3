/*
 * Drives the main menu by switching which entry of menuScreens is active. Each Load method
 * deactivates them all and enables one by index: 0 main, 1 league, 2 editor, 3 store, 4 options, 5
 * splash, 6 team selection and 7 league team selection. While the store message is up,
 * storeMessageDisplayed blocks most navigation until HideStoreMessage runs. League and editor need
 * purchasedFullVersion; otherwise the store message appears. Match starts write the teams and mode
 * into GameControl before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayBtn : MonoBehaviour {

	
	// array containing the menu screen objects
	public GameObject[] menuScreens;
	
	private GameControl gameControl;
	
	public GameObject storeMessage;
	private bool storeMessageDisplayed;
	public string url;
	public TeamSelection teamSelection;
	public TeamSelection teamSelectionLeague;
	public LeagueLogic leagueLogic;
	
	private MenuSound menuSound;
	public GoogleAnalyticsV4 googleAnalytics;
	
	
	public GameObject storeBtn;
	
	void Awake () 
	{
		gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();
		menuSound = GameObject.Find("UI Root").GetComponent<MenuSound>();
		
		// The main menu or splash is shown first. Returning with gameMode "league" then switches
		// to the league screen, which still needs the full version.
		LoadMainMenu();
		
		if(gameControl.gameMode == "league")
		{
			LoadLeague();
		}	
	}
	
	void Start() 
	{
		googleAnalytics.StartSession();
		googleAnalytics.LogScreen("Main Menu");		
	}
	
	void Update() 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			//if another screen than the main menu or the store message is showing,
			//close the store message and go back to the main menu
			
			if(!menuScreens[0].activeSelf || storeMessageDisplayed)
			{
				menuSound.PlaySound();
				HideStoreMessage();
				
				foreach (GameObject menuScreen in menuScreens)
				{
					menuScreen.SetActive(false);
				}
				
				menuScreens[0].SetActive(true);
			}
		}
	}
	
	public void LoadMainMenu() {
		if (menuScreens != null && menuScreens.Length > 0) 
		{
			foreach (GameObject menuScreen in menuScreens) 
			{
				menuScreen.SetActive (false);
			}
			
			
			// The splash screen shows once, until displaySplashScreen is set again, because the
			// flag is cleared here.
			if(gameControl.displaySplashScreen)
			{
				menuScreens [5].SetActive(true);
				gameControl.displaySplashScreen = false;
			}
			else
			{
				menuSound.PlaySound();
				menuScreens [0].SetActive (true);
			}
		} 
	}
	
	public void LoadTeamSelection() {
		if(!storeMessageDisplayed) 
		{
	            		
			if (menuScreens != null && menuScreens.Length > 0) 
			{
				menuSound.PlaySound();
				foreach (GameObject menuScreen in menuScreens)
				{
					menuScreen.SetActive(false);
				}
				
				menuScreens[6].SetActive(true);		
			}
		}
	}
	
	/// <summary>
	/// Unlike LoadTeamSelection, this shows the store message when it is already up instead of
	/// doing nothing.
	/// </summary>
	public void LoadLeagueTeamSelection() 
	{		
		if(!storeMessageDisplayed) 
		{	
			if (menuScreens != null && menuScreens.Length > 0) 
			{
				menuSound.PlaySound();
				foreach (GameObject menuScreen in menuScreens)
				{
					menuScreen.SetActive(false);
				}
				
				menuScreens[7].SetActive(true);		
			}
		} 
		else 
		{
			menuSound.PlaySound();
			ShowStoreMessage();
		}
		
	}
	
	/// <summary>
	/// Copies the index chosen on the league team selection screen into LeagueLogic, where 99 would
	/// mean no team.
	/// </summary>
	public void ChooseLeagueTeam() 
	{
		leagueLogic.playerTeamSelected = teamSelectionLeague.teamEditing;
	}
	
	//league is only available in the full version, otherwise the store message is shown
	public void LoadLeague() {
		// The store message appears both when the full version is missing and when the message is
		// already showing.
		if(gameControl.purchasedFullVersion && !storeMessageDisplayed) {
			menuSound.PlaySound();
			if (menuScreens != null && menuScreens.Length > 0) 
			{
				foreach (GameObject menuScreen in menuScreens) 
				{
					menuScreen.SetActive (false);
				}
				
				menuScreens [1].SetActive (true);
			}
		} else {
			menuSound.PlaySound();
			ShowStoreMessage();
		}
	}
	
	public void LoadStore() {	
		if(menuScreens != null && menuScreens.Length > 0 && !storeMessageDisplayed) {
			menuSound.PlaySound();
			foreach (GameObject menuScreen in menuScreens) 
			{
				menuScreen.SetActive (false);
			}
			
			menuScreens [3].SetActive (true);
		}
	}
	
	public void LoadEditor() {
		if(gameControl.purchasedFullVersion && !storeMessageDisplayed) {
			menuSound.PlaySound();
			if (menuScreens != null && menuScreens.Length > 0) 
			{
				foreach (GameObject menuScreen in menuScreens) 
				{
					menuScreen.SetActive (false);
				}
				
				menuScreens [2].SetActive (true);
			}
		} else {
			menuSound.PlaySound();
			ShowStoreMessage();
		}
	}

	public void LoadOptions() {
		if(menuScreens != null && menuScreens.Length > 0 && !storeMessageDisplayed) {
			menuSound.PlaySound();
			foreach (GameObject menuScreen in menuScreens) 
			{
				menuScreen.SetActive (false);
			}
			
			menuScreens [4].SetActive (true);
		}
	}
	
	public void LoadTwitter() {
		if(!storeMessageDisplayed) {
			Application.OpenURL(url);
		}
	}
	
	public void ShowEveryplay()
	{
		Everyplay.ShowWithPath("/feed/game");
	}
	
	public void StartQuickMatch() {
		menuSound.PlaySound();
		gameControl.playerTeam = teamSelection.teamLabel.text;
		gameControl.playerTeamIndex = teamSelection.teamEditing;
		// Starting random at the player's index forces at least one draw, and the loop repeats
		// until Range(0, 10) gives another team. For example, player 3 with draws 3, 3, 7 gets CPU
		// team 7.
		int random = teamSelection.teamEditing;
		while(random == teamSelection.teamEditing)
		{
			random = UnityEngine.Random.Range(0, 10); //makes sure user team not the same as CPU when entering quick match
		}
		gameControl.cpuTeam = gameControl.teamNames[random];
		gameControl.cpuTeamIndex = random;
		gameControl.gameMode = "quickmatch";
		GameObject.Find("Play Match 1").GetComponent<UILabel>().text = "LOADING...";
		SceneManager.LoadScene ("Reduce draw calls");
	}
	
	public void StartTutorial()
	{
		menuSound.PlaySound();
		// The tutorial always uses teams 0 and 1, whatever team was selected.
		gameControl.playerTeam = gameControl.teamNames[0];
		gameControl.playerTeamIndex = 0;
		gameControl.cpuTeam = gameControl.teamNames[1];
		gameControl.cpuTeamIndex = 1;
		gameControl.gameMode = "tutorial";
		GameObject.Find("Tutorial").GetComponent<UILabel>().text = "LOADING...";
		SceneManager.LoadScene ("Tutorial");
	}
	
	
	/// <summary>
	/// Only this method and HideStoreMessage change storeMessageDisplayed, which the Load methods
	/// check.
	/// </summary>
	public void ShowStoreMessage()
	{
		storeMessageDisplayed = true;
		storeMessage.SetActive(true);
	}
	
	public void HideStoreMessage()
	{
		menuSound.PlaySound();
		storeMessageDisplayed = false;
		storeMessage.SetActive(false);
	}
}
