/*
 * Checks play inside a match: the CPU team's attack, support and shots, fighting, pick-ups,
 * tackles and stomps, deaths from lost health, the crowd's thrown weapons, the pause menu, the
 * camera's limits with recording on, and small menu and match effects. Tests start a match and
 * kick off through GameTest's helpers, then pin players or the ball in place by hand. Each one
 * runs frames until a state appears or a frame cap runs out, and asserts on what it finds
 * afterwards. Hit is shared by the fighting test to bring the controlled player up to a target and
 * strike once.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void CpuTeamAttacksWithTheBallSupportsAndShootsAndItsKeeperWatchesTheBall()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        LooseBall();
        SoccerTeam cpu = game.teamB;
        PlayerVariables carrier = cpu.playerVariables[3];
        carrier.collisions.PickUpBall();
        Assert.True(cpu.hasTheBall);
        // Half a second after the pick-up the CPU team is attacking. Within 300 frames the
        // carrier's target becomes the goal.
        Scenes.Play(0.5f);
        Assert.True(cpu.isAttacking);
        for (int i = 0; i < 300 && cpu.playerPCThirdPersonController[3].targetPoint != cpu.targetGoal; i++) Scenes.Frame();
        Assert.Equal(cpu.targetGoal, cpu.playerPCThirdPersonController[3].targetPoint);

        // held deep in attack, near the opponents' goal, the CPU's controlling player gets the ball back whenever he lets it go
        bool released = false;
        Transform holder = null;
        // Each frame, Hold pins the controlling player, or player 3 when none is set, at (12, 0,
        // 9). If he has lost the ball, it notes whether he let it go himself (ball free, with him
        // as previous owner) and then hands it back, so the attack never ends.
        void Hold()
        {
            holder = cpu.players[cpu.controllingPlayer ?? 3];
            holder.position = new Vector3(12, 0, 9);
            if (Ball.myOwner == holder) return;
            released |= Ball.myOwner == null && Ball.previousBallOwner == holder;
            LooseBall();
            holder.GetComponent<Collisions>().PickUpBall();
        }
        // Runs up to 600 frames, until he has released the ball at least once and the team has
        // both a support spot and a supporting player.
        for (int i = 0; i < 600 && !(released && cpu.bestSupportSpot && cpu.supportingPlayer != null); i++)
        {
            Hold();
            Scenes.Frame();
        }
        Assert.True(released);
        Assert.NotNull(cpu.bestSupportSpot);
        Assert.NotNull(cpu.supportingPlayer);

        // in time an odd-numbered team mate supports, as well as an even one
        for (int i = 0; i < 900 && cpu.supportingPlayer % 2 != 1; i++)
        {
            Hold();
            Scenes.Frame();
        }
        Assert.Equal(1, cpu.supportingPlayer % 2);

        // a shot: one throw, from the shooter at a point across the goal's mouth
        string shot = "";
        // Each frame's output is captured. The loop ends on the frame that announces the shot, and
        // that frame's text must hold the phrase exactly once.
        for (int i = 0; i < 900 && !shot.Contains("face goal"); i++)
        {
            Hold();
            shot = Output(Scenes.Frame);
        }
        Assert.Single(Regex.Matches(shot, "face goal"));
        Vector3 flight = Ball.thisRigidbody.velocity;
        // Follows the throw from the holder along its velocity to the goal's z and takes x there,
        // which must lie between 3 and 21. Holding at x 12 with velocity (1, y, -5), with the goal
        // 9 m behind in z, gives 12 + 1 / -5 × -9 = 13.8.
        Assert.InRange(holder.position.x + flight.x / flight.z * (cpu.targetGoal.position.z - holder.position.z), 3, 21);

        // with no team mate clear to pass to, he keeps the ball: it is not thrown to the team's player 0
        for (int i = 0; i < 300 && (Ball.myOwner != holder || holder.GetComponent<PlayerVariables>().playerPausedInPlace); i++)
        {
            Hold();
            Scenes.Frame();
        }
        cpu.SendMessage("FindPass");
        Assert.False(holder.GetComponent<PlayerVariables>().playerPausedInPlace);

        GoalKeeperController keeper = Find<GoalKeeperController>("KeeperA");
        Vector3 toBall = Ball.transform.position - keeper.transform.position;
        toBall.y = 0;
        // KeeperA stands within 0.2 m of its target and faces the ball on the ground plane within
        // about 25 degrees, which is a dot product above 0.9.
        Assert.True(Vector3.Distance(keeper.transform.position, keeper.targetPoint.position) < 0.2f);
        Assert.True(Vector3.Dot(keeper.transform.forward, toBall.normalized) > 0.9f);
    }

    [Fact]
    public void CpuPunchesTheBallCarrierAndRunsToStompDownedOpponents()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        NoWeapons(game);
        LooseBall();
        SoccerTeam cpu = game.teamB;
        // a team-A player takes the ball in front of the CPU's controlling player and stands still: the punch lands
        PlayerVariables carrier = TakeControl(game.teamA, 2);
        Ball.transform.position = carrier.transform.position + new Vector3(0, 0.3f, 0);
        // Runs up to 150 frames, until a CPU player is controlling and chasing the carrier. The
        // carrier is then put 1.4 m from him along z.
        for (int i = 0; i < 150 && (cpu.controllingPlayer == null || !cpu.playerPCThirdPersonController[(int)cpu.controllingPlayer].chasingPlayer); i++) Scenes.Frame();
        Transform attacker = cpu.players[(int)cpu.controllingPlayer];
        carrier.transform.position = attacker.position + new Vector3(0, 0, 1.4f);
        Animator struck = carrier.GetComponent<Animator>();
        bool punched = false;
        // The blow counts in either the arms layer's HitByPunch state or the base layer's
        // MaleArm|Punched state. punched records whether the attacker was in his Punch state on
        // any frame.
        for (int i = 0; i < 150 && !struck.GetCurrentAnimatorStateInfo(1).IsName("HitByPunch") && !struck.GetCurrentAnimatorStateInfo(0).IsName("MaleArm|Punched"); i++)
        {
            Scenes.Frame();
            punched |= attacker.GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("Punch");
        }
        Assert.True(punched);
        Assert.True(struck.GetCurrentAnimatorStateInfo(1).IsName("HitByPunch") || struck.GetCurrentAnimatorStateInfo(0).IsName("MaleArm|Punched"));
        Assert.True(carrier.blood.isPlaying);

        PlayerVariables downed = game.teamA.playerVariables[3];
        downed.ragdollController.enableRagdoll = true;
        downed.ragdollController.timeOnGround = 30;
        // the CPU looks for downed opponents each second and goes on 8 rolls in 20: 30 s of looks
        bool chased = false;
        for (int i = 0; i < 900 && !chased; i++)
        {
            // Each frame the downed player is put 3 m from the first CPU outfield player who is
            // neither paused nor switched off. A chase shows as some CPU player's target becoming
            // the downed player's head bone.
            int near = Enumerable.Range(1, 4).First(j => !cpu.playerVariables[j].playerIsPaused && cpu.playerPCThirdPersonController[j].enabled);
            downed.transform.position = cpu.players[near].position + new Vector3(3, 0, 0);
            Scenes.Frame();
            chased = cpu.playerPCThirdPersonController.Any(ai => ai.targetPoint == Bone(downed, "Neck/Head"));
        }
        Assert.True(chased);

        // once done with any stomp, stepping onto a downed opponent (off and on again until his roll comes up), the CPU player stomps
        // him, and each landing of his foot costs health; so again on another. The others stand still, and the ball is out of reach:
        // a carrier does not stomp
        PCThirdPersonController stomper = cpu.playerPCThirdPersonController.First(ai => ai.targetPoint == Bone(downed, "Neck/Head"));
        Animator feet = stomper.GetComponent<Animator>();
        StandStill(cpu);
        StandStill(game.teamA);
        stomper.enabled = true;
        LooseBall();
        Ball.thisRigidbody.isKinematic = true;
        Ball.transform.position = new Vector3(12, 30, 35);
        foreach (PlayerVariables onGround in new[] { game.teamA.playerVariables[1], game.teamA.playerVariables[4] })
        {
            onGround.ragdollController.enableRagdoll = true;
            onGround.ragdollController.timeOnGround = 30;
            // Waits up to 300 frames for any earlier stomp or pause to end.
            for (int i = 0; i < 300 && (stomper.GetComponent<PlayerVariables>().playerIsPaused || feet.GetCurrentAnimatorStateInfo(0).IsName("GroundAttack")); i++) Scenes.Frame();
            for (int i = 0; i < 300 && !feet.GetCurrentAnimatorStateInfo(0).IsName("GroundAttack"); i++)
            {
                // (i + 1) % 2 * 5 lifts him 5 m on even steps and sets him on the downed player on
                // odd ones. He steps off and on like this until a stomp starts.
                stomper.transform.position = onGround.transform.position + new Vector3(0, (i + 1) % 2 * 5, 0);
                Scenes.Frame();
            }
            int health = onGround.playerHealth;
            Scenes.Play(4.5f);
            // 4.5 s of stomping costs between 8 and 12 health.
            Assert.InRange(onGround.playerHealth, health - 12, health - 8);
        }
    }

    // the controlled player comes up to the other from his left, face to face, and presses the button
    static void Hit(PlayerVariables hitter, PlayerVariables other)
    {
        // Waits up to 300 frames for the target to be up, the hitter able to attack and his arms
        // idle. It then puts him 3 m along -x from the target, runs him in, presses for one frame
        // and lets 0.2 s pass for the blow.
        Animator arms = hitter.GetComponent<Animator>();
        for (int i = 0; i < 300 && (other.ragdollController.enableRagdoll || !hitter.playerCanAttack || !arms.GetCurrentAnimatorStateInfo(1).IsName("Idle")); i++) Scenes.Frame();
        hitter.transform.position = other.transform.position + new Vector3(-3, 0, 0);
        RunTo(hitter.transform, other.transform, 0.95f);
        Press(1, Vector2.zero);
        Scenes.Play(0.2f);
    }

    [Fact]
    public void PlayersPickUpCatchDropAndFight()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        StandStill(game.teamB);
        NoWeapons(game);
        LooseBall();
        PlayerVariables holder = game.teamB.playerVariables[1], hitter = TakeControl(game.teamA, 2);

        // a pass is caught by the catch range
        Ball.transform.position = holder.transform.position;
        holder.transform.Find("CatchRange").SendMessage("OnTriggerEnter", Ball.GetComponent<Collider>());
        Assert.Equal(holder.transform, Ball.myOwner);
        Assert.True(game.teamB.hasTheBall);
        Assert.Equal(Bone(holder, "Shoulder_Left/Upperarm_Left/Forearm_Left/Hand_Left"), Ball.transform.parent);

        // a weapon run onto is picked up
        GameObject bat = Object.Instantiate(game.weapons[0]);
        bat.transform.position = hitter.transform.position + new Vector3(0, 0.3f, 3);
        RunTo(hitter.transform, bat.transform, 0.6f);
        Assert.True(hitter.hasWeapon);
        Assert.Equal(bat.transform, hitter.collisions.objectHeld);

        // each bat swing at a head costs health and spills blood, the first drops the ball, the third breaks the bat
        int decals = GameObject.Find("PitchMarking").transform.childCount;
        for (int swing = 1; swing <= 3; swing++)
        {
            // Swing n hits CPU player n, who loses 5 to 14 health. The ball stays free after every
            // swing, and the bat is gone after the third.
            PlayerVariables hit = game.teamB.playerVariables[swing];
            int health = hit.playerHealth;
            Hit(hitter, hit);
            Assert.InRange(hit.playerHealth, health - 14, health - 5);
            Assert.True(hit.blood.isPlaying);
            Assert.Null(Ball.myOwner);
            Assert.Equal(swing < 3, hitter.hasWeapon);
        }
        Assert.False(game.teamB.hasTheBall);
        Assert.Equal(decals + 3, GameObject.Find("PitchMarking").transform.childCount);
        // The broken bat is left with no parent.
        Assert.Null(bat.transform.parent);

        // a punch, away from the ball
        PlayerVariables punched = game.teamB.playerVariables[4];
        Hit(hitter, punched);
        Assert.True(punched.GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("HitByPunch"));
        Assert.True(punched.blood.isPlaying);
        // Straight after a punch, the hitter cannot attack again.
        Assert.False(hitter.playerCanAttack);
    }

    [Fact]
    public void TackledPlayerLiesOpenToStompsUntilHeGetsUp()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        StandStill(game.teamB);
        PlayerVariables tackler = game.teamA.playerVariables[1], tackled = game.teamB.playerVariables[1];
        // Setting the Tackle trigger and sending the tackled player's catch range the tackler's
        // collider makes the tackle land by hand. He falls and loses 6 to 9 health.
        tackler.GetComponent<Animator>().SetTrigger("Tackle");
        int health = tackled.playerHealth;
        tackled.transform.Find("CatchRange").SendMessage("OnTriggerEnter", tackler.transform.Find("CatchRange").GetComponent<Collider>());
        Assert.True(tackled.ragdollController.enableRagdoll);
        Assert.InRange(tackled.playerHealth, health - 9, health - 6);
        Scenes.Frame();
        Assert.True(tackled.ragdollController.playerOpenToGroundAttack);
        // On the ground he is not live, and his Animator stays off until he gets up.
        Assert.False(tackled.playerIsLive);
        Assert.False(tackled.GetComponent<Animator>().enabled);

        // a stomp keeps him down longer
        tackled.ragdollController.stompingPauseTime = 5;
        // With a 5 s stomping pause he is still down at 4.2 s and up by 9.2 s, with his Animator
        // and AI controller back on.
        Scenes.Play(4.2f);
        Assert.True(tackled.ragdollController.enableRagdoll);
        Scenes.Play(5);
        Assert.False(tackled.ragdollController.enableRagdoll);
        Assert.False(tackled.ragdollController.playerOpenToGroundAttack);
        Assert.True(tackled.GetComponent<Animator>().enabled);
        Assert.True(tackled.pCThirdPersonController.enabled);
    }

    [Fact]
    public void PlayersWithoutHealthLoseTheirHeadsAndFourDeadEndTheMatch()
    {
        GameLogic game = StartMatch();
        KickOff(game);
        PlayerVariables[] cpu = game.teamB.playerVariables;
        // Three players are set to health 0. In one frame each is set to -999, given a head
        // object, dropped as a ragdoll and disabled, yet three dead do not end the match.
        for (int i = 1; i <= 3; i++) cpu[i].playerHealth = 0;
        Scenes.Frame();
        Assert.All(cpu.Skip(1).Take(3), p =>
        {
            Assert.Equal(-999, p.playerHealth);
            Assert.NotNull(p.transform.Find("PlayerHead(Clone)"));
            Assert.True(p.ragdollController.enableRagdoll);
            Assert.False(p.enabled);
        });
        Assert.False(game.gamePaused);

        // A fourth player at -3, below zero, ends it: the game pauses, team A wins headless, and 3
        // to 0 is recorded.
        cpu[4].playerHealth = -3;
        Scenes.Frame();
        Assert.True(game.gamePaused);
        Assert.Equal(game.teamA.teamName + " wins - headless victory", Text("scoreBoardWinnerOne"));
        Assert.Equal(3, Control.playerScore);
        Assert.Equal(0, Control.cpuScore);
    }

    [Fact]
    public void CrowdThrowsWeaponsTowardsTheBallThatArePickedUpButNeverMoreThanTen()
    {
        GameLogic game = StartMatch();
        GameObject[] weapons = GameObject.FindGameObjectsWithTag("Weapon");
        Assert.Single(weapons);
        // One weapon is in the air at the start, moving towards the ball, and a second arrives
        // within 5 s.
        Assert.True(Vector3.Dot(weapons[0].GetComponent<Rigidbody>().velocity, Ball.transform.position - weapons[0].transform.position) > 0);
        Scenes.Play(5);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Weapon").Length);

        // a bat lying on the pitch is picked up by the player who runs onto it, the others standing still, and the button swings it
        KickOff(game);
        StandStill(game.teamB);
        PlayerVariables player = TakeControl(game.teamA, 2);
        StandStill(game.teamA);
        Transform bat = null;
        for (int i = 0; i < 30 * 12 && bat == null; i++)
        {
            Scenes.Frame();
            // A weapon counts as lying on the pitch when it has no parent, is lower than 0.5 m, is
            // inside x 0 to 36 and z 0 to 70, and moves slower than 0.5 m/s.
            bat = GameObject.FindGameObjectsWithTag("Weapon").Select(w => w.transform).FirstOrDefault(w => w.parent == null && w.position.y < 0.5f
                && w.position.x > 0 && w.position.x < 36 && w.position.z > 0 && w.position.z < 70 && w.GetComponent<Rigidbody>().velocity.magnitude < 0.5f);
        }
        RunTo(player.transform, bat, 0.6f);
        Assert.True(player.hasWeapon);
        Assert.Equal("Weapon", player.collisions.objectHeld.tag);
        Assert.Equal(Bone(player, "Shoulder_Right/Upperarm_Right/Forearm_Right/Hand_Right"), player.collisions.objectHeld.parent);
        Scenes.Play(0.7f);
        Press(1, Vector2.zero);
        Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("BatSwing"));

        // After 55 s more, the number of weapons stops at ten.
        Scenes.Play(55);
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Weapon").Length);
    }

    [Fact]
    public void PauseStopsTheMatchAndItsMenuChangesCameraRestartsOrExits()
    {
        GameLogic game = StartMatch();
        Scenes.Frame();
        TouchInputHolder touch = Camera.main.GetComponent<TouchInputHolder>();
        // Escape pauses the game: time scale drops to 0, audio pauses, the touch layout is hidden
        // and the button is ignored. The clock stands still over 2 s.
        PressEscape();
        Assert.True(game.gamePaused);
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.True(Shown("PauseMenu"));
        Assert.Null(TouchInputManager.renderedLayout);
        touch.buttonHeld = true;
        Scenes.Frame();
        Assert.False(touch.GetButton);
        touch.buttonHeld = false;
        string clock = Text("Timer");
        Scenes.Play(2);
        Assert.Equal(clock, Text("Timer"));

        // Changing the camera while paused sets it to Tele. On resuming, the choice is saved as
        // optCamera 1 and the camera sits at (18.5, 5.5, 0) locally.
        Find<ChangeCamera>("ChangeCameraButton").OnClick();
        Assert.Equal("Tele", Text("ChangeCameraButton"));

        Find<HUD>("PauseButton").OnClick();
        Assert.False(game.gamePaused);
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.False(Shown("PauseMenu"));
        Assert.Equal(LayoutID.BloodSport, TouchInputManager.renderedLayout);
        Assert.Contains("\"optCamera\":1", File.ReadAllText(DataFile("playerData.dat")));
        Assert.Equal(new Vector3(18.5f, 5.5f, 0), Camera.main.transform.localPosition);

        // Restart reloads the match scene with a new GameLogic. Exit returns to the menu and sets
        // the game mode to ExitMatch.
        Find<OptionLogic>("OptionLogic").RestartMatch();
        Assert.Equal("Reduce draw calls", Engine.sceneName);
        Assert.NotSame(game, Camera.main.GetComponent<GameLogic>());
        Scenes.Frame();
        Find<OptionLogic>("OptionLogic").ExitMatch();
        Assert.Equal("Main Menu", Engine.sceneName);
        Assert.Equal("ExitMatch", Control.gameMode);
        Assert.True(Shown("MainMenuScreen"));
    }

    [Fact]
    public void CameraFollowsTheBallWithinItsLimitsAndRecordedMatchesShareReplays()
    {
        PlayBtn menu = StartGame();
        menu.LoadOptions();
        Find<OptionLogic>("OptionLogic").IncrementOptionRecording();
        Find<OptionLogic>("OptionLogic").SaveOptions();
        menu.LoadTeamSelection();
        menu.StartQuickMatch();
        Scenes.Frame();
        GameLogic game = Camera.main.GetComponent<GameLogic>();
        // Recording turned on in the options starts Everyplay recording and shows the share replay
        // object.
        Assert.True(Everyplay.isRecording);
        Assert.True(game.shareReplayObject.activeSelf);

        KickOff(game);
        StandStill(game.teamB);
        LooseBall();
        Ball.thisRigidbody.isKinematic = true;
        // The frozen ball is outside the camera's limits. The rig heads for (34, 0.3, 67) and
        // halves its distance within 4 s; after 20 s it stays within x 30 to 34.5 and z 60 to
        // 67.5.
        Ball.transform.position = new Vector3(40, 0.3f, 80);
        Transform rig = GameObject.FindWithTag("CameraControl").transform;
        float before = Vector3.Distance(rig.position, new Vector3(34, 0.3f, 67));
        Scenes.Play(4);
        Assert.True(Vector3.Distance(rig.position, new Vector3(34, 0.3f, 67)) < before / 2);
        Scenes.Play(20);
        Assert.InRange(rig.position.x, 30, 34.5f);
        Assert.InRange(rig.position.z, 60, 67.5f);

        // Sharing fills the replay's metadata from the score, both team names and the camera's
        // name.
        Camera.main.GetComponent<EveryplayManager>().ShareReplay();
        Assert.Equal(game.teamAScore + " - " + game.teamBScore, Everyplay.metadata["score"]);
        Assert.Equal(game.teamA.teamName, Everyplay.metadata["player_team"]);
        Assert.Equal(game.teamB.teamName, Everyplay.metadata["cpu_team"]);
        Assert.Equal("Default", Everyplay.metadata["camera"]);
    }

    [Fact]
    public void SmallBehavioursOfMenuAndMatch()
    {
        StartGame();
        Light light = Find<Light>("Menu Light");
        Transform stadium = GameObject.Find("Stadium").transform;
        Transform ball = GameObject.Find("MenuBall").transform;
        float intensity = light.intensity, radius = Vector3.Distance(light.transform.position, stadium.position);
        Vector3 lightPosition = light.transform.position;
        Quaternion spin = ball.rotation;
        Scenes.Play(1);
        // Over one second, 30 frames, the menu light brightens by 0.0015 a frame and circles the
        // stadium at a fixed radius, while the menu ball spins.
        Assert.Equal(intensity + 30 * 0.0015f, light.intensity, 3);
        Assert.Equal(radius, Vector3.Distance(light.transform.position, stadium.position), 3);
        Assert.NotEqual(lightPosition, light.transform.position);
        Assert.NotEqual(spin, ball.rotation);

        GameLogic game = StartMatch();
        Transform crowd = GameObject.Find("Crowd").transform;
        // The crowd is made of six children, with the parent's own sprite hidden. An fps label is
        // drawn.
        Assert.Equal(6, crowd.childCount);
        Assert.False(crowd.GetComponent<SpriteRenderer>().enabled);
        Scenes.Play(1);
        Assert.Contains("fps", GUI.lastLabel);

        // PlaySound(3, 0) puts clip 3 on the AudioSource and plays it.
        game.GetComponent<AudioManager>().PlaySound(3, 0);
        Assert.Equal(game.GetComponent<AudioManager>().audioClip[3], game.GetComponent<AudioSource>().clip);
        Assert.True(game.GetComponent<AudioSource>().isPlaying);

        SupportSpot spot = game.teamA.supportSpots[0].GetComponent<SupportSpot>();
        // After 3.1 s, the support spot's scale x is 0.4, coming from a pass score of 0.5 and a
        // distance of 0.8.
        spot.safePassScore = 0.5f;
        spot.distanceAway = 0.8f;
        Scenes.Play(3.1f);
        Assert.Equal(0.4f, spot.transform.localScale.x, 3);

        HUD hud = Find<HUD>("PauseButton");
        hud.topHud[0].topAnchor.absolute = 10;
        // iOSResize overwrites the first top element's anchor with -32 absolute and 1 relative,
        // replacing the 10 set just before. It also sets the second element's bottom anchor to
        // -42.
        hud.iOSResize();
        Assert.Equal(-32, hud.topHud[0].topAnchor.absolute);
        Assert.Equal(1, hud.topHud[0].topAnchor.relative);
        Assert.Equal(-42, hud.topHud[1].bottomAnchor.absolute);
    }
}
