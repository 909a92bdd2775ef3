/*
 * Runs a single match. It counts the clock down while neither team is preparing a kick-off and
 * shows the name of the player being controlled. It also applies the camera and shadow options
 * and, if enabled, throws weapons from the crowd toward the ball. Awake finds scene objects by tag
 * or name along with the persistent GameControl, and Start reads match length, team names and
 * options from them. When the clock runs out, or another caller invokes EndOfMatch, the score
 * board is filled and the scores go to GameControl. Update then pans the camera to a fixed view,
 * shows one ad unless the full version was bought, and reveals the continue button.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start with the option length, or 50 for the tutorial.
    /// </summary>
    private float gameMinutes = 3;
    private float gameSeconds;
    /// <summary>
    /// Counts hundredths of a second down from 100 to 0 before the next second is taken off.
    /// </summary>
    private float gameMiliseconds;

    public UILabel timerLabel;
    public UILabel player1Name;
    public UILabel score;

    private SoccerTeam controlledTeam;
    private string controlledPlayerName;
    public string cameraName;
    public int cameraPos = 1;
    public float distFromPlayer;
    public float heightOfSphereCast = 1;
    public float sphereRadius = 3;

    public int teamAScore;
    public int teamBScore;

    public bool gamePaused;
    public bool pauseMatchTimer;

    public UILabel scoreBoardTextOne;
    public UILabel scoreBoardTextTwo;

    private UILabel scoreBoardWinnerOne;
    private UILabel scoreBoardWinnerTwo;

    private OptionLogic optionLogic;

    public GameObject continueBtn;
    public GameObject[] hudItems;
    public bool rotateCamera;
    public bool facePitch;

    public GameControl gameControl;

    public ChangeCamera changeCameraLogic;

    public SoccerTeam teamA;
    public SoccerTeam teamB;

    /// <summary>
    /// False while either team prepares for kick-off, which stops the clock in Update.
    /// </summary>
    public bool isGameInPlay
    {
        get
        {
            if (teamA.prepareForKickOff || teamB.prepareForKickOff)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
    
    /// <summary>
    /// The only loop condition of WeaponLogic; no shown code clears it, so spawning goes on while
    /// this object lives.
    /// </summary>
    private bool coroutineLoop = true;


    private int newWeaponTimer = 0;
    public GameObject[] weapons;
    public bool weaponsFromCrowd;

    private GameObject[] blobShadows;
    public GameObject lightNoShadows;
    public GameObject lightWithShadows;

    public float dirY;
    public float ballSpeed;

    public float kickPause;
    public float animPause;

    private float dist;

    public string teamAShort;
    public string teamBShort;

    // change camera
    public FollowTransform followTransform;

    /// <summary>
    /// Makes sure the end-of-match ad is requested at most once.
    /// </summary>
    private bool advertShown;

    public GameObject shareReplayObject;

    public bool gameplayRecording;

    public GoogleAnalyticsV4 googleAnalytics;

    void Awake()
    {
        // Keeps this object through later scene loads, as GameControl is kept.
        DontDestroyOnLoad(this);
        // The team tagged BlueTeam is the one whose controlled player's name is shown in Update.
        controlledTeam = GameObject.FindWithTag("BlueTeam").GetComponent<SoccerTeam>();

        // These override any values set in the inspector.
        distFromPlayer = 0;
        heightOfSphereCast = 1;
        sphereRadius = 4;

        optionLogic = GameObject.FindWithTag("OptionLogic").GetComponent<OptionLogic>();
        scoreBoardTextOne = GameObject.Find("ScoreBoardLabelOne").GetComponent<UILabel>();
        scoreBoardTextTwo = GameObject.Find("ScoreBoardLabelTwo").GetComponent<UILabel>();
        scoreBoardWinnerOne = GameObject.Find("scoreBoardWinnerOne").GetComponent<UILabel>();
        scoreBoardWinnerTwo = GameObject.Find("scoreBoardWinnerTwo").GetComponent<UILabel>();

        gameControl = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GameControl>();

        googleAnalytics.LogScreen("Reduce draw calls");

        // Ads are set up only on supported platforms when the full version has not been bought.
        if (Advertisement.isSupported == true && gameControl.purchasedFullVersion == false)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
            googleAnalytics.LogEvent("Unity Ad", "Init", string.Empty, 0);

        }
    }

    void Start()
    {
        gameplayRecording = optionLogic.optRecording;
        // The share-replay button is hidden unless recording is enabled in the options and
        // supported.
        if (gameplayRecording == false || Everyplay.IsSupported() == false)
        {
            shareReplayObject.SetActive(false);
        }

        googleAnalytics.LogEvent("Game", "Start", string.Empty, 0);
        googleAnalytics.LogEvent("Device", SystemInfo.deviceModel, string.Empty, 0);

        gamePaused = false;

        // Collected before ChangeShadow, which switches these objects on or off.
        blobShadows = GameObject.FindGameObjectsWithTag("ShadowLow");
        ChangeCameraPosition();
        ChangeShadow();

        if (weaponsFromCrowd)
        {
            StartCoroutine(WeaponLogic(5f));
        }

        if (gameControl.gameMode != "tutorial")
        {
            gameMinutes = optionLogic.optGameLength;
        }
        else
        {
            gameMinutes = 50;
        }

        // With 3 minutes and 0 seconds this shows "3:00".
        timerLabel.text = gameMinutes + ":" + gameSeconds.ToString("00");

        // Team health is set from the match length in minutes.
        teamA.SetHealth(gameMinutes);
        teamB.SetHealth(gameMinutes);

        // Takes the first three letters in upper case, so "Warriors" becomes "WAR"; names need at
        // least three characters.
        teamAShort = gameControl.playerTeam.Substring(0, 3).ToUpper();
        teamBShort = gameControl.cpuTeam.Substring(0, 3).ToUpper();

        teamA.teamName = gameControl.playerTeam;
        teamB.teamName = gameControl.cpuTeam;

        score.text = teamAShort + " " + teamAScore + " - " + teamBScore + " " + teamBShort;
    }

    void Update()
    {
        // The clock runs only when the game is not paused, the timer is not held and no kick-off
        // is being prepared.
        if (gamePaused == false && pauseMatchTimer == false && isGameInPlay == true)
        {
            CalculateTimer();
        }

        if (controlledTeam.controllingPlayer != null)
        {
            // controllingPlayer is used as the index into playerVariables.
            controlledPlayerName = controlledTeam.playerVariables[(int)controlledTeam.controllingPlayer].playerName;

            if (player1Name.text != controlledPlayerName)
            {
                // The label is written only when the name changes.
                player1Name.text = controlledPlayerName;
            }
        }
        else if (player1Name.text != string.Empty)
        {
            player1Name.text = string.Empty;
        }

        // End-of-match sequence started by EndOfMatch: touch layout switched, both teams disabled
        // and camera following stopped.
        if (rotateCamera)
        {
            TouchInputManager.RenderLayout(LayoutID.BloodSport);
            teamA.DisableTeam();
            teamB.DisableTeam();

            if (followTransform.enabled)
            {
                followTransform.enabled = false;
            }

            // Moves 1.25% of the remaining distance each frame, so the camera eases in and never
            // quite arrives; hence the 0.11 threshold below.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new Vector3(-12.1f, 24f, 75.5f), 0.0125f);
            Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, Quaternion.Euler(0, 314, 0), 0.015f);

            dist = Vector3.Distance(Camera.main.transform.position, new Vector3(-12.1f, 24f, 75.5f));

            if (dist < 0.11)
            {
                // An ad is requested once for free users, and buyers skip it. If ShowUnityAd finds
                // no ad ready, advertShown is still set, so no retry is made.
                if(gameControl.purchasedFullVersion == false && advertShown == false)
                {
                    ShowUnityAd();
                    googleAnalytics.LogEvent("Unity Ad", "Show", string.Empty, 0);
                    advertShown = true;
                }
                else if (gameControl.purchasedFullVersion == true)
                {
                    advertShown = true;
                }

                // Waits until any ad has closed before ending the pan and showing the continue
                // button.
                if (advertShown == true && Advertisement.isShowing == false)
                {
                    rotateCamera = false;
                    facePitch = true;
                    continueBtn.SetActive(true);
                }
            }
        }

        if (facePitch)
        {
            // Keeps easing the camera toward the pitch view after the pan.
            Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, Quaternion.Euler(8, 145, 0), 0.01f);
        }
    }

    void CalculateTimer()
    {
        // Trace from 3:00 with the counter at 0: seconds are 0, so minutes drop to 2, seconds
        // become 59 and the counter refills to 100; the label then shows "2:59".
        if (gameMiliseconds <= 0)
        {
            if (gameSeconds <= 0)
            {
                gameMinutes--;
                gameSeconds = 59;
            }
            else if (gameSeconds >= 0)
            {
                gameSeconds--;
            }
            gameMiliseconds = 100;
        }

        // Time.deltaTime * 100 takes 100 off per real second, so each displayed second lasts about
        // one second.
        gameMiliseconds -= Time.deltaTime * 100;
        timerLabel.text = gameMinutes + ":" + gameSeconds.ToString("00");

        // The match ends once minutes, seconds and the counter all reach zero or below. EndOfMatch
        // sets gamePaused, which stops further calls.
        if (gameMinutes <= 0 && gameSeconds <= 0 && gameMiliseconds <= 0)
        {
            // An empty name leaves the winner to the score comparison in EndOfMatch.
            EndOfMatch(string.Empty);
        }

    }

    /// <summary>
    /// Places this object and sets the follow limits for camera options 1 to 6. Other values leave
    /// both unchanged, but the label is still set to the current cameraName.
    /// </summary>
    public void ChangeCameraPosition()
    {
        switch (optionLogic.optCamera)
        {
            case 6:
                transform.localPosition = new Vector3(16.5f, 7.5f, 0);
                transform.localRotation = Quaternion.Euler(27f, 270f, 0);
                cameraName = "Default";
                followTransform.SetCameraLimits(-1.5f, 0, 3, 34, 6, 67);
                break;
            case 5:
                transform.localPosition = new Vector3(0, 6f, -17.5f);
                transform.localRotation = Quaternion.Euler(15f, 0.7f, 0);
                cameraName = "Vertical";
                followTransform.SetCameraLimits(-0.5f, -0.6f, 1.5f, 36, 3, 60);
                break;
            case 4:
                transform.localPosition = new Vector3(22.5f, 9.5f, 11.5f);
                transform.localRotation = Quaternion.Euler(17f, 245f, 0);
                cameraName = "Slanted";
                followTransform.SetCameraLimits(-10.5f, -1.8f, 3.5f, 34, 2, 65);
                break;
            case 3:
                transform.localPosition = new Vector3(25f, 14f, 0);
                transform.localRotation = Quaternion.Euler(36.5f, 270f, 0);
                cameraName = "Zoomed Out";
                followTransform.SetCameraLimits(8.5f, -1f, 7f, 26.5f, 2, 56.5f);
                break;
            case 2:
                transform.localPosition = new Vector3(12.5f, 3f, 0);
                transform.localRotation = Quaternion.Euler(12f, 270f, 0);
                cameraName = "Tele Zoom";
                followTransform.SetCameraLimits(1.9f, -1f, -2.25f, 34.3f, 1.8f, 67);
                break;
            case 1:
                transform.localPosition = new Vector3(18.5f, 5.5f, 0);
                transform.localRotation = Quaternion.Euler(13.5f, 270f, 0);
                cameraName = "Tele";
                followTransform.SetCameraLimits(1.9f, -1f, -2.25f, 34.3f, 1.8f, 67);
                break;
            default:
                break;
        }

        changeCameraLogic.label.text = cameraName;
    }

    /// <summary>
    /// 2 uses the shadow-casting light with no blob shadows, 1 uses blob shadows with the plain
    /// light, and 0 uses neither. Other values change nothing.
    /// </summary>
    public void ChangeShadow()
    {
        switch (optionLogic.optShadow)
        {
            case 2: // Full
                foreach (GameObject obj in blobShadows)
                {
                    obj.SetActive(false);
                }

                lightNoShadows.SetActive(false);
                lightWithShadows.SetActive(true);
                break;
            case 1: // low
                foreach (GameObject obj in blobShadows)
                {
                    obj.SetActive(true);
                }

                lightNoShadows.SetActive(true);
                lightWithShadows.SetActive(false);
                break;
            case 0: // none
                foreach (GameObject obj in blobShadows)
                {
                    obj.SetActive(false);
                }

                lightNoShadows.SetActive(true);
                lightWithShadows.SetActive(false);
                break;
            default:
                break;
        }
    }

    void OnApplicationQuit()
    {
        // Logs whole seconds of play time since start, taken from Time.fixedTime.
        googleAnalytics.LogEvent("Game", "Exit", ((int)Time.fixedTime).ToString(), 0);
    }

    public void ShowUnityAd()
    {
        // Nothing is shown when no ad is ready.
        if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            // The result is only logged in debug builds; play goes on whatever the outcome.
            options.resultCallback = result =>
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log(result.ToString());
                }
            };
            Advertisement.Show(null, options);
        }
    }

    public void EndOfMatch(string winningTeam, bool headVictory = false)
    {
        if (Everyplay.IsRecordingSupported()) // replays
        {
            Everyplay.StopRecording();
        }

        // A headless victory forces a 3-0 result toward whichever side matches
        // GameControl.playerTeam.
        if (headVictory == true)
        {
            Debug.Log("match has finished because too many heads are removed");
            scoreBoardWinnerOne.text = winningTeam + " wins - headless victory";
            scoreBoardWinnerTwo.text = winningTeam + " wins - headless victory";

            if (gameControl.playerTeam == winningTeam)
            {
                teamAScore = 3;
                teamBScore = 0;
            }
            else
            {
                teamAScore = 0;
                teamBScore = 3;
            }
        }
        else
        {
            // The score comparison that follows always rewrites both labels, so the final text
            // follows the scores.
            if (!string.IsNullOrEmpty(winningTeam))
            {
                scoreBoardWinnerOne.text = winningTeam + " wins the game";
                scoreBoardWinnerTwo.text = winningTeam + " wins the game";
            }
            if (teamAScore > teamBScore)
            {
                scoreBoardWinnerOne.text = teamA.teamName + " wins the game";
                scoreBoardWinnerTwo.text = teamA.teamName + " wins the game";
            }
            else if (teamAScore < teamBScore)
            {
                scoreBoardWinnerOne.text = teamB.teamName + " wins the game";
                scoreBoardWinnerTwo.text = teamB.teamName + " wins the game";
            }
            else
            {
                scoreBoardWinnerOne.text = "Draw";
                scoreBoardWinnerTwo.text = "Draw";
            }
        }

        // Handed to GameControl so later scenes can read the result.
        gameControl.playerScore = teamAScore;
        gameControl.cpuScore = teamBScore;

        // Pausing stops the clock, and rotateCamera starts the end sequence in Update.
        gamePaused = true;
        rotateCamera = true;

        foreach (GameObject item in hudItems)
        {
            item.SetActive(false);
        }
    }

    IEnumerator WeaponLogic(float waitTime)
    {
        while (coroutineLoop)
        {
            // Spawns only while fewer than 10 objects tagged Weapon exist.
            int amountOfWeapons = GameObject.FindGameObjectsWithTag("Weapon").Length;

            if (amountOfWeapons < 10)
            {
                int weaponIndex = UnityEngine.Random.Range(0, weapons.Length);
                GameObject newWeapon = Instantiate(weapons[weaponIndex]);

                // The int overloads of Random.Range exclude the maximum, so height is 4 to 15 and
                // depth is -15 to 99 at x -39.
                newWeapon.transform.position = new Vector3(-39, UnityEngine.Random.Range(4, 16), UnityEngine.Random.Range(-15, 100));

                // The collider starts disabled.
                newWeapon.GetComponent<Collider>().enabled = false;

                Vector3 relativePos = GameObject.FindGameObjectWithTag("SoccerBall").transform.position - newWeapon.transform.position;
                // Force grows with distance: the offset to the ball times 80.
                newWeapon.GetComponent<Rigidbody>().AddForce(relativePos * 80);
                newWeapon.GetComponent<Rigidbody>().AddTorque(transform.forward * 35, ForceMode.VelocityChange);
            }

            yield return new WaitForSeconds(waitTime);
        }
    }
}
