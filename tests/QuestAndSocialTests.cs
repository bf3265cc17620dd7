using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// Quests, achievements and leaderboards, shapes, sharing and rate us, as a player meets them.
public class QuestAndSocialTests
{
    // Opens a level (a level tile, or Next on the complete popup), gets past its tutorial and start popup and solves it.
    static string play(Game game, string tap)
    {
        string output = game.run(tap, "wait 2");
        if (output.Contains("[show] TutorialPanel")) output += game.run("tap TutorialPanel.onContinueButtonClicked", "wait 1");
        if (output.Contains("[show] BoardLevelStartPopUp")) output += game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1");
        return output + Moves.solve(game) + game.run("wait 2");
    }

    // The quests tab (its tutorial the first time).
    static string questsTab(Game game)
    {
        string output = game.run("tap MainMenuController.clickOnQuest", "wait 2");
        if (output.Contains("[show] TutorialPanel")) output += game.run("tap TutorialPanel.onContinueButtonClicked", "wait 2");
        return output;
    }

    // A game whose server gives these remote config values.
    static Game withServer(string remoteConfig)
    {
        return Game.withFirebase("{\"remoteConfig\": {" + remoteConfig + "}}");
    }

    [Fact]
    public void questProgressIsSavedAndItsRewardIsClaimedOnceFromTheList()
    {
        Game game = new Game();
        Moves.firstStart(game);
        play(game, "tap UIManager.getClickFromLevel 1001");
        game = game.restart();
        game.run("wait 3");
        Assert.Contains("questProgress: 6/10", questsTab(game));

        play(game, "tap UIManager.getClickFromLevel 1002");
        string finished = play(game, "tap BoardLevelCompletePopUp.onNextButtonClicked");
        Assert.Contains("[show] QuestCompletedPopUp", finished);
        Assert.Contains("[show] BoardLevelCompletePopUp", game.run("tap QuestCompletedPopUp.onOKButtonPressed", "wait 1"));

        game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 3");
        Assert.Contains("questProgress: 10/10", questsTab(game));
        int balance = Moves.menuCoins(game);
        game.run("tap QuestButton#1.onQuestClaimed", "wait 1", "tap QuestButton#1.onQuestClaimed", "wait 1");
        Assert.Equal(balance + 10, Moves.menuCoins(game));
        Assert.EndsWith(";1;1", game.prefString("progression_quests_00001"));
        game.Dispose();
    }

    [Fact]
    public void questFinishedOnTheMenuShowsItsPopUpWhoseClaimPays()
    {
        // the server makes the first quest "visit the help once"
        using (Game game = withServer("\"quest_00001\": \"00001;1;36;hardCurrency-10;1;\""))
        {
            Moves.firstStart(game);
            questsTab(game);
            string help = game.run("tap QuestButton#0.onQuestClaimed", "wait 2");
            Assert.Contains("[show] HelpViewPopUp", help);
            Assert.Contains("[show] QuestCompletedPopUp", help);

            int balance = Moves.menuCoins(game);
            game.run("tap QuestCompletedPopUp.onClaimButtonPressed", "wait 3");
            Assert.Equal(balance + 10, Moves.menuCoins(game));
            Assert.Contains("[facebook] share", game.run("tap QuestCompletedPopUp.onFacebookButtonClicked"));
            Assert.Contains("[hide] QuestCompletedPopUp", game.run("tap QuestCompletedPopUp.onOKButtonPressed", "wait 1"));
        }
    }

    [Fact]
    public void levelResultsAdvanceTheAchievementsAndLeaderboardsAcrossARestart()
    {
        Game game = new Game();
        Moves.firstStart(game);
        Assert.Contains("[social] achievement achievement_first_level 100%", game.all);
        Assert.Contains("[social] achievement achievement_10_normal 10%", game.all);
        game = game.restart();
        game.run("wait 3");
        string output = play(game, "tap UIManager.getClickFromLevel 1001");
        Assert.Contains("[social] achievement achievement_10_normal 20%", output);
        Assert.Contains("[social] score YOUR_LEADERBOARD_WORDS_FOUND_ID 3", output);

        Assert.Contains("achievement_25_levels 8%", game.run("tap UIManager.onTapOnAchievements"));
        Assert.Contains("YOUR_LEADERBOARD_BOARDS_COMPLETED_ID 1", game.run("tap UIManager.onTapOnLeaderboards"));
        game.Dispose();
    }

