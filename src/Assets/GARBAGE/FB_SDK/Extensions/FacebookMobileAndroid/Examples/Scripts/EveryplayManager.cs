/*
 * Drives Everyplay recording for a match. Start records when GameLogic on the main camera enables
 * it and the device supports it, and the other methods stop, restart or replay with match
 * metadata.
 */
using UnityEngine;

public class EveryplayManager : MonoBehaviour
{
    GameLogic gameLogic;
	// Use this for initialization
	void Start ()
    {
        gameLogic = Camera.main.GetComponent<GameLogic>();
        if(gameLogic.gameplayRecording && Everyplay.IsRecordingSupported() == true)
        {
            Debug.Log("recording");
            Everyplay.StartRecording();
        }
	}
    public void PauseRecording()
    {
        Everyplay.PauseRecording();
        Everyplay.StopRecording();
        
    }
    public void ResumeRecording()
    {
        Everyplay.StartRecording();
    }
    /// <summary>
    /// Tags the last recording with the score as "A - B", the camera and both team names, then
    /// plays it. gameLogic must already be set by Start.
    /// </summary>
    public void ShareReplay()
    {
        string score = gameLogic.teamAScore.ToString() + " - " + gameLogic.teamBScore.ToString();
            Everyplay.SetMetadata("score", score);
            Everyplay.SetMetadata("camera", gameLogic.cameraName);
            Everyplay.SetMetadata("player_team", gameLogic.teamA.teamName);
            Everyplay.SetMetadata("cpu_team", gameLogic.teamB.teamName);
            Everyplay.PlayLastRecording();

    }
    
}
