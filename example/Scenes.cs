// The engine's part that Unity's editor data would play: builds the scenes "Main Menu",
// "Reduce draw calls" and "Tutorial" and the prefabs the scripts load, as blank placeholders with
// the names, tags, layers, components and inspector links that the scripts look up. Frame() plays
// one frame: the contacts and motion that Unity's physics would report, then the scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Every frame advances time by this step, so 30 frames make one second.
    /// </summary>
    public const float FrameTime = 1f / 30;

    public static void Register()
    {
        Engine.Reset();
        // Scenes are built by these delegates on each LoadScene, not here, and both match scenes
        // share one builder.
        Engine.RegisterScene("Main Menu", BuildMainMenu);
        Engine.RegisterScene("Reduce draw calls", BuildMatch);
        Engine.RegisterScene("Tutorial", BuildMatch);
        // Prefabs loaded by path: the head carries a 3-material renderer on a HumanMale child,
        // like the player's body.
        Engine.RegisterResource("Prefabs/PlayerHead", Engine.Asset(() =>
        {
            GameObject head = new GameObject("PlayerHead");
            Renderer(Child(head, "HumanMale"), 3);
            return head;
        }));
        Engine.RegisterResource("Prefabs/BloodDecal", Engine.Asset(() => new GameObject("BloodDecal")));
    }

    // ---- helpers ----

    static GameObject Child(GameObject parent, string name, string tag = "Untagged", bool active = true)
    {
        // A null parent leaves the object at the scene root; an inactive object is switched off
        // only after it is parented.
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform);
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject At(GameObject go, float x, float y, float z)
    {
        // Sets the world position and returns the same object, so the call can wrap Child.
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static UILabel Label(GameObject parent, string name, string text = "")
    {
        UILabel label = Child(parent, name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static UILabel Input(GameObject parent, string name)
    {
        UILabel label = Label(parent, name);
        // A label with a UIInput on the same object, for the editor's text fields.
        label.gameObject.AddComponent<UIInput>();
        return label;
    }

    static Renderer Renderer(GameObject go, int materials)
    {
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        // One new material per slot, so materials.Length equals the count given: 3 for bodies, 1
        // for the pitch.
        renderer.materials = Enumerable.Range(0, materials).Select(i => new Material()).ToArray();
        return renderer;
    }

    static T Trigger<T>(GameObject go) where T : Collider, new()
    {
        T collider = go.AddComponent<T>();
        // Marks the collider as a trigger, so Contacts reports it through OnTrigger messages
        // instead of OnCollisionEnter.
        collider.isTrigger = true;
        return collider;
    }

    /// <summary>
    /// Each call makes a new root object named GAv4, so the menu and each match get their own.
    /// </summary>
    static GoogleAnalyticsV4 Analytics() { return Child(null, "GAv4").AddComponent<GoogleAnalyticsV4>(); }

    // ---- Main Menu ----

    static void BuildMainMenu()
    {
        Child(null, "GameControl", "GameControl").AddComponent<GameControl>();
        Child(null, "Main Camera", "MainCamera").AddComponent<Camera>();
        GameObject uiRoot = Child(null, "UI Root");
        uiRoot.AddComponent<AudioSource>();
        uiRoot.AddComponent<MenuSound>();

        GameObject stadium = Child(null, "Stadium");
        Rotator rotator = Child(stadium, "MenuBall").AddComponent<Rotator>();
        GameObject light = At(Child(null, "Menu Light"), 10, 5, 0);
        light.AddComponent<Light>().intensity = 0.5f;
        MenuAmbientLight ambient = light.AddComponent<MenuAmbientLight>();
        ambient.lightIntensity = true;
        ambient.lightRotation = true;
        ambient.objectToRotateAround = stadium.transform;

        // All eight screens start inactive under UI Root, and the indexes used below follow this
        // order, from 0 for the main menu to 7 for the league team selection.
        GameObject[] screens = new[] { "MainMenuScreen", "LeagueScreen", "EditorScreen", "StoreScreen", "OptionsScreen", "SplashScreen", "TeamSelectionScreen", "LeagueTeamSelectionScreen" }
            .Select(name => Child(uiRoot, name, "Untagged", false)).ToArray();

        OptionLogic options = Child(null, "OptionLogic", "OptionLogic").AddComponent<OptionLogic>();
        // The option labels sit on the options screen, index 4.
        options.labelShadow = Label(screens[4], "ShadowLabel");
        options.labelGameLength = Label(screens[4], "GameLengthLabel");
        options.labelRecording = Label(screens[4], "RecordingLabel");

        Label(screens[0], "Tutorial", "TUTORIAL");
        Label(screens[0], "Play", "PLAY");

        LeagueLogic league = screens[1].AddComponent<LeagueLogic>();
        league.upcomingFixtures = new List<int>();
        league.previousFixtures = new List<int>();
        foreach (string name in new[] { "PlayerTeam", "OpponentTeam", "VS", "Play Match", "Restart League", "LeagueMessage", "League Section Heading" }) Label(screens[1], name);
        // Ten table rows of seven labels each, named Team1 to TeamPoints10, followed by five
        // result labels.
        for (int i = 1; i <= 10; i++)
        {
            foreach (string name in new[] { "Team", "TeamName", "PlayedTeam", "TeamWon", "TeamDraw", "TeamLost", "TeamPoints" }) Label(screens[1], name + i);
        }
        for (int i = 1; i <= 5; i++) Label(screens[1], "Result" + i);

        EditorLogic editor = screens[2].AddComponent<EditorLogic>();
        editor.audioSource = screens[2].AddComponent<AudioSource>();
        editor.teamLabel = Input(screens[2], "TeamNameInput");
        // Five player name inputs, PlayerInput1 to PlayerInput5.
        editor.playerLabels = Enumerable.Range(1, 5).Select(i => Input(screens[2], "PlayerInput" + i)).ToArray();
        editor.IABLabel = Label(screens[2], "IABLabel");

        GoogleIABEventListener listener = screens[3].AddComponent<GoogleIABEventListener>();
        IABUIManager store = screens[3].AddComponent<IABUIManager>();
        // The store manager and its event listener point at each other, and both live on the store
        // screen.
        store.googleIABEventListener = listener;
        store.puchaseBtn = Label(screens[3], "PurchaseLabel");
        listener.iABUIManager = store;

        screens[5].AddComponent<SplashScreen>().screenRes = Label(screens[5], "ScreenRes");

        TeamSelection teamSelection = screens[6].AddComponent<TeamSelection>();
        teamSelection.teamLabel = Label(screens[6], "TeamLabel");
        Label(screens[6], "Play Match 1", "PLAY MATCH");
        TeamSelection leagueSelection = screens[7].AddComponent<TeamSelection>();
        leagueSelection.teamLabel = Label(screens[7], "LeagueTeamLabel");

        PlayBtn menu = Child(null, "MenuLogic").AddComponent<PlayBtn>();
        // PlayBtn gets the same array, so the screen indexes here match the ones it uses.
        menu.menuScreens = screens;
        menu.storeMessage = Child(uiRoot, "StoreMessage", "Untagged", false);
        menu.url = "https://twitter.com/BloodSportGame";
        menu.teamSelection = teamSelection;
        menu.teamSelectionLeague = leagueSelection;
        menu.leagueLogic = league;
        menu.googleAnalytics = Analytics();
        menu.storeBtn = Child(screens[0], "StoreButton");
        // Closes the loop: the league logic reaches back to the menu logic that holds it.
        league.menuLogic = menu;
    }

    // ---- match: "Reduce draw calls" and "Tutorial" ----

    static void BuildMatch()
    {
        Child(null, "PitchMarking");
        GameObject pitchRoot = Child(null, "Football Pitch");
        // The pitch is centred at (18, 0, 35) and scaled 36 along x and 70 along z.
        GameObject pitch = At(Child(pitchRoot, "Pitch", "Pitch"), 18, 0, 35);
        pitch.transform.localScale = new Vector3(36, 1, 70);
        Renderer(pitch, 1);
        FootballPitch footballPitch = pitchRoot.AddComponent<FootballPitch>();
        footballPitch.AIRegions = Child(pitchRoot, "AIRegions");
        footballPitch.supportRegionsTeamA = Child(pitchRoot, "SupportSpotsTeamA");
        footballPitch.supportRegionsTeamB = Child(pitchRoot, "SupportSpotsTeamB");

        // The ball starts at the camera rig's point; its height of 0.3 is its radius and the floor
        // level that Move keeps loose bodies above.
        GameObject ball = At(Child(null, "SoccerBall", "SoccerBall"), 12, 0.3f, 29);
        ball.AddComponent<Rigidbody>();
        CapsuleCollider ballCollider = ball.AddComponent<CapsuleCollider>();
        ballCollider.radius = 0.3f;
        // A height of twice the radius makes the capsule a sphere of 0.3 m.
        ballCollider.height = 0.6f;
        ball.AddComponent<BallBehavior>();

        GameObject rig = At(Child(null, "CameraControl", "CameraControl"), 12, 0, 29);
        GameObject cameraObject = Child(rig, "Main Camera", "MainCamera");
        cameraObject.AddComponent<Camera>();
        // GameLogic, audio, touch input and the replay manager share the MainCamera-tagged object,
        // so Camera.main.GetComponent reaches each of them.
        GameLogic gameLogic = cameraObject.AddComponent<GameLogic>();
        // Eight audio clips, named Clip0 to Clip7.
        cameraObject.AddComponent<AudioManager>().audioClip = Enumerable.Range(0, 8).Select(i => new AudioClip { name = "Clip" + i }).ToArray();
        cameraObject.AddComponent<AudioSource>();
        cameraObject.AddComponent<TouchInputHolder>();
        cameraObject.AddComponent<EveryplayManager>();
        FollowTransform follow = rig.AddComponent<FollowTransform>();
        follow.mainCamera = cameraObject;

        Child(null, "OptionLogic", "OptionLogic").AddComponent<OptionLogic>();

        SoccerTeam teamA = Team("TeamA", "BlueTeam", ball);
        SoccerTeam teamB = Team("TeamB", "RedTeam", ball);
        // Team A is the side that is not PC-controlled and starts with the ball; team B keeps its
        // default isPC.
        teamA.isPC = false;
        teamA.hasTheBall = true;
        // Each team aims at the other's goal: A at GoalB on z 63, and B at GoalA on z -4.
        teamA.targetGoal = Goal("GoalB", "TeamB", 63).transform;
        teamB.targetGoal = Goal("GoalA", "TeamA", -4).transform;
        // a goal switches off both goals' triggers until the ball is back in play
        BoxCollider[] goalTriggers = { teamA.targetGoal.GetComponent<BoxCollider>(), teamB.targetGoal.GetComponent<BoxCollider>() };
        foreach (BoxCollider goal in goalTriggers) goal.GetComponent<GoalTrigger>().hideOnGoal = goalTriggers;
        GameObject stands = Child(null, "Stands");
        // Four boxes 60 m high with their base at y 0: the end stands span z -24 to -4 and 74 to
        // 94, and the side stands span x -46 to -6 and 34 to 74.
        foreach (Vector3[] box in new[] { new[] { new Vector3(12, 30, -14), new Vector3(60, 60, 20) }, new[] { new Vector3(12, 30, 84), new Vector3(60, 60, 20) },
            new[] { new Vector3(-26, 30, 35), new Vector3(40, 60, 140) }, new[] { new Vector3(54, 30, 35), new Vector3(40, 60, 140) } })
        {
            BoxCollider stand = At(Child(stands, "Stand"), box[0].x, box[0].y, box[0].z).AddComponent<BoxCollider>();
            stand.size = box[1];
        }
        // Keepers stand at z 1 and 58, each with its own target point object placed at the same
        // spot.
        Keeper("KeeperA", 1);
        Keeper("KeeperB", 58);

        GameObject hud = Child(null, "HUD");
        gameLogic.timerLabel = Label(hud, "Timer");
        gameLogic.player1Name = Label(hud, "Player1Name");
        gameLogic.score = Label(hud, "Score");
        // The scoreboard labels are scene roots outside the HUD and are not in hudItems.
        foreach (string name in new[] { "ScoreBoardLabelOne", "ScoreBoardLabelTwo", "scoreBoardWinnerOne", "scoreBoardWinnerTwo" }) Label(null, name);

        GameObject pauseButton = Child(hud, "PauseButton");
        HUD pause = pauseButton.AddComponent<HUD>();
        // The pause menu starts inactive, and its camera, restart and exit labels are its
        // children.
        pause.pauseMenu = Child(null, "PauseMenu", "Untagged", false).transform;
        pause.topHud = new[] { Child(hud, "TopHudLeft").AddComponent<UITexture>(), Child(hud, "TopHudRight").AddComponent<UITexture>() };
        UILabel cameraLabel = Label(pause.pauseMenu.gameObject, "ChangeCameraButton");
        ChangeCamera changeCamera = cameraLabel.gameObject.AddComponent<ChangeCamera>();
        changeCamera.label = cameraLabel;
        Label(pause.pauseMenu.gameObject, "RestartButton", "RESTART");
        Label(pause.pauseMenu.gameObject, "ExitButton", "EXIT");

        gameLogic.continueBtn = Child(null, "ContinueButton", "Untagged", false);
        gameLogic.continueBtn.AddComponent<ContinueBtn>();
        gameLogic.shareReplayObject = Child(hud, "ShareReplayButton");
        // hudItems holds the pause button and the three HUD labels; the top HUD textures and the
        // share button are kept apart.
        gameLogic.hudItems = new[] { pauseButton, gameLogic.timerLabel.gameObject, gameLogic.player1Name.gameObject, gameLogic.score.gameObject };
        gameLogic.changeCameraLogic = changeCamera;
        gameLogic.teamA = teamA;
        gameLogic.teamB = teamB;
        gameLogic.followTransform = follow;
        gameLogic.lightNoShadows = Child(null, "LightNoShadows");
        gameLogic.lightNoShadows.AddComponent<Light>();
        gameLogic.lightWithShadows = Child(null, "LightWithShadows");
        gameLogic.lightWithShadows.AddComponent<Light>();
        gameLogic.googleAnalytics = Analytics();
        gameLogic.dirY = 25;
        gameLogic.ballSpeed = 22;
        gameLogic.weaponsFromCrowd = true;
        gameLogic.weapons = new[] { Engine.Asset(() =>
        {
            // the throw switches off the first collider; the bat lands on the second, and is picked up through it
            GameObject bat = new GameObject("Bat") { tag = "Weapon" };
            bat.AddComponent<BoxCollider>().size = new Vector3(0.2f, 1, 0.2f);
            bat.AddComponent<BoxCollider>().size = new Vector3(0.2f, 1, 0.2f);
            bat.AddComponent<Rigidbody>().mass = 2.5f;
            return bat;
        }) };

        // Only bit 8 is set (value 256), so the mask covers layer 8 alone.
        Child(null, "TouchControl").AddComponent<TouchControl>().myLayerMask = 1 << 8;
        Child(null, "FPS").AddComponent<FPSDisplay>();
        GameObject crowd = At(Child(null, "Crowd"), -6, 2, 35);
        crowd.transform.localScale = new Vector3(1, 6, 1);
        crowd.AddComponent<SpriteRenderer>().sprite = new Sprite();
        crowd.AddComponent<CrowdRepeater>();
    }

    static SoccerTeam Team(string name, string tag, GameObject ball)
    {
        SoccerTeam team = Child(null, name, tag).AddComponent<SoccerTeam>();
        // Five player slots, left empty here.
        team.players = new Transform[5];
        // Each team gets its own player asset built around the shared ball, which the head
        // collider needs.
        team.footballPlayer = Engine.Asset(() => Player(ball)).transform;
        return team;
    }

    static GameObject Goal(string name, string goalTeam, float z)
    {
        GameObject goal = At(Child(null, name), 12, 1, z);
        goal.transform.localScale = new Vector3(4, 1, 1);
        Trigger<BoxCollider>(goal).size = new Vector3(2, 3, 2);
        goal.AddComponent<AudioSource>();
        GoalTrigger trigger = goal.AddComponent<GoalTrigger>();
        trigger.goalTeam = goalTeam;
        return goal;
    }

    static void Keeper(string name, float z)
    {
        GameObject keeper = At(Child(null, name), 12, 0, z);
        // The keeper and its target point both start at (12, 0, z).
        keeper.AddComponent<GoalKeeperController>().targetPoint = At(Child(null, name + "Point"), 12, 0, z).transform;
    }

    // the player's animator controller: for each trigger the scripts set, the state it leads to on
    // the base layer or the arm layer, its clip length, and the events of the ground attack clips
    static readonly RuntimeAnimatorController PlayerAnimations = Animations();

    static RuntimeAnimatorController Animations()
    {
        // Start states per layer: Locomotion on the base layer (0) and Idle on the arm layer (1).
        RuntimeAnimatorController controller = new RuntimeAnimatorController { defaultStates = new[] { "Base Layer.Locomotion", "Arms.Idle" } };
        // The layer comes from the path prefix, "Arms." for 1 and anything else for 0; a footLands
        // name adds four events at 0.8, 1.8, 2.8 and 3.8, so GroundAttack's 5 s clip sends
        // StompHit four times.
        void State(string trigger, string fullPath, float length, string footLands = null)
        {
            controller.triggers[trigger] = new AnimatorState
            {
                layer = fullPath.StartsWith("Arms.") ? 1 : 0, fullPath = fullPath, length = length,
                events = footLands == null ? new KeyValuePair<float, string>[0] : new[] { 0.8f, 1.8f, 2.8f, 3.8f }.Select(t => new KeyValuePair<float, string>(t, footLands)).ToArray()
            };
        }
        State("Punch", "Arms.Punch", 0.7f);
        State("SwingBat", "Arms.BatSwing", 0.8f);
        State("PunchedLight", "Arms.HitByPunch", 0.5f);
        State("Punched", "Base Layer.MaleArm|Punched", 5.4f);
        State("PickUp", "Base Layer.Pick Up", 0.6f);
        // PickUp and PickUpM both lead to the same Pick Up state.
        State("PickUpM", "Base Layer.Pick Up", 0.6f);
        State("CatchBall", "Base Layer.CatchBall", 0.55f);
        State("ThrowBall", "Base Layer.ThrowBall", 0.9f);
        State("KickBall", "Base Layer.KickBall", 1.5f);
        State("Tackle", "Base Layer.Tackle", 2.4f);
        State("GroundAttack", "Base Layer.GroundAttack", 5, "StompHit");
        State("GroundAttackWithWeapon", "Base Layer.GroundAttackWithWeapon", 5, "BatGroundHit");
        State("BreakAnimation", "Base Layer.BreakAnimation", 0.2f);
        State("Cheer", "Base Layer.Cheer", 5);
        State("Sad", "Base Layer.Sad", 5);
        // the tackle's curve slides the tackler on 6 m over the clip's first 1.2 s
        controller.triggers["Tackle"].curves["Movement"] = t => Mathf.Clamp01(1 - t / 1.2f);
        return controller;
    }

    // the player prefab that SoccerTeam spawns
    static GameObject Player(GameObject ball)
    {
        GameObject player = new GameObject("Player") { tag = "Player" };
        Animator animator = player.AddComponent<Animator>();
        animator.runtimeAnimatorController = PlayerAnimations;
        player.AddComponent<CharacterController>();
        // Kinematic, so Move leaves players alone.
        player.AddComponent<Rigidbody>().isKinematic = true;
        for (int i = 0; i < 3; i++) player.AddComponent<AudioSource>();
        PlayerVariables variables = player.AddComponent<PlayerVariables>();
        player.AddComponent<Collisions>();
        PCThirdPersonController ai = player.AddComponent<PCThirdPersonController>();
        ai.runSpeed = 6;
        ai.rotateSpeed = 8;
        // The AI controller starts on and the joystick controller off; RagdollController turns the
        // AI back on only while the joystick one is off.
        player.AddComponent<CharacterControllerLogic>().enabled = false;
        player.AddComponent<RagdollController>();

        Renderer(Child(player, "HumanMale"), 3);
        // SwingRightHands finds the right hand by this exact bone path, so renaming any of these
        // bones stops the punch reach.
        GameObject back = Child(Child(Child(player, "MaleArm"), "COG"), "Back");
        At(back, 0, 1.2f, 0);
        GameObject head = At(Child(Child(back, "Neck"), "Head"), 0, 1.7f, 0);
        Child(Child(Child(Child(back, "Shoulder_Left"), "Upperarm_Left"), "Forearm_Left"), "Hand_Left");
        // The hand's rest point (0.4, 1.2, 0.3) is the same point relative to the player that
        // SwingRightHands puts it back to.
        GameObject rightHand = At(Child(Child(Child(Child(back, "Shoulder_Right"), "Upperarm_Right"), "Forearm_Right"), "Hand_Right"), 0.4f, 1.2f, 0.3f);
        Child(Child(player, "Show State"), "StateDebug").AddComponent<GUIText>();
        Child(player, "BlobShadow", "ShadowLow");
        variables.playerControlArrow = Child(player, "ControlArrow", "Untagged", false).transform;
        variables.locatorHud = Child(player, "Locator").AddComponent<LocatorHUD>();
        // The locator HUD starts disabled and the control arrow inactive.
        variables.locatorHud.enabled = false;
        variables.blood = Child(player, "Blood").AddComponent<ParticleSystem>();

        GameObject catchRange = Child(player, "CatchRange", "CatchRange");
        Trigger<SphereCollider>(catchRange).radius = 1;
        // The catch range and its animator link both point back at the player root.
        catchRange.AddComponent<CatchBallCollision>().rootGameObject = player.transform;
        GetAnimator catchAnimator = catchRange.AddComponent<GetAnimator>();
        catchAnimator.animator = animator;
        catchAnimator.rootGameObject = player.transform;

        GameObject ragdoll = Child(player, "Ragdoll", "Ragdoll");
        // A 0.6 by 0.4 by 1.8 trigger, long along z, linked back to the player root through
        // RootGameObject.
        Trigger<BoxCollider>(ragdoll).size = new Vector3(0.6f, 0.4f, 1.8f);
        ragdoll.AddComponent<RootGameObject>().rootGameObject = player.transform;

        GameObject fist = Child(rightHand, "Fist", "Fist");
        // With zero local position, the fist sits on the hand and follows it as SwingRightHands
        // moves it.
        fist.transform.localPosition = Vector3.zero;
        Trigger<SphereCollider>(fist).radius = 0.15f;
        GetAnimator fistAnimator = fist.AddComponent<GetAnimator>();
        fistAnimator.animator = animator;
        fistAnimator.rootGameObject = player.transform;

        GameObject headCollider = Child(head, "HeadCollider");
        headCollider.transform.localPosition = Vector3.zero;
        Trigger<SphereCollider>(headCollider).radius = 0.2f;
        HeadCollision headCollision = headCollider.AddComponent<HeadCollision>();
        headCollision.rootGameObject = player.transform;
        headCollision.ball = ball;
        // The head collider gets the ball and the player's own blood particles.
        headCollision.blood = variables.blood;
        return player;
    }

    // ---- frames ----

    static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    public static void Frame()
    {
        // Contacts run last, so they test this frame's positions of loose bodies and swung hands.
        Engine.Frame(FrameTime, () =>
        {
            Move(Time.deltaTime);
            SwingRightHands();
            Contacts();
        });
    }

    // as the punch and bat swing clips move it: while the arm layer plays Arms.Punch or Arms.BatSwing,
    // the right hand goes out at head height from the body to 1.5 m in front and back over the clip, else it is at rest
    static void SwingRightHands()
    {
        foreach (Animator animator in Object.FindObjectsOfType<Animator>())
        {
            Transform hand = animator.transform.Find("MaleArm/COG/Back/Shoulder_Right/Upperarm_Right/Forearm_Right/Hand_Right");
            // Objects without this bone path, such as the head prefab, and disabled animators, as
            // on downed players, are skipped, so their hand stays where it is.
            if (hand == null || !animator.enabled) continue;
            AnimatorStateInfo arms = animator.GetCurrentAnimatorStateInfo(1);
            bool swinging = arms.IsName("Arms.Punch") || arms.IsName("Arms.BatSwing");
            // Reach peaks mid-clip: a normalizedTime of 0 gives 0.2, 0.5 gives 1.5, and 1 gives
            // 0.2 again.
            float reach = 0.2f + 1.3f * (1 - Mathf.Abs(2 * arms.normalizedTime - 1));
            // The swing point is at head height, 1.7 m, straight ahead.
            hand.position = animator.transform.TransformPoint(swinging ? new Vector3(0, 1.7f, reach) : new Vector3(0.4f, 1.2f, 0.3f));
        }
    }

    public static void Play(float seconds)
    {
        // Runs frames until the summed time reaches the given seconds; 5.2 s is about 156 frames,
        // with one more possible from float rounding in t.
        for (float t = 0; t < seconds; t += FrameTime) Frame();
    }

    // loose bodies fly, bounce off the walls and fall onto the pitch
    static void Move(float dt)
    {
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
        {
            // Kinematic bodies, such as players or a ball reset after a goal, are skipped, and so
            // is any body with a parent.
            if (body.isKinematic || body.transform.parent != null) continue;
            // Gathered force becomes velocity over a fixed 0.02 s step rather than dt, then is
            // cleared; for example, a 10 N push on the 2.5 kg bat adds 0.08 m/s.
            body.velocity += body.force / body.mass * 0.02f;
            body.force = Vector3.zero;
            if (body.useGravity) body.velocity += new Vector3(0, -9.81f * dt, 0);
            // The first enabled collider gives the shape; with none, the body moves by its
            // velocity without wall checks.
            Collider shape = body.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
            Vector3 stopped = Vector3.zero;
            Vector3 position = body.transform.position + (shape ? Physics.WallMotion(shape.bounds, body.velocity * dt, out stopped) : body.velocity * dt);
            // Each axis that WallMotion reports as stopped reverses at half speed, so a velocity
            // of (4, 0, -6) stopped on z becomes (4, 0, 3).
            body.velocity = Vector3.Scale(body.velocity, new Vector3(stopped.x > 0 ? -0.5f : 1, stopped.y > 0 ? -0.5f : 1, stopped.z > 0 ? -0.5f : 1));
            // The floor is at 0.3: landing removes vertical speed and cuts horizontal speed by 5%
            // each frame on the ground, so a 10 m/s roll drops to 9.5 m/s.
            if (position.y < 0.3f)
            {
                position.y = 0.3f;
                body.velocity = new Vector3(body.velocity.x * 0.95f, 0, body.velocity.z * 0.95f);
            }
            body.transform.position = position;
        }
    }

    // the Rigidbody a collider moves with (its own object's or a parent's), else the collider itself
    static Object Body(Collider c)
    {
        // Walks up the parents to the nearest Rigidbody, so a player's fist, head, catch range and
        // ragdoll all map to the same body.
        for (Transform t = c.transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>()) return t.GetComponent<Rigidbody>();
        // With no Rigidbody, the root transform stands for the body, so parts of one hierarchy
        // without a body share it.
        return c.transform.root;
    }

    // what Unity's physics reports: trigger enter, stay and exit, and collisions between solid colliders
    static void Contacts()
    {
        // Only enabled colliders take part, so a switched-off ball or bat collider gets no
        // contacts, and a trigger pair that drops out this way gets OnTriggerExit below.
        Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
        Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
        Object[] bodies = colliders.Select(Body).ToArray();
        HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                // Pairs on one body are skipped, so a player's fist never touches his own head;
                // contact is tested by bounds overlap only.
                if (bodies[i] == bodies[j] || !bounds[i].Intersects(bounds[j])) continue;
                now.Add((a, b));
                bool entered = !touching.Contains((a, b));
                // If either collider is a trigger, both get Enter on the first overlapping frame
                // and Stay on every frame after.
                if (a.isTrigger || b.isTrigger)
                {
                    string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
                    a.SendMessage(message, b);
                    b.SendMessage(message, a);
                }
                else if (entered && (a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()))
                {
                    // Solid pairs get OnCollisionEnter once, on first contact, and only if one of
                    // the two colliders' own objects has a Rigidbody.
                    a.SendMessage("OnCollisionEnter", new Collision(b));
                    b.SendMessage("OnCollisionEnter", new Collision(a));
                }
            }
        }
        // Pairs that stopped touching get OnTriggerExit if a trigger was involved and neither
        // collider was destroyed; solid pairs get no exit message.
        foreach ((Collider a, Collider b) in touching)
        {
            if (now.Contains((a, b)) || !a || !b || !(a.isTrigger || b.isTrigger)) continue;
            a.SendMessage("OnTriggerExit", b);
            b.SendMessage("OnTriggerExit", a);
        }
        // This frame's pairs become the set that the next frame compares against.
        touching.Clear();
        touching.UnionWith(now);
    }
}
