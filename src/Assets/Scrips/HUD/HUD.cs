using UnityEngine;

//heads up display script
public class HUD : MonoBehaviour {

	//pause box
	public Transform pauseMenu;
	//script that controls match logic
	public GameLogic gameLogic;
	//lebel to tell user button state, unused
	public UILabel myLabel;
	
	public GameControl gameControl;
	private EveryplayManager everyplayManager;
	
	private TouchInputHolder touchInput;
	
	public UITexture[] topHud;
	
	
	// Use this for initialization
	void Start () {
		gameLogic = Camera.main.GetComponent<GameLogic>();
		touchInput = gameLogic.GetComponent<TouchInputHolder>();
		
		gameControl = GameObject.FindWithTag("GameControl").GetComponent<GameControl>();
		AudioListener.pause = false;

		everyplayManager = Camera.main.GetComponent<EveryplayManager>();
	}
	public void iOSResize()
	{
		foreach(UITexture texture in this.topHud)
		{
			// Moves each anchor 42 pixels down from the top edge; the offset accumulates, so two
			// calls shift it by 84.
			texture.topAnchor.Set(1.0f, texture.topAnchor.absolute - 42);
			texture.bottomAnchor.Set(1.0f, texture.bottomAnchor.absolute - 42); 
		}
		Debug.Log (Screen.height);
	}
	/// <summary>
	/// Toggles on the pause menu's active state; each branch reverses the other.
	/// </summary>
	public void OnClick()
	{
		if(pauseMenu.gameObject.activeSelf)
		{
			AudioListener.pause =false;
			gameControl.Save();
			//some of pause menus components are active, deactive them
			pauseMenu.gameObject.SetActive(false);
			//tell the game logic script were no paused any more
			gameLogic.gamePaused = false;
			//change pitch velocity back to normal since we were in a time freeze (slow movement) before
			Time.timeScale = 1;
			//since zooms are unique per camera type, restart the zooms
			gameLogic.ChangeCameraPosition();
			
			//Everyplay
			everyplayManager.ResumeRecording();
			
			// On resume the layout is drawn before it gets input; pausing cuts input first, then
			// hides it.
			touchInput.RenderLayout(true);
			touchInput.PassInputToLayout(true);
		}
		else
		{
			AudioListener.pause =true;

				//Everyplay
				everyplayManager.PauseRecording();
			//pause game and game scripts associated
			//exact opposite of above
			pauseMenu.gameObject.SetActive(true);
			gameLogic.gamePaused = true;
			// With timeScale 0, physics and deltaTime-based motion freeze while the menu is open.
			Time.timeScale = 0;
			
			touchInput.PassInputToLayout(false);
			touchInput.RenderLayout(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
				OnClick();
		}
	}
}