    [Fact]
    public void theGameCenterAndTheStudiosPagesEachAdvanceTheirVisitQuest()
    {
        // the server makes the first quest a visit of two steps: the game center, then the Facebook, Twitter, Instagram page
        string[] taps = { "onTapOnAchievements", "onTapOnFacebookPage", "onTapOnTwitterPage", "onTapOnInstagramPage" };
        for (int i = 0; i < taps.Length; i++)
        {
            using (Game game = withServer("\"quest_00001\": \"00001;1;" + (39 + i) + ";hardCurrency-10;2;\""))
            {
                Moves.firstStart(game);
                game.run("tap UIManager." + taps[i], "wait 1");
                Assert.Contains("questProgress: 1/2", questsTab(game));
            }
        }
    }

    [Fact]
    public void completingThePacksLastLevelUnlocksItsShapeWhoseRewardIsClaimed()
    {
        // a player who completed the first pack's other levels in earlier sessions, as the game saves them
        Game game = new Game();
        Moves.firstStart(game);
        for (int level = 1001; level < 1026; level++)
            game.call("ZPlayerPrefs", "SetString", "progression_en_0" + level, "0" + level + ";20;1");
        game = game.restart();
        game.run("wait 3");

        Assert.Contains("[show] BoardShapeUnlockedPopUp", play(game, "tap UIManager.getClickFromLevel 1026"));
        Assert.Equal("0000;", game.prefString("progressionShapesList_en"));
        int balance = game.prefInt("player_hardCurrencyBalance");
        game.run("tap BoardShapeUnlockedPopUp.onClaimButtonPressed", "tap BoardShapeUnlockedPopUp.onClaimButtonPressed", "wait 3");
        Assert.Equal(balance + 50, game.prefInt("player_hardCurrencyBalance"));  // a second tap before the panel turns claims nothing
        Assert.Contains("[show] BoardLevelCompletePopUp", game.run("tap BoardShapeUnlockedPopUp.onNextButtonPressed", "wait 1"));
        // the pack's last level has no Next: the next level is another pack's
        Assert.False(OnBoardTests.shows(game, OnBoardTests.scripts(game, "BoardLevelCompletePopUp").Single(), "nextButton"));
        game.Dispose();
    }

    [Fact]
    public void sharingALevelGoesToFacebookAndTwitterAndCountsForTheShareQuest()
    {
        // the server makes the first quest "share twice"
        using (Game game = withServer("\"quest_00001\": \"00001;1;43;hardCurrency-10;2;\""))
        {
            Moves.firstStart(game);
            play(game, "tap UIManager.getClickFromLevel 1001");
            Assert.Contains("[facebook] share - Level complete!", game.run("tap BoardLevelCompletePopUp.onFacebookButtonClicked"));
            Assert.StartsWith("00001;1;", game.prefString("progression_quests_00001"));
            string tweet = game.run("tap BoardLevelCompletePopUp.onTwitterButtonClicked");
            Assert.Contains("[url] http://twitter.com/intent/tweet?text=I%20completed%20level%202", tweet);
            Assert.Matches(@"^00001;2;\d+;1;0$", game.prefString("progression_quests_00001"));
        }
    }

    [Theory]
    [InlineData("onRateNowButtonPressed", 100)]
    [InlineData("onRateLaterButtonPressed", 0)]
    [InlineData("onRateNeverButtonPressed", 0)]
    public void rateUsAsksOnNextAfterEnoughBoardsAndHeedsTheAnswer(string answer, int reward)
    {
        // the server asks from the second board on
        using (Game game = withServer("\"settings_rateUsPopUpMinLevels\": \"2\""))
        {
            Moves.firstStart(game);
            play(game, "tap UIManager.getClickFromLevel 1001");
            int balance = game.prefInt("player_hardCurrencyBalance");
            Assert.Contains("[show] RateUsPopUp", game.run("tap BoardLevelCompletePopUp.onNextButtonClicked", "wait 1"));
            Assert.Contains("[scene] Board", play(game, "tap RateUsPopUp." + answer));
            Assert.Equal(balance + reward, game.prefInt("player_hardCurrencyBalance"));

            if (answer == "onRateLaterButtonPressed")
            {
                DateTime next = DateTime.ParseExact(game.prefString("player_nextTimeForRateUsPopUp"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                Assert.InRange(next - DateTime.UtcNow, TimeSpan.FromDays(2.9), TimeSpan.FromDays(3));
            }
            else
            {
                Assert.Equal(1, game.prefInt("player_rateUsPopUpCompleted"));
            }
            string output = game.run("tap BoardLevelCompletePopUp.onNextButtonClicked", "wait 2");
            Assert.DoesNotContain("RateUsPopUp", output);
            Assert.Contains("[scene] Board", output);
        }
    }
}
