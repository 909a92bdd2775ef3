// The start: registers the scenes, loads "Main Menu" and plays frames of 1/30 s, walking one
// session as a player would, and prints what the screens show.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives one session with no live input: the joystick is set through TouchInputHolder, and buttons
/// are pressed by direct calls or SendMessage.
/// </summary>
public static class Program
{
    static string Text(string labelName)
    {
        GameObject go = GameObject.Find(labelName);
        // A label that Find does not return prints "(not shown)" instead of failing on a null
        // reference.
        return go ? go.GetComponent<UILabel>().text : "(not shown)";
    }

    static void Show(string screen, params string[] labels)
    {
        Console.WriteLine("[" + screen + "] " + string.Join(" | ", labels.Select(l => l + ": " + Text(l))));
    }

    /// <summary>
    /// Unlike Text, this throws if no object has that name.
    /// </summary>
    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    // the joystick pushed towards a point, as seen from the match camera
    public static void Steer(Transform player, Vector3 target)
    {
        // Turns the offset into camera space, so x is screen right and z is screen forward; with
        // an unrotated camera, a target 4 m right and 3 m ahead gives way (4, y, 3).
        Vector3 way = Quaternion.Inverse(Camera.main.transform.rotation) * (target - player.position);
        // Height is dropped, forward maps to stick up, and the result is scaled to length 1, so
        // (4, y, 3) becomes stick (0.8, 0.6).
        Vector3 stick = new Vector3(way.x, way.z, 0).normalized;
        Camera.main.GetComponent<TouchInputHolder>().joystickInput = new Vector2(stick.x, stick.y);
    }

    // as a player would: when his team must take the ball to kick off, walk the controlled player onto it
    public static void TakeKickOff(GameLogic game)
    {
        // The stick is released first on every call, so the player stops once the kick-off is
        // taken or the game pauses.
        Camera.main.GetComponent<TouchInputHolder>().joystickInput = Vector2.zero;
        if (game.gamePaused) return;
        BallBehavior ball = GameObject.FindWithTag("SoccerBall").GetComponent<BallBehavior>();
        SoccerTeam team = game.teamA;
        // Steers only when team B is set for kick-off and team A is not, the ball has no owner,
        // and team A has a controlled player index.
        if (!game.teamB.prepareForKickOff || team.prepareForKickOff || ball.myOwner || team.controllingPlayer == null) return;
        Steer(team.players[(int)team.controllingPlayer], ball.transform.position);
    }

    public static int Main()
    {
        Scenes.Register();
        Engine.LoadScene("Main Menu");
        Console.WriteLine("Splash screen shown: " + (GameObject.Find("SplashScreen") != null));
        Scenes.Play(5.2f);
        Console.WriteLine("Main menu shown: " + (GameObject.Find("MainMenuScreen") != null));

        PlayBtn menu = Find<PlayBtn>("MenuLogic");
        menu.LoadLeague();
        Console.WriteLine("League button: store message shown: " + menu.storeMessage.activeSelf);
        menu.HideStoreMessage();

        menu.LoadTeamSelection();
        Show("team selection", "TeamLabel");
        Find<TeamSelection>("TeamSelectionScreen").NextTeam();
        Show("team selection", "TeamLabel");
        menu.StartQuickMatch();

        GameLogic game = Camera.main.GetComponent<GameLogic>();
        Scenes.Frame();
        Console.WriteLine("Match: " + game.teamA.teamName + " against " + game.teamB.teamName + ", camera " + game.cameraName);
        float played = 0;
        // Plays in 30 s blocks until the continue button shows, with a cap of 600 s so a match
        // that never ends still stops.
        while (!game.continueBtn.activeSelf && played < 600)
        {
            // 900 frames of 1/30 s are the 30 s added below.
            for (int frame = 0; frame < 30 * 30; frame++)
            {
                TakeKickOff(game);
                Scenes.Frame();
            }
            played += 30;
            Show("match, " + played + " s", "Timer", "Score");
        }
        Show("end of match", "scoreBoardWinnerOne", "ScoreBoardLabelOne");
        // Presses the continue button the way the UI would, by message.
        game.continueBtn.SendMessage("OnClick");

        Console.WriteLine("Back in the main menu: " + (GameObject.Find("MainMenuScreen") != null));
        Show("main menu", "Tutorial", "Play");
        Console.WriteLine(Engine.Exceptions.Count + " exception(s) logged");
        // Exit code 1 if any exception was logged, else 0.
        return Engine.Exceptions.Count == 0 ? 0 : 1;
    }
}
