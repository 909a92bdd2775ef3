using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the engine stand-in keeps its state in statics: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts the game as the example does, with a data folder of its own
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new folder for each test, so no test reads save files that another left behind.
    /// </summary>
    protected readonly string data = Path.Combine(Path.GetTempPath(), "bloodsport-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(data);
        // The game's save files land in this folder, which is where DataFile looks for them.
        Environment.SetEnvironmentVariable("BLOODSPORT_DATA", data);
        Scenes.Register();
    }

    public void Dispose()
    {
        // Engine state is static and outlives the test, so it is cleared before the next test
        // starts.
        Engine.Reset();
        Directory.Delete(data, true);
    }

    protected string DataFile(string name) { return Path.Combine(data, name); }
    protected static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    protected static string Text(string label) { return Find<UILabel>(label).text; }
    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    protected static GameControl Control { get { return GameControl.control; } }
    protected static PlayBtn Menu { get { return Find<PlayBtn>("MenuLogic"); } }
    protected static BallBehavior Ball { get { return GameObject.FindWithTag("SoccerBall").GetComponent<BallBehavior>(); } }

    // the main menu after the splash screen
    protected static PlayBtn StartGame()
    {
        Engine.LoadScene("Main Menu");
        // The splash gives way to the menu after 5 s, so 5.1 s is just past that.
        Scenes.Play(5.1f);
        return Menu;
    }

    protected static GameLogic StartMatch()
    {
        PlayBtn menu = StartGame();
        menu.LoadTeamSelection();
        menu.StartQuickMatch();
        Scenes.Frame();
        return Camera.main.GetComponent<GameLogic>();
    }

    protected static void KickOff(GameLogic game)
    {
        // Capped at 1800 frames, so a kick-off that never comes fails the assert instead of
        // hanging the run.
        for (int i = 0; i < 1800 && !game.isGameInPlay; i++) Scenes.Frame();
        Assert.True(game.isGameInPlay);
    }

    // the team's decisions stop and its players stand still, but for one under the joystick
    protected static void StandStill(SoccerTeam team)
    {
        team.StopAllCoroutines();
        foreach (PCThirdPersonController ai in team.playerPCThirdPersonController) ai.enabled = false;
    }

    // the crowd stops throwing, and every weapon is dropped and gone
    protected static void NoWeapons(GameLogic game)
    {
        game.StopAllCoroutines();
        foreach (SoccerTeam team in new[] { game.teamA, game.teamB })
        {
            foreach (PlayerVariables player in team.playerVariables) if (player.hasWeapon) player.collisions.DropObject();
        }
        foreach (GameObject weapon in GameObject.FindGameObjectsWithTag("Weapon")) UnityEngine.Object.Destroy(weapon);
    }

    // the player picks one of his team, as TouchControl switches: no automatic switch for a while
    protected static PlayerVariables TakeControl(SoccerTeam team, int player)
    {
        // The running auto switch is stopped first and then held off, so control stays with the
        // chosen player.
        team.StopAutoSwitchCoroutine();
        team.switchControllingPlayer(player);
        team.DisableAutoSwitch(60);
        return team.playerVariables[player];
    }

    // the controlled player runs by the joystick until he is that close to the target
    protected static void RunTo(Transform player, Transform target, float within)
    {
        for (int i = 0; i < 300; i++)
        {
            Vector3 way = target.position - player.position;
            // Height is left out, because a target at y 0.3, like the bat, could never come within
            // 0.3 otherwise.
            way.y = 0;
            if (way.magnitude <= within) break;
            Program.Steer(player, target.position);
            Scenes.Frame();
        }
        // The joystick is let go so he stops, and the extra frame lets that take effect.
        Camera.main.GetComponent<TouchInputHolder>().joystickInput = Vector2.zero;
        Scenes.Frame();
    }

    // Escape pressed for a frame, as on the keyboard or the phone's back button
    protected static void PressEscape()
    {
        Input.Press("Escape");
        Scenes.Frame();
        // Released only after one frame, so the key is down for exactly that frame.
        Input.Release("Escape");
    }

    // the button held for some frames with the joystick pushed, then let go
    protected static void Press(int frames, Vector2 joystick)
    {
        TouchInputHolder touch = Camera.main.GetComponent<TouchInputHolder>();
        for (int i = 0; i < frames; i++)
        {
            touch.joystickInput = joystick;
            touch.buttonHeld = true;
            Scenes.Frame();
        }
        // The button is let go while the joystick is still pushed, and the joystick is centred
        // only a frame later.
        touch.buttonHeld = false;
        Scenes.Frame();
        touch.joystickInput = Vector2.zero;
    }

    protected static void LooseBall()
    {
        // Only a held ball is dropped; a loose one stays where it is.
        if (Ball.myOwner) Ball.myOwner.GetComponent<Collisions>().DropBall();
    }

    // the only way to the full version: the billing stand-in reports a purchase made in the store
    protected static void BuyFullVersion()
    {
        Menu.LoadStore();
        GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = "full_version" });
    }

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        // The console is put back even when the action throws.
        try { action(); } finally { Console.SetOut(console); }
        return captured.ToString();
    }

    protected static Transform Bone(PlayerVariables player, string path)
    {
        return player.transform.Find("MaleArm/COG/Back/" + path);
    }
}
