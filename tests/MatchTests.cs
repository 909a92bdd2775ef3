using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    [Fact]
    public void OptionsSetUpTheMatchAndBothTeamsKickOff()
    {
        PlayBtn menu = StartGame();
        menu.LoadOptions();
        OptionLogic options = Find<OptionLogic>("OptionLogic");
        options.IncrementOptionCamera();
        options.IncrementOptionCamera();
        options.IncrementOptionShadow();
        options.IncrementOptionGameLength();
        options.IncrementOptionGameLength();
        options.SaveOptions();
        menu.LoadTeamSelection();
        menu.StartQuickMatch();
        Scenes.Frame();
        GameLogic game = Camera.main.GetComponent<GameLogic>();

        Assert.Equal("Tele Zoom", game.cameraName);
        Assert.Equal("Tele Zoom", game.changeCameraLogic.label.text);
        Assert.True(game.lightWithShadows.activeSelf);
        Assert.False(game.lightNoShadows.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("ShadowLow"));
        Assert.Equal("5:00", Text("Timer"));
        foreach (SoccerTeam team in new[] { game.teamA, game.teamB })
        {
            int index = team == game.teamA ? Control.playerTeamIndex : Control.cpuTeamIndex;
            Assert.Equal(5, team.players.Length);
            Assert.All(team.playerVariables, p => Assert.Equal(55, p.playerHealth));
            Assert.Equal(Control.playerNames.Skip(index * 5).Take(5), team.playerVariables.Select(p => p.playerName));
            Material[] kit = team.players[0].Find("HumanMale").GetComponent<Renderer>().materials;
            Assert.Equal("Kits/Team" + (index + 1) + "_Kit", kit[0].mainTexture.name);
            Assert.Equal("Kits/Numbers/Team" + (index + 1) + "_Number1", kit[1].mainTexture.name);
            Assert.Contains(kit[2].mainTexture, new[] { team.faceOne, team.faceTwo });
            Assert.All(team.supportSpots, spot => Assert.NotNull(spot.GetComponent<SupportSpot>()));
        }
        Assert.All(Find<FootballPitch>("Football Pitch").pitchRegions, Assert.NotNull);
        Assert.Equal(8, game.teamA.players[0].gameObject.layer);
        Assert.Equal(9, game.teamB.players[0].gameObject.layer);

        Assert.True(game.teamA.prepareForKickOff);
        Assert.True(Ball.thisRigidbody.isKinematic == false || !game.isGameInPlay);
        KickOff(game);
        Assert.True(Ball.canMove);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClockEndsTheMatchAndContinueGoesBackToTheMenu()
    {
        PlayBtn menu = StartGame();
        menu.LoadOptions();
        for (int i = 0; i < 4; i++) Find<OptionLogic>("OptionLogic").IncrementOptionGameLength();
        Find<OptionLogic>("OptionLogic").SaveOptions();
        menu.LoadTeamSelection();
        menu.StartQuickMatch();
        Scenes.Frame();
        GameLogic game = Camera.main.GetComponent<GameLogic>();
        Assert.Equal("2:00", Text("Timer"));

        string output = Output(() =>
        {
            for (int i = 0; i < 30 * 240 && !game.continueBtn.activeSelf; i++)
            {
                Program.TakeKickOff(game);
                Scenes.Frame();
            }
        });
        Assert.True(game.continueBtn.activeSelf);
        Assert.Equal("0:00", game.timerLabel.text);
        Assert.False(game.timerLabel.gameObject.activeSelf);
        Assert.False(Shown("PauseButton"));
        string winner = game.teamAScore > game.teamBScore ? game.teamA.teamName + " wins the game"
            : game.teamAScore < game.teamBScore ? game.teamB.teamName + " wins the game" : "Draw";
        Assert.Equal(winner, Text("scoreBoardWinnerOne"));
        Assert.Equal(game.teamAScore, Control.playerScore);
        Assert.Equal(game.teamBScore, Control.cpuScore);
        Assert.True(Vector3.Distance(Camera.main.transform.position, new Vector3(-12.1f, 24f, 75.5f)) < 0.11f);
        Assert.Contains("Unity Ads: advert shown", output);

        game.continueBtn.SendMessage("OnClick");
        Assert.Equal("Main Menu", Engine.sceneName);
        Assert.True(Shown("MainMenuScreen"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoalScoresForTheOtherTeamThenTheBallGoesBackToTheCentre()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        int teamAScore = game.teamAScore, teamBScore = game.teamBScore + 1;
        Vector3 centre = new Vector3(12, 0.3f, 29);
        LooseBall();
        Find<GoalTrigger>("GoalA").SendMessage("OnTriggerEnter", Ball.GetComponent<Collider>());

        Assert.Equal(teamBScore, game.teamBScore);
        Assert.Equal(game.teamAShort + " " + teamAScore + " - " + teamBScore + " " + game.teamBShort, Text("Score"));
        Assert.Equal(teamAScore + " : " + teamBScore, Text("ScoreBoardLabelOne"));
        Assert.True(game.pauseMatchTimer);
        Assert.All(game.teamB.players.Where(p => p.GetComponent<Animator>().enabled), p => Assert.True(p.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Cheer")));
        Assert.All(game.teamA.players.Where(p => p.GetComponent<Animator>().enabled), p => Assert.True(p.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Sad")));

        Scenes.Play(3.1f);
        Assert.Null(Ball.myOwner);
        Assert.True(Vector3.Distance(centre, Ball.transform.position) < 0.01f);
        Assert.True(Ball.thisRigidbody.isKinematic);
        Assert.False(Ball.canMove);
        // the team that conceded takes the ball: here its controlled player walks onto it
        Scenes.Play(2);
        PlayerVariables taker = game.teamA.playerVariables[game.teamA.controllingPlayer ?? 4];
        taker.SendMessage("OnCollisionEnter", new Collision(Ball.GetComponent<Collider>()));
        Assert.Equal(taker.transform, Ball.myOwner);
        KickOff(game);
        Assert.True(Ball.canMove);
        Assert.False(Ball.thisRigidbody.isKinematic);
    }

    [Fact]
    public void JoystickMovesTheControlledPlayerAndTheButtonPassesOrKicks()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        SwitchOffCpu(game);
        SoccerTeam team = game.teamA;
        PlayerVariables player = TakeControl(team, 2);
        TouchInputHolder touch = Camera.main.GetComponent<TouchInputHolder>();
        Assert.True(team.playerCharacterControllerLogic[2].enabled);

        Vector3 start = player.transform.position;
        for (int i = 0; i < 15; i++)
        {
            touch.joystickInput = new Vector2(1, 0);
            Scenes.Frame();
        }
        touch.joystickInput = Vector2.zero;
        Assert.True(Vector3.Distance(start, player.transform.position) > 2);

        // press: pass to a team mate far ahead, who stops waiting in place and runs for it
        LooseBall();
        PlayerVariables receiver = team.playerVariables[1];
        player.transform.position = new Vector3(32, 0, 8);
        player.transform.rotation = Quaternion.identity;
        receiver.transform.position = new Vector3(32, 0, 23);
        player.collisions.PickUpBall();
        Assert.Equal(player.transform, Ball.myOwner);
        Scenes.Play(0.6f);
        receiver.PauseInPlace(5);
        touch.buttonHeld = true;
        Scenes.Frame();
        touch.buttonHeld = false;
        Scenes.Frame();
        Assert.False(receiver.playerPausedInPlace);
        Assert.True(receiver.pCThirdPersonController.recievingBall);
        Scenes.Play(0.3f);
        Assert.Null(Ball.myOwner);
        Assert.Equal(player.transform, Ball.previousBallOwner);
        Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ThrowBall"));

        // hold: kick
        Ball.thisRigidbody.velocity = Vector3.zero;
        Scenes.Play(1);
        player.collisions.PickUpBall();
        Scenes.Play(0.6f);
        touch.buttonHeld = true;
        Scenes.Play(0.6f);
        touch.buttonHeld = false;
        Scenes.Frame();
        Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("KickBall"));
        Assert.False(Ball.capsuleCollider.enabled);
        Scenes.Play(0.8f);
        Assert.Null(Ball.myOwner);
        Assert.True(Ball.capsuleCollider.enabled);
        Assert.True(Ball.thisRigidbody.velocity.magnitude > 10);
    }

    [Fact]
    public void ButtonWithoutTheBallPunchesTacklesSwingsAndStomps()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        SwitchOffCpu(game);
        LooseBall();
        SoccerTeam team = game.teamA;
        PlayerVariables player = TakeControl(team, 2);
        Animator animator = player.GetComponent<Animator>();
        TouchInputHolder touch = Camera.main.GetComponent<TouchInputHolder>();
        void Press(int frames, Vector2 joystick)
        {
            for (int i = 0; i < frames; i++)
            {
                touch.joystickInput = joystick;
                touch.buttonHeld = true;
                Scenes.Frame();
            }
            touch.buttonHeld = false;
            Scenes.Frame();
            touch.joystickInput = Vector2.zero;
        }

        Press(1, Vector2.zero);
        Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("Punch"));

        Press(6, new Vector2(1, 0));
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Tackle"));
        Assert.True(player.playerIsPaused);
        Scenes.Play(2.5f);

        GameObject bat = Object.Instantiate(game.weapons[0]);
        bat.transform.position = player.transform.position;
        player.SendMessage("OnCollisionEnter", new Collision(bat.GetComponent<Collider>()));
        Assert.True(player.hasWeapon);
        Scenes.Play(0.7f);
        Press(1, Vector2.zero);
        Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("SwingBat"));
        player.collisions.DropObject();
        Scenes.Play(1);

        PlayerVariables downed = game.teamB.playerVariables[3];
        downed.ragdollController.enableRagdoll = true;
        Scenes.Frame();
        Assert.True(downed.ragdollController.playerOpenToGroundAttack);
        player.SendMessage("OnTriggerEnter", downed.transform.Find("Ragdoll").GetComponent<Collider>());
        Press(1, Vector2.zero);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("GroundAttack"));
        Assert.False(downed.ragdollController.playerOpenToGroundAttack);
        int health = downed.playerHealth;
        player.SendMessage("StompHit");
        Assert.True(downed.playerHealth < health);
        Assert.True(downed.blood.isPlaying);

        // off the downed player, the next stomp ends the attack: he moves again, and the downed player is open again
        Assert.True(player.playerIsPaused);
        player.SendMessage("OnTriggerExit", downed.transform.Find("Ragdoll").GetComponent<Collider>());
        player.SendMessage("StompHit");
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("BreakAnimation"));
        Assert.False(player.playerIsPaused);
        Assert.True(downed.ragdollController.playerOpenToGroundAttack);
    }

    [Fact]
    public void TappingAPlayerTakesControlElseControlFollowsTheBall()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        SwitchOffCpu(game);
        LooseBall();
        SoccerTeam team = game.teamA;
        int tapped = team.controllingPlayer == 3 ? 2 : 3;
        PlayerVariables target = team.playerVariables[tapped];
        game.followTransform.enabled = false;
        Camera.main.transform.position = target.transform.position + new Vector3(0, 3, -8);
        Camera.main.transform.LookAt(target.transform.position + Vector3.up);
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.Press("Mouse0");
        Scenes.Frame();
        Input.Release("Mouse0");
        Assert.Equal(tapped, team.controllingPlayer);
        Assert.True(target.playerControlArrow.gameObject.activeSelf);
        Assert.True(target.locatorHud.enabled);
        Assert.True(team.playerCharacterControllerLogic[tapped].enabled);

        int closest = tapped == 3 ? 1 : 3;
        team.StopAutoSwitchCoroutine();
        Ball.thisRigidbody.isKinematic = true;
        Ball.transform.position = team.players[closest].position + new Vector3(2.5f, 0.3f, 0);
        Scenes.Play(4.5f);
        Assert.Equal(closest, team.controllingPlayer);
        Assert.False(target.playerControlArrow.gameObject.activeSelf);
    }
}
