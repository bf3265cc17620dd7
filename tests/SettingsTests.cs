using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The main menu's settings (sound, notifications, language) and the tutorials.
public class SettingsTests
{
    [Fact]
    public void soundSwitchedOffStaysOffAfterARestart()
    {
        Game game = new Game();
        Moves.firstStart(game);
        Assert.Contains("music playing", game.run("look"));
        string off = game.run("tap SettingsManager.ToggleSettingsMenu", "tap SettingsManager.checkStatusSound", "look");
        game = game.restart();
        string after = game.run("wait 3", "tap SettingsManager.ToggleSettingsMenu", "look");
        game.Dispose();

        foreach (string look in new[] { off, after })
        {
            Assert.Contains("panel Settings\n  audioButtonDisableIcon", look);
            Assert.DoesNotContain("music playing", look);
        }
    }

    [Fact]
    public void notificationsSwitchedOffAreCancelledAndStayOff()
    {
        Game game = new Game();
        Moves.firstStart(game);
        Assert.Contains("[notification] cancel all", game.run("tap SettingsManager.ToggleSettingsMenu", "tap SettingsManager.checkStatusNotifications"));
        game.Dispose();
        // the server's push message finds no one listening
        game = Game.withFirebase("{\"messages\": [{\"softCurrency\": \"50\"}]}", game.data);
        string output = game.run("wait 8", "tap SettingsManager.ToggleSettingsMenu", "look");
        game.Dispose();

        Assert.DoesNotContain("[notification] scheduled", output);
        Assert.DoesNotContain("[firebase] message", output);
        Assert.Contains("notificationsButtonDisableIcon", output);
    }

    [Fact]
    public void languageSwitchChangesTheTextsAndTheWordsOfTheNextBoard()
    {
        Game game = new Game();
        Moves.firstStart(game);
        string menu = game.run("tap SettingsManager.ToggleSettingsMenu", "tap SettingsManager.ToggleLanguageMenu", "look");
        string switched = game.run("tap LanguageButton[language=de].onClickOnLanguageButton", "wait 1", "look");
        string board = game.run("tap PackButton[packID=1].clickOnPack", "wait 1", "tap LevelButton#1.clickOnLevel", "wait 3", "tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1", "board");
        game.Dispose();

        string[] flags = menu.Split('\n').Where(l => l.StartsWith("  LanguageButton: ")).Select(l => l.Split("img_flag_")[1].Trim()).ToArray();
        Assert.Equal(new[] { "de", "es", "fr", "id", "it", "nl", "pl", "pt", "se", "tl" }, flags);
        Assert.Contains("titleLabel: Tiere & Essen", switched);
        Assert.Contains("langButtonSprite: img_flag_de", switched);
        Assert.All(Moves.words(board), w => Assert.Contains(w, words("de")));
    }

    static string[] words(string language)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Dictionaries", "Dictionary_" + language + ".json");
        return Regex.Split(File.ReadAllText(file), "[^\\p{L}]+");
    }

    [Fact]
    public void tutorialLevelShowsItsThreeStepsThenThePlayerFinishesTheLevel()
    {
        using (Game game = new Game())
        {
            string output = game.run("wait 3", "tap StartPrivacyPanel.onAcceptButtonClicked", "wait 2", "tap TutorialPanel.onContinueButtonClicked", "wait 1");
            output += Moves.swipe(game, "CAT") + game.run("wait 1", "tap TutorialPanel.onContinueButtonClicked", "wait 1", "tap TutorialPanel.onContinueButtonClicked", "wait 1");
            string[] shown = output.Split('\n').Where(l => l.StartsWith("[show] TutorialPanel")).Select(l => l.Substring(21).Trim()).ToArray();

            Assert.Equal(new[] { "TutorialMainMenuWelcome", "TutorialBoardNormal1", "TutorialBoardNormal2", "TutorialBoardNormal3" }, shown);
            Assert.DoesNotContain("panel TutorialPanel", game.run("look"));
            Assert.Contains("[show] BoardLevelCompletePopUp", Moves.solve(game));
            Assert.Equal(1, game.prefInt("player_tutorialBoardNormal3Completed"));
        }
    }

    [Fact]
    public void questsTutorialShowsOnceThenTheQuestList()
    {
        Game game = new Game();
        Moves.firstStart(game);
        string first = game.run("tap MainMenuController.clickOnQuest", "wait 1", "tap TutorialPanel.onContinueButtonClicked", "wait 2");
        game = game.restart();
        string again = game.run("wait 3", "tap MainMenuController.clickOnQuest", "wait 2");
        game.Dispose();

        Assert.Matches(@"\[show\] TutorialPanel TutorialMainMenuQuests[\s\S]*\[hide\] TutorialPanel TutorialMainMenuQuests[\s\S]*\[show\] QuestList", first);
        Assert.DoesNotContain("TutorialPanel", again);
        Assert.Contains("[show] QuestList", again);
    }

    [Fact]
    public void tutorialsDoneStayDoneWhenASaveLacksTutorialKeys()
    {
        Game game = new Game();
        Moves.firstStart(game);
        // a save from a version without the ads and staplers tutorials
        game.call("ZPlayerPrefs", "DeleteKey", "player_tutorialMainMenuAdsCompleted");
        game.call("ZPlayerPrefs", "DeleteKey", "player_tutorialBoardStaplersCompleted");
        game = game.restart();
        string board = game.run("wait 3", "tap PackButton[packID=1].clickOnPack", "wait 1", "tap LevelButton#1.clickOnLevel", "wait 2");
        game = game.restart();
        string menu = game.run("wait 3", "look");
        game.Dispose();

        Assert.Contains("[show] BoardLevelStartPopUp", board);
        Assert.DoesNotContain("TutorialPanel", board + menu);
        Assert.Contains("panel PackList", menu);
    }
}
