/*
 * Drives whole matches from the menus and checks what the match scene builds and how play goes on.
 * It covers options chosen before a quick match, the clock running out, goals and the line-up
 * after them, and the touch controls for moving, passing, kicking, fighting and switching players.
 * Each test starts from the menu or from a started match through GameTest's helpers. It then steps
 * the simulation with Scenes.Frame and Scenes.Play and reads the results from GameLogic, the two
 * SoccerTeams and Ball. Frame caps are written as 30 times a number of seconds. KickOffAfterGoal
 * is shared by the goal test to wait out the line-up after each goal.
 */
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
        // Two camera presses reach the setting labelled Tele Zoom. One shadow press gives High
        // detail, and two game-length presses give the five-minute clock asserted below.
        options.IncrementOptionCamera();
        options.IncrementOptionCamera();
        options.IncrementOptionShadow();
        options.IncrementOptionGameLength();
        options.IncrementOptionGameLength();
        // The options are saved before team selection, so the match that loads next is set up with
        // them.
        options.SaveOptions();
        menu.LoadTeamSelection();
        menu.StartQuickMatch();
        // One frame lets the match scene start up before GameLogic is read from the main camera.
        Scenes.Frame();
        GameLogic game = Camera.main.GetComponent<GameLogic>();

        Assert.Equal("Tele Zoom", game.cameraName);
        Assert.Equal("Tele Zoom", game.changeCameraLogic.label.text);
        // High detail turns on the shadowed light, turns off the plain one and leaves no object
        // tagged ShadowLow.
        Assert.True(game.lightWithShadows.activeSelf);
        Assert.False(game.lightNoShadows.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("ShadowLow"));
        Assert.Equal("5:00", Text("Timer"));
        foreach (SoccerTeam team in new[] { game.teamA, game.teamB })
        {
            // Team A is the player's side and team B the CPU's, so each is checked against its own
            // index into GameControl's lists.
            int index = team == game.teamA ? Control.playerTeamIndex : Control.cpuTeamIndex;
            Assert.Equal(5, team.players.Length);
            Assert.All(team.playerVariables, p => Assert.Equal(55, p.playerHealth));
            // Player names are stored five to a team, so team index 2 takes names 10 to 14 in
            // order.
            Assert.Equal(Control.playerNames.Skip(index * 5).Take(5), team.playerVariables.Select(p => p.playerName));
            Material[] kit = team.players[0].Find("HumanMale").GetComponent<Renderer>().materials;
            // Kit and number textures are named by the team number counted from one: index 0 wears
            // Kits/Team1_Kit.
            Assert.Equal("Kits/Team" + (index + 1) + "_Kit", kit[0].mainTexture.name);
            Assert.Equal("Kits/Numbers/Team" + (index + 1) + "_Number1", kit[1].mainTexture.name);
            // The third material is the face, which must be one of the team's two faces.
            Assert.Contains(kit[2].mainTexture, new[] { team.faceOne, team.faceTwo });
            Assert.All(team.supportSpots, spot => Assert.NotNull(spot.GetComponent<SupportSpot>()));
        }
        Assert.All(Find<FootballPitch>("Football Pitch").pitchRegions, Assert.NotNull);
        // Each side's players sit on their own layer, 8 for team A and 9 for team B.
        Assert.Equal(8, game.teamA.players[0].gameObject.layer);
        Assert.Equal(9, game.teamB.players[0].gameObject.layer);

        Assert.True(game.teamA.prepareForKickOff);
        Assert.True(Ball.thisRigidbody.isKinematic == false || !game.isGameInPlay);
        KickOff(game);
        Assert.True(Ball.canMove);
        // Engine.Exceptions gathers the errors raised during the run, and it must stay empty.
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClockEndsTheMatchAndContinueGoesBackToTheMenu()
    {
        PlayBtn menu = StartGame();
        menu.LoadOptions();
        // Four presses wrap the game length round from three minutes to two, so the clock starts
        // at 2:00 and the whole match fits in the loop below.
        for (int i = 0; i < 4; i++) Find<OptionLogic>("OptionLogic").IncrementOptionGameLength();
        Find<OptionLogic>("OptionLogic").SaveOptions();
        menu.LoadTeamSelection();
        menu.StartQuickMatch();
        Scenes.Frame();
        GameLogic game = Camera.main.GetComponent<GameLogic>();
        Assert.Equal("2:00", Text("Timer"));

        // how far the ball goes past the stands' inner faces (x -6..34, z -4..74) while the CPU passes and shoots
        Transform ball = Ball.transform;
        float pastStands = 0;
        string output = Output(() =>
        {
            // Runs up to 7200 frames, which is four minutes at 30 a second or twice the match
            // length, and stops as soon as the continue button appears. Program.TakeKickOff runs
            // before every step.
            for (int i = 0; i < 30 * 240 && !game.continueBtn.activeSelf; i++)
            {
                Program.TakeKickOff(game);
                Scenes.Frame();
                // Keeps the largest overshoot past any stand face so far. A ball at x -7 gives -6
                // - (-7) = 1 m past the left stand; while the ball is inside all four faces, every
                // term is negative.
                pastStands = new[] { pastStands, -6 - ball.position.x, ball.position.x - 34, -4 - ball.position.z, ball.position.z - 74 }.Max();
            }
        });
        // a held ball pokes into a stand by at most its catch reach
        Assert.True(pastStands < 1.3f);
        // At full time the continue button shows, the clock stops at 0:00 and is hidden, and the
        // pause button is gone.
        Assert.True(game.continueBtn.activeSelf);
        Assert.Equal("0:00", game.timerLabel.text);
        Assert.False(game.timerLabel.gameObject.activeSelf);
        Assert.False(Shown("PauseButton"));
        // The expected banner names the side with more goals, or reads Draw when the scores are
        // level.
        string winner = game.teamAScore > game.teamBScore ? game.teamA.teamName + " wins the game"
            : game.teamAScore < game.teamBScore ? game.teamB.teamName + " wins the game" : "Draw";
        Assert.Equal(winner, Text("scoreBoardWinnerOne"));
        // The final score is copied into GameControl, which outlives the match scene.
        Assert.Equal(game.teamAScore, Control.playerScore);
        Assert.Equal(game.teamBScore, Control.cpuScore);
        // The camera ends at a fixed spot over the stadium, within 0.11 m.
        Assert.True(Vector3.Distance(Camera.main.transform.position, new Vector3(-12.1f, 24f, 75.5f)) < 0.11f);
        // The end of the match shows an advert, which appears in the captured output.
        Assert.Contains("Unity Ads: advert shown", output);

        // SendMessage calls the button's OnClick the way a tap would.
        game.continueBtn.SendMessage("OnClick");
        Assert.Equal("Main Menu", Engine.sceneName);
        Assert.True(Shown("MainMenuScreen"));
        Assert.Empty(Engine.Exceptions);
    }

    // the kick-off after a goal, with the player walking onto the ball when his team takes it
    static void KickOffAfterGoal(GameLogic game)
    {
        // Waits up to 1200 frames, 40 seconds, for the teams to line up and play to restart,
        // calling TakeKickOff before each frame.
        for (int i = 0; i < 30 * 40 && !game.isGameInPlay; i++)
        {
            Program.TakeKickOff(game);
            Scenes.Frame();
        }
        Assert.True(game.isGameInPlay);
        // The clock must change within 1.1 s of the restart, which shows the timer paused by the
        // goal has been let go again.
        string clock = game.timerLabel.text;
        Scenes.Play(1.1f);
        Assert.NotEqual(clock, game.timerLabel.text);
    }

    [Fact]
    public void GoalsScoreForTheOtherTeamThenBothTeamsLineUpAndKickOff()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        StandStill(game.teamB);
        // the player whose place is behind the centre spot runs onto the ball and into the CPU's goal with it
        Transform scorer = TakeControl(game.teamA, 4).transform;
        LooseBall();
        // Runs up to 900 frames and ends at the first goal. The scorer runs at the ball until he
        // owns it, then heads for (12, 0, 64) at the CPU's goal.
        for (int i = 0; i < 30 * 30 && game.teamAScore == 0; i++)
        {
            Program.Steer(scorer, Ball.myOwner == scorer ? new Vector3(12, 0, 64) : Ball.transform.position);
            Scenes.Frame();
        }
        // Steer leaves the stick pushed, so it is centred here to stop the scorer running on.
        Camera.main.GetComponent<TouchInputHolder>().joystickInput = Vector2.zero;

        Assert.Equal(1, game.teamAScore);
        Assert.Equal(game.teamAShort + " 1 - 0 " + game.teamBShort, Text("Score"));
        Assert.Equal("1 : 0", Text("ScoreBoardLabelOne"));
        // The goal pauses the clock, sets the scorers cheering and sets the other side sad.
        // Players whose Animator is off, as it is while lying in a ragdoll, are skipped.
        Assert.True(game.pauseMatchTimer);
        Assert.All(game.teamA.players.Where(p => p.GetComponent<Animator>().enabled), p => Assert.True(p.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Cheer")));
        Assert.All(game.teamB.players.Where(p => p.GetComponent<Animator>().enabled), p => Assert.True(p.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Sad")));

        // the ball, let go behind the line, comes back off the stand and through the goal: it counts once
        LooseBall();
        // Starting at z 65 and moving 20 m/s away from the pitch and 5 m/s upward, the ball hits
        // the stand and rebounds back over the line.
        Ball.transform.position = new Vector3(12, 0.3f, 65);
        Ball.thisRigidbody.velocity = new Vector3(0, 5, 20);
        Scenes.Play(2.8f);
        // By 2.8 s the ball is back below z 64 and the board still reads 1 : 0, so a ball coming
        // back through the goal does not score again.
        Assert.True(Ball.transform.position.z < 64);
        Assert.Equal("1 : 0", Text("ScoreBoardLabelOne"));
        Scenes.Play(0.3f);
        // 0.3 s later the ball has been set down, frozen, at (12, 0.3, 29) for the kick-off.
        Assert.True(Vector3.Distance(new Vector3(12, 0.3f, 29), Ball.transform.position) < 0.01f);
        Assert.True(Ball.thisRigidbody.isKinematic);
        Assert.False(Ball.canMove);
        // on his way back the scorer walks over the ball: the line-up still ends
        KickOffAfterGoal(game);

        // the ball rolls into the player's own goal while his player stands beyond the centre spot,
        // who walks over the ball on his way back to his place
        StandStill(game.teamB);
        // Player 4 is taken again and walked to (12, 0, 33), 4 m past the kick-off point at z 29.
        // The walk ends within 0.3 m of that spot or after 300 frames.
        Transform back = TakeControl(game.teamA, 4).transform;
        for (int i = 0; i < 30 * 10 && Vector3.Distance(back.position, new Vector3(12, 0, 33)) > 0.3f; i++)
        {
            Program.Steer(back, new Vector3(12, 0, 33));
            Scenes.Frame();
        }
        Camera.main.GetComponent<TouchInputHolder>().joystickInput = Vector2.zero;
        LooseBall();
        // Rolling at 10 m/s towards -z from z -1, the ball crosses team A's own line, and the goal
        // goes to team B within 30 frames.
        Ball.transform.position = new Vector3(9, 0.3f, -1);
        Ball.thisRigidbody.velocity = new Vector3(0, 0, -10);
        for (int i = 0; i < 30 && game.teamBScore == 0; i++) Scenes.Frame();
        Assert.Equal("1 : 1", Text("ScoreBoardLabelOne"));
        Scenes.Play(3.1f);
        KickOffAfterGoal(game);
        // After the restart the ball is no longer frozen.
        Assert.False(Ball.thisRigidbody.isKinematic);
    }

    [Fact]
    public void JoystickMovesTheControlledPlayerAndTheButtonPassesOrKicks()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        StandStill(game.teamB);
        SoccerTeam team = game.teamA;
        // TakeControl hands player 2 to the touch controls, which turns on his character
        // controller.
        PlayerVariables player = TakeControl(team, 2);
        TouchInputHolder touch = Camera.main.GetComponent<TouchInputHolder>();
        Assert.True(team.playerCharacterControllerLogic[2].enabled);

        Vector3 start = player.transform.position;
        // Fifteen frames of full right stick must carry him more than 2 m.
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
        // The passer stands at (32, 0, 8) facing +z, with the receiver 15 m straight ahead.
        // PickUpBall gives the passer the ball at once.
        player.transform.position = new Vector3(32, 0, 8);
        player.transform.rotation = Quaternion.identity;
        receiver.transform.position = new Vector3(32, 0, 23);
        player.collisions.PickUpBall();
        Assert.Equal(player.transform, Ball.myOwner);
        Scenes.Play(0.6f);
        receiver.PauseInPlace(5);
        // A press held one frame and then released is a pass. The receiver, who was told to wait 5
        // s in place, is freed and marked as receiving.
        touch.buttonHeld = true;
        Scenes.Frame();
        touch.buttonHeld = false;
        Scenes.Frame();
        Assert.False(receiver.playerPausedInPlace);
        Assert.True(receiver.pCThirdPersonController.recievingBall);
        Scenes.Play(0.3f);
        // 0.3 s later the ball has left the thrower, who is kept as its previous owner.
        Assert.Null(Ball.myOwner);
        Assert.Equal(player.transform, Ball.previousBallOwner);
        Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ThrowBall"));

        // hold: kick
        Ball.thisRigidbody.velocity = Vector3.zero;
        // The ball is stopped and left for a second before it is picked up again.
        Scenes.Play(1);
        player.collisions.PickUpBall();
        Scenes.Play(0.6f);
        // Holding for 0.6 s before release makes a kick instead. The ball's capsule collider is
        // off during the kick and back on 0.8 s later, with the ball moving faster than 10 m/s.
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
    public void StandsTurnTheBallBackAndStopThePlayer()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        StandStill(game.teamB);
        NoWeapons(game);
        LooseBall();
        PlayerVariables player = TakeControl(game.teamA, 2);
        // The ball is dropped at his feet, and he holds it within 0.7 s.
        player.transform.position = new Vector3(4, 0, 30);
        Ball.transform.position = player.transform.position + new Vector3(0, 0.3f, 0);
        Scenes.Play(0.7f);
        Assert.Equal(player.transform, Ball.myOwner);

        // a kick held towards the left stand comes back off it
        Program.Steer(player.transform, new Vector3(-30, 0, 30));
        // Twenty frames of the button, with the stick still towards -x, make a held kick at the
        // left stand.
        Press(20, Camera.main.GetComponent<TouchInputHolder>().joystickInput);
        // nearest keeps the lowest x over 60 frames. It must land between -6 and -5, at the
        // stand's face at x -6, and the ball must end more than 2 m back from that point.
        float nearest = 99;
        for (int i = 0; i < 60; i++)
        {
            Scenes.Frame();
            nearest = System.Math.Min(nearest, Ball.transform.position.x);
        }
        Assert.InRange(nearest, -6, -5);
        Assert.True(Ball.transform.position.x > nearest + 2);

        // up again after the ball came back at him, he catches it at the corner of his reach and walks it into
        // the stand: he stops at its face, holding the ball wholly inside it; kicked there, the ball comes back
        for (int i = 0; i < 30 * 10 && (!player.playerIsLive || player.playerIsPaused); i++) Scenes.Frame();
        Assert.True(player.playerIsLive && !player.playerIsPaused);
        player.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 1));
        // He faces +x +z with the ball 0.75 m along each axis, about 1.06 m ahead, at the corner
        // of his reach.
        Ball.transform.position = player.transform.position + new Vector3(0.75f, 0.3f, 0.75f);
        Ball.thisRigidbody.velocity = Vector3.zero;
        Scenes.Play(0.7f);
        Assert.Equal(player.transform, Ball.myOwner);
        // After 60 frames steered at the stand he stops between x -5.6 and -5.4, while the held
        // ball is past -6.3, inside the stand.
        for (int i = 0; i < 60; i++)
        {
            Program.Steer(player.transform, new Vector3(-30, 0, 30));
            Scenes.Frame();
        }
        Assert.InRange(player.transform.position.x, -5.6f, -5.4f);
        Assert.True(Ball.transform.position.x < -6.3f);
        // Kicked from there, the ball is back between the side stands, x -6 to 34, after 2 s.
        Press(20, Camera.main.GetComponent<TouchInputHolder>().joystickInput);
        Scenes.Play(2);
        Assert.InRange(Ball.transform.position.x, -6, 34);
    }

    [Fact]
    public void ButtonWithoutTheBallPunchesTacklesSwingsAndStomps()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        StandStill(game.teamB);
        NoWeapons(game);
        LooseBall();
        SoccerTeam team = game.teamA;
        PlayerVariables player = TakeControl(team, 2);
        // His whole team is then told to stand still, so the controlled player's own input is all
        // that moves him.
        StandStill(team);
        Animator animator = player.GetComponent<Animator>();

        // A one-frame press with the stick centred and no ball makes a punch on the arms layer,
        // layer 1. That layer is back at Arms.Idle within 0.8 s.
        Press(1, Vector2.zero);
        Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("Punch"));
        Scenes.Play(0.8f);
        Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("Arms.Idle"));

        // running at an opponent 6 m away: the tackle's clip slides him on after the button is let go, and knocks the opponent down
        PlayerVariables opponent = game.teamB.playerVariables[1];
        opponent.transform.position = player.transform.position + new Vector3(0, 0, 6);
        Program.Steer(player.transform, opponent.transform.position);
        // Six frames of the button with the stick towards the opponent 6 m ahead make a tackle,
        // which pauses the tackler.
        Press(6, Camera.main.GetComponent<TouchInputHolder>().joystickInput);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Tackle"));
        Assert.True(player.playerIsPaused);
        Vector3 slideFrom = player.transform.position;
        Scenes.Play(2.5f);
        Assert.True(Vector3.Distance(slideFrom, player.transform.position) > 4);
        Assert.True(opponent.ragdollController.enableRagdoll);
        // the tackle is over: who touches him now stays on his feet
        PlayerVariables touching = game.teamB.playerVariables[2];
        // An opponent is put 1 m to his side once the slide is over.
        touching.transform.position = player.transform.position + new Vector3(1, 0, 0);
        Scenes.Frame();
        Assert.False(touching.ragdollController.enableRagdoll);

        // A bat from the game's weapon list is placed 4 m to his right for him to run onto.
        GameObject bat = Object.Instantiate(game.weapons[0]);
        bat.transform.position = player.transform.position + new Vector3(4, 0.3f, 0);
        RunTo(player.transform, bat.transform, 0.6f);
        Assert.True(player.hasWeapon);
        Scenes.Play(0.7f);
        Press(1, Vector2.zero);
        Assert.True(animator.GetCurrentAnimatorStateInfo(1).IsName("BatSwing"));
        // NoWeapons is called again so the bat plays no part in the stomp.
        NoWeapons(game);
        Scenes.Play(1);

        // he walks onto a downed opponent and stomps him: each time the foot lands costs health
        PlayerVariables downed = game.teamB.playerVariables[3];
        downed.transform.position = player.transform.position + new Vector3(2, 0, 0);
        // enableRagdoll puts the opponent on the ground, and running within reach opens him to a
        // ground attack.
        downed.ragdollController.enableRagdoll = true;
        RunTo(player.transform, downed.transform, 0.3f);
        Assert.True(downed.ragdollController.playerOpenToGroundAttack);
        int health = downed.playerHealth;
        Press(1, Vector2.zero);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("GroundAttack"));
        // Once the stomp starts, the downed player is closed to other ground attacks.
        Assert.False(downed.ragdollController.playerOpenToGroundAttack);
        Scenes.Play(1);
        // One second of stomping costs him 2 or 3 health.
        Assert.InRange(downed.playerHealth, health - 3, health - 2);
        Assert.True(downed.blood.isPlaying);

        // off the downed player, the next time the foot lands ends the attack: he moves again, and the downed player is open again
        Assert.True(player.playerIsPaused);
        // OnTriggerExit is sent by hand with the downed player's ragdoll collider, as if the
        // stomper had stepped off him.
        player.SendMessage("OnTriggerExit", downed.transform.Find("Ragdoll").GetComponent<Collider>());
        Scenes.Play(1);
        Assert.False(player.playerIsPaused);
        Assert.True(downed.ragdollController.playerOpenToGroundAttack);
    }

    [Fact]
    public void TappingAPlayerTakesControlElseControlFollowsTheBall()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        StandStill(game.teamB);
        LooseBall();
        SoccerTeam team = game.teamA;
        // The tapped player is 3, or 2 when 3 already has control, so the tap must change who is
        // controlled.
        int tapped = team.controllingPlayer == 3 ? 2 : 3;
        PlayerVariables target = team.playerVariables[tapped];
        // The follow camera is switched off so it does not move the camera, which is placed 8 m
        // behind and 3 m above the target and looks at a point 1 m above his feet.
        game.followTransform.enabled = false;
        Camera.main.transform.position = target.transform.position + new Vector3(0, 3, -8);
        Camera.main.transform.LookAt(target.transform.position + Vector3.up);
        // A mouse press at the centre of the screen then lands on the target.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.Press("Mouse0");
        Scenes.Frame();
        Input.Release("Mouse0");
        Assert.Equal(tapped, team.controllingPlayer);
        Assert.True(target.playerControlArrow.gameObject.activeSelf);
        Assert.True(target.locatorHud.enabled);
        Assert.True(team.playerCharacterControllerLogic[tapped].enabled);

        // closest is a third player, 1 or 3, and never the tapped one.
        int closest = tapped == 3 ? 1 : 3;
        team.StopAutoSwitchCoroutine();
        Ball.thisRigidbody.isKinematic = true;
        // With the auto-switch coroutine stopped and the ball frozen 2.5 m from closest, control
        // still passes to him within 4.5 s.
        Ball.transform.position = team.players[closest].position + new Vector3(2.5f, 0.3f, 0);
        Scenes.Play(4.5f);
        Assert.Equal(closest, team.controllingPlayer);
        Assert.False(target.playerControlArrow.gameObject.activeSelf);
    }
}
