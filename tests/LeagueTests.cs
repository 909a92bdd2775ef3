/*
 * Drives league mode through the main menu: StartLeague buys the full version, picks the second
 * team and stores the league screen's LeagueLogic in the league field, which the tests then read.
 * PlayRound stands in for a played match by putting scores into GameControl and reopening the
 * league screen. Results are then checked through the table's labels. Calling Scenes.Register and
 * StartGame again restarts the game on the same data folder, which checks what was saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LeagueTests : GameTest
{
    LeagueLogic league;

    // the league screen with the second team chosen
    PlayBtn StartLeague()
    {
        PlayBtn menu = StartGame();
        BuyFullVersion();
        menu.LoadLeague();
        Assert.True(Shown("LeagueTeamSelectionScreen"));
        // One NextTeam moves the choice to the second team, which the tests expect to be "Beasts".
        Find<TeamSelection>("LeagueTeamSelectionScreen").NextTeam();
        menu.ChooseLeagueTeam();
        menu.LoadLeague();
        league = Find<LeagueLogic>("LeagueScreen");
        return menu;
    }

    // a round's result handed back as the match scene does, then the league screen shown again
    void PlayRound(PlayBtn menu, int playerScore, int cpuScore)
    {
        Control.playerScore = playerScore;
        Control.cpuScore = cpuScore;
        Control.gameMode = "league";
        menu.LoadLeague();
    }

    /// <summary>
    /// Gives the 1-based table row (1 to 10) whose TeamName label is the team, and throws if none
    /// matches. Rows are sorted by points, so a team's row can move after each round and must be
    /// looked up again.
    /// </summary>
    int Row(string team)
    {
        return Enumerable.Range(1, 10).First(i => Text("TeamName" + i) == team);
    }

    [Fact]
    public void LeagueMatchResultUpdatesTheTableAndIsSaved()
    {
        PlayBtn menu = StartLeague();
        Assert.Equal("Beasts", Text("PlayerTeam"));
        string opponent = Text("OpponentTeam");
        Assert.NotEqual("Beasts", opponent);

        league.StartNextGame();
        Assert.Equal("Reduce draw calls", Engine.sceneName);
        Assert.Equal("league", Control.gameMode);
        Scenes.Frame();
        GameLogic game = Camera.main.GetComponent<GameLogic>();
        Assert.Equal(opponent, game.teamB.teamName);
        game.teamAScore = 2;
        // EndOfMatch followed by the continue button's OnClick hands the result back to the menu
        // scene: a 2-0 win is expected to give played 1, won 1 and 3 points.
        game.EndOfMatch(string.Empty);
        game.continueBtn.SendMessage("OnClick");

        Assert.Equal("Main Menu", Engine.sceneName);
        Assert.True(Shown("LeagueScreen"));
        Assert.Equal("2 - 0", Text("Result1"));
        Assert.Equal("Beasts", Text("Team1"));
        Assert.Equal(opponent, Text("Team2"));
        int row = Row("Beasts");
        Assert.Equal(new[] { "1", "1", "0", "0", "3" }, new[] { "PlayedTeam", "TeamWon", "TeamDraw", "TeamLost", "TeamPoints" }.Select(c => Text(c + row)));
        Assert.Equal("0", Text("TeamPoints" + Row(opponent)));
        Assert.Equal("1", Text("TeamLost" + Row(opponent)));

        // A fresh start on the same data folder must show the saved table and the last result.
        Scenes.Register();
        StartGame().LoadLeague();
        Assert.True(Shown("LeagueScreen"));
        Assert.Equal("3", Text("TeamPoints" + Row("Beasts")));
        Assert.Equal("2 - 0", Text("Result1"));
    }

    [Fact]
    public void NineRoundsMeetEveryTeamOnceThenTheLeagueEnds()
    {
        PlayBtn menu = StartLeague();
        HashSet<(int, int)> pairs = new HashSet<(int, int)>();
        for (int round = 0; round < 9; round++)
        {
            List<int> fixtures = league.upcomingFixtures;
            Assert.Equal(10, fixtures.Distinct().Count());
            // The chosen second team, index 1, is expected to head the fixture list every round.
            Assert.Equal(1, fixtures[0]);
            // Each consecutive pair of entries is one match. It is stored as (min, max), so the
            // order within the pair doesn't matter, and Add fails on a repeat meeting. Nine rounds
            // of five matches gives 45, which is every pairing of 10 teams once.
            for (int i = 0; i < 10; i += 2) Assert.True(pairs.Add((System.Math.Min(fixtures[i], fixtures[i + 1]), System.Math.Max(fixtures[i], fixtures[i + 1]))));
            Assert.False(Find<UILabel>("LeagueMessage").enabled);
            PlayRound(menu, 1, 0);
        }
        Assert.Equal(45, pairs.Count);

        int row = Row("Beasts");
        Assert.Equal(1, row);
        // Nine wins at 3 points each give 27.
        Assert.Equal(new[] { "9", "9", "27" }, new[] { "PlayedTeam", "TeamWon", "TeamPoints" }.Select(c => Text(c + row)));
        int[] points = Enumerable.Range(1, 10).Select(i => int.Parse(Text("TeamPoints" + i))).ToArray();
        Assert.Equal(points.OrderByDescending(p => p), points);
        Assert.True(Find<UILabel>("LeagueMessage").enabled);
        Assert.Equal("You have won the league!", Text("LeagueMessage"));
        Assert.Equal("CONGRATULATIONS", Text("League Section Heading"));
        Assert.True(Find<UILabel>("Restart League").enabled);

        league.RestartLeague();
        Assert.True(Shown("LeagueTeamSelectionScreen"));
        Assert.Equal(99, league.playerTeamSelected);
        // Each table row has 6 cells in row-major order, so cell % 6 == 0 skips the first column
        // of each row and every other cell must be reset to 0.
        Assert.All(league.leagueTable.Cast<int>().Where((value, cell) => cell % 6 != 0), value => Assert.Equal(0, value));

        // at the next start, a team chosen for the new league is kept and saved
        for (int start = 0; start < 2; start++)
        {
            Scenes.Register();
            menu = StartGame();
            menu.LoadLeague();
            if (start == 0)
            {
                Assert.True(Shown("LeagueTeamSelectionScreen"));
                Find<TeamSelection>("LeagueTeamSelectionScreen").NextTeam();
                Find<TeamSelection>("LeagueTeamSelectionScreen").NextTeam();
                menu.ChooseLeagueTeam();
                menu.LoadLeague();
            }
            Assert.True(Shown("LeagueScreen"));
            Assert.Equal("Vikings", Text("PlayerTeam"));
            Assert.All(Enumerable.Range(1, 10), i => Assert.Equal("0", Text("PlayedTeam" + i)));
        }
    }

    [Fact]
    public void DrawsAndLossesScoreAndAWinlessLeagueFails()
    {
        PlayBtn menu = StartLeague();
        string opponent = Text("OpponentTeam");
        PlayRound(menu, 1, 1);
        Assert.Equal(new[] { "1", "1" }, new[] { "TeamDraw", "TeamPoints" }.Select(c => Text(c + Row("Beasts"))));
        Assert.Equal(new[] { "1", "1" }, new[] { "TeamDraw", "TeamPoints" }.Select(c => Text(c + Row(opponent))));

        opponent = Text("OpponentTeam");
        int before = int.Parse(Text("TeamPoints" + Row(opponent)));
        PlayRound(menu, 0, 2);
        Assert.Equal("1", Text("TeamLost" + Row("Beasts")));
        Assert.Equal(before + 3, int.Parse(Text("TeamPoints" + Row(opponent))));
        // Rounds 2 to 8 are seven more losses, so the points stay at the 1 from the opening draw
        // and no match is won.
        for (int round = 2; round < 9; round++) PlayRound(menu, 0, 1);
        Assert.Equal("1", Text("TeamPoints" + Row("Beasts")));
        Assert.Equal("You failed to win the league!", Text("LeagueMessage"));
        Assert.Equal("TRY AGAIN", Text("League Section Heading"));
    }

    [Fact]
    public void LeagueFileInAnotherFormatIsIgnored()
    {
        // A save whose contents don't match the league format must lead to team selection without
        // any exception.
        File.WriteAllText(DataFile("leagueData.dat"), "an older save");
        PlayBtn menu = StartGame();
        BuyFullVersion();
        menu.LoadLeague();
        Assert.True(Shown("LeagueTeamSelectionScreen"));
        Assert.Empty(Engine.Exceptions);
    }
}
