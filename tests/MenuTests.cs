/*
 * Checks the menu scene: the splash screen, the screen each menu button opens, the store message
 * that gates league and editor, team selection, options, team editing and buying the full version.
 * Options and teams are saved to data files. Scenes.Register followed by StartGame begins a fresh
 * start, so the tests see what a new start reads back. The expected names follow GameControl's
 * lists: ten teams, with Warriors at index 0 and Juggernauts at 9, and five player names per team,
 * fifty in all.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartUpShowsTheSplashThenTheMainMenuAndKeepsGameControl()
    {
        Engine.LoadScene("Main Menu");
        Assert.True(Shown("SplashScreen"));
        // The splash screen stays up for between 4.9 and 5.1 seconds.
        Scenes.Play(4.9f);
        Assert.False(Shown("MainMenuScreen"));
        Scenes.Play(0.2f);
        Assert.True(Shown("MainMenuScreen"));
        Assert.False(Shown("SplashScreen"));
        Assert.Equal("Warriors", Control.teamNames[0]);
        Assert.Equal("Hall", Control.playerNames[49]);

        // Loading the menu scene again keeps the same GameControl, and only one object is tagged
        // GameControl afterwards.
        GameControl kept = Control;
        Engine.LoadScene("Main Menu");
        Assert.Same(kept, Control);
        Assert.Single(GameObject.FindGameObjectsWithTag("GameControl"));
        Assert.True(Shown("MainMenuScreen"));
        Assert.True(Find<AudioSource>("UI Root").isPlaying);
    }

    [Fact]
    public void MenuButtonsOpenTheirScreensAndEscapeGoesBack()
    {
        PlayBtn menu = StartGame();
        menu.LoadTeamSelection();
        Assert.True(Shown("TeamSelectionScreen"));
        Assert.False(Shown("MainMenuScreen"));
        // Escape from a sub-screen returns to the main menu.
        PressEscape();
        Assert.True(Shown("MainMenuScreen"));

        menu.LoadOptions();
        Assert.True(Shown("OptionsScreen"));
        menu.LoadStore();
        Assert.True(Shown("StoreScreen"));
        menu.LoadLeagueTeamSelection();
        Assert.True(Shown("LeagueTeamSelectionScreen"));

        // Twitter opens the menu's url and Everyplay opens its game feed, and both show up in the
        // captured output.
        string output = Output(() => { menu.LoadTwitter(); menu.ShowEveryplay(); });
        Assert.Contains("OpenURL: " + menu.url, output);
        Assert.Contains("/feed/game", output);
    }

    [Fact]
    public void FullVersionGatesLeagueAndEditorBehindTheStoreMessage()
    {
        PlayBtn menu = StartGame();
        menu.LoadEditor();
        // Without the full version, the editor and league buttons show the store message instead.
        // While it shows, no other menu button opens its screen.
        Assert.True(menu.storeMessage.activeSelf);
        Assert.False(Shown("EditorScreen"));
        menu.LoadLeague();
        Assert.False(Shown("LeagueScreen"));
        menu.LoadOptions();
        menu.LoadTeamSelection();
        menu.LoadStore();
        Assert.True(Shown("MainMenuScreen"));

        // Once the message is hidden, the buttons work again.
        menu.HideStoreMessage();
        menu.LoadOptions();
        Assert.True(Shown("OptionsScreen"));

        // After BuyFullVersion the editor opens and no message appears.
        BuyFullVersion();
        menu.LoadEditor();
        Assert.True(Shown("EditorScreen"));
        Assert.False(menu.storeMessage.activeSelf);
    }

    [Fact]
    public void QuickMatchTakesTheChosenTeamAgainstAnotherCpuTeam()
    {
        PlayBtn menu = StartGame();
        menu.LoadTeamSelection();
        TeamSelection selection = Find<TeamSelection>("TeamSelectionScreen");
        // The team list wraps: back from Warriors is Juggernauts, and forward from Warriors is
        // Beasts at index 1.
        selection.PrevTeam();
        Assert.Equal("Juggernauts", Text("TeamLabel"));
        selection.NextTeam();
        Assert.Equal("Warriors", Text("TeamLabel"));
        selection.NextTeam();
        Assert.Equal("Beasts", Text("TeamLabel"));

        menu.StartQuickMatch();
        // A quick match loads the Reduce draw calls scene. The chosen team plays as team A, and
        // the CPU team's index is not the player's index 1.
        Assert.Equal("Reduce draw calls", Engine.sceneName);
        Assert.Equal("quickmatch", Control.gameMode);
        Assert.Equal("Beasts", Control.playerTeam);
        Assert.NotEqual(1, Control.cpuTeamIndex);
        Assert.Equal(Control.teamNames[Control.cpuTeamIndex], Control.cpuTeam);
        Scenes.Frame();
        GameLogic game = Camera.main.GetComponent<GameLogic>();
        Assert.Equal("Beasts", game.teamA.teamName);
        Assert.Equal(Control.cpuTeam, game.teamB.teamName);
    }

    [Fact]
    public void TeamSelectionOpenedAgainActsOnTheTeamItShows()
    {
        PlayBtn menu = StartGame();
        menu.LoadTeamSelection();
        // Reopened, the screen shows Warriors again, and the match uses index 0 rather than the
        // Juggernauts picked before Escape.
        Find<TeamSelection>("TeamSelectionScreen").PrevTeam();
        PressEscape();
        menu.LoadTeamSelection();
        Assert.Equal("Warriors", Text("TeamLabel"));
        menu.StartQuickMatch();
        Assert.Equal(0, Control.playerTeamIndex);
        Assert.NotEqual(0, Control.cpuTeamIndex);
    }

    [Fact]
    public void TutorialPlaysTheFirstTwoTeamsWithAFiftyMinuteClock()
    {
        // The tutorial pits Warriors against Beasts with a fifty-minute clock.
        StartGame().StartTutorial();
        Scenes.Frame();
        GameLogic game = Camera.main.GetComponent<GameLogic>();
        Assert.Equal("Tutorial", Engine.sceneName);
        Assert.Equal("tutorial", Control.gameMode);
        Assert.Equal("Warriors", game.teamA.teamName);
        Assert.Equal("Beasts", game.teamB.teamName);
        Assert.Equal("50:00", Text("Timer"));
    }

    [Fact]
    public void OptionsChangeTheirLabelsAndAreReadBackOnTheNextStart()
    {
        PlayBtn menu = StartGame();
        menu.LoadOptions();
        OptionLogic options = Find<OptionLogic>("OptionLogic");
        // The defaults are low detail shadows, three minutes and recording off; one press of each
        // moves it on.
        Assert.Equal(new[] { "Low detail", "3 Minutes", "Off" }, new[] { Text("ShadowLabel"), Text("GameLengthLabel"), Text("RecordingLabel") });
        options.IncrementOptionShadow();
        options.IncrementOptionGameLength();
        options.IncrementOptionRecording();
        options.IncrementOptionCamera();
        Assert.Equal(new[] { "High detail", "4 Minutes", "On" }, new[] { Text("ShadowLabel"), Text("GameLengthLabel"), Text("RecordingLabel") });
        options.SaveOptions();
        Assert.True(File.Exists(DataFile("playerData.dat")));

        // Register and StartGame begin a new start, which reads the saved playerData.dat back,
        // camera option 1 included.
        Scenes.Register();
        StartGame().LoadOptions();
        Assert.Equal(new[] { "High detail", "4 Minutes", "On" }, new[] { Text("ShadowLabel"), Text("GameLengthLabel"), Text("RecordingLabel") });
        Assert.Equal(1, Find<OptionLogic>("OptionLogic").optCamera);
    }

    [Fact]
    public void OptionButtonsWrapAround()
    {
        StartGame().LoadOptions();
        OptionLogic options = Find<OptionLogic>("OptionLogic");
        // Four game-length presses wrap from three minutes to two. Two shadow presses go Low,
        // High, None, and two recording presses return to Off.
        for (int i = 0; i < 4; i++) options.IncrementOptionGameLength();
        Assert.Equal("2 Minutes", Text("GameLengthLabel"));
        options.IncrementOptionShadow();
        options.IncrementOptionShadow();
        Assert.Equal("None", Text("ShadowLabel"));
        options.IncrementOptionCamera();
        Assert.Equal(1, options.optCamera);
        options.IncrementOptionRecording();
        options.IncrementOptionRecording();
        Assert.Equal("Off", Text("RecordingLabel"));
    }

    [Fact]
    public void TeamEditorSavesNamesThatTheNextMatchShows()
    {
        PlayBtn menu = StartGame();
        BuyFullVersion();
        menu.LoadEditor();
        EditorLogic editor = Find<EditorLogic>("EditorScreen");
        // Back from Warriors is Juggernauts, whose player 1 is Carey. Two steps forward is Beasts,
        // whose player 1 is Smith.
        Assert.Equal("Warriors", Text("TeamNameInput"));
        editor.PrevTeam();
        Assert.Equal("Juggernauts", Text("TeamNameInput"));
        Assert.Equal("Carey", Text("PlayerInput1"));
        editor.NextTeam();
        editor.NextTeam();
        Assert.Equal("Smith", Text("PlayerInput1"));

        Find<UIInput>("TeamNameInput").value = "Butchers";
        Find<UIInput>("PlayerInput1").value = "Crusher";
        // MySubmit saves the edited Beasts entry to teamData.dat. The clear methods then bring
        // back the saved names over the unsaved typing.
        editor.MySubmit();
        Assert.True(File.Exists(DataFile("teamData.dat")));
        Find<UIInput>("TeamNameInput").value = "typo";
        Find<UIInput>("PlayerInput1").value = "typo";
        editor.ClearTextTeamName();
        editor.ClearTextPlayer1();
        Assert.Equal("Butchers", Text("TeamNameInput"));
        Assert.Equal("Crusher", Text("PlayerInput1"));

        Scenes.Register();
        menu = StartGame();
        menu.LoadTeamSelection();
        // After a new start, the renamed team sits where Beasts was, one step forward from
        // Warriors, and its first player's name reaches the match.
        Find<TeamSelection>("TeamSelectionScreen").NextTeam();
        Assert.Equal("Butchers", Text("TeamLabel"));
        menu.StartQuickMatch();
        Scenes.Frame();
        Assert.Equal("Crusher", Camera.main.GetComponent<GameLogic>().teamA.playerVariables[0].playerName);
    }

    [Fact]
    public void TeamEditorOpenedAgainSavesTheTeamItShows()
    {
        PlayBtn menu = StartGame();
        BuyFullVersion();
        menu.LoadEditor();
        Find<EditorLogic>("EditorScreen").PrevTeam();
        PressEscape();
        menu.LoadEditor();
        // Reopened, the editor shows Warriors again and saves to index 0. Juggernauts stays at 9,
        // with Carey at name 45.
        Assert.Equal("Warriors", Text("TeamNameInput"));
        Find<UIInput>("TeamNameInput").value = "Wolves";
        Find<EditorLogic>("EditorScreen").MySubmit();
        Assert.Equal("Wolves", Control.teamNames[0]);
        Assert.Equal("Juggernauts", Control.teamNames[9]);
        Assert.Equal("Carey", Control.playerNames[45]);
    }

    [Fact]
    public void SavedTeamsWithoutNamesFallBackToTheDefaults()
    {
        // A saved file with empty name lists must not break loading: the defaults are shown and
        // nothing throws.
        File.WriteAllText(DataFile("teamData.dat"), "{\"teamNames\":[],\"playerNames\":[]}");
        StartGame().LoadTeamSelection();
        Assert.Equal("Warriors", Text("TeamLabel"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StoreSellsTheFullVersionOnlyWhenBillingReportsAPurchase()
    {
        PlayBtn menu = StartGame();
        menu.LoadStore();
        Assert.Equal("BUY FULL VERSION NOW", Text("PurchaseLabel"));
        // Asking to buy changes nothing by itself. Only billing's PurchaseSucceeded for
        // full_version sets the flag, changes the label and writes the flag to playerData.dat.
        Find<IABUIManager>("StoreScreen").PurchaseFullVersion();
        Assert.False(Control.purchasedFullVersion);
        Assert.Equal("BUY FULL VERSION NOW", Text("PurchaseLabel"));

        GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = "full_version" });
        Assert.True(Control.purchasedFullVersion);
        Assert.Equal("YOU OWN THE FULL VERSION", Text("PurchaseLabel"));
        Assert.Contains("\"purchasedFullVersion\":true", File.ReadAllText(DataFile("playerData.dat")));

        // A new start reads the saved purchase and shows the already-owned label.
        Scenes.Register();
        StartGame().LoadStore();
        Assert.Equal("YOU ALREADY OWN THE FULL VERSION", Text("PurchaseLabel"));
    }
}
