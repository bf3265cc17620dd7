using System.IO;
using System.Linq;
using Xunit;

// The main menu after the first start: the tabs, a pack's levels, playing from the list, unlocking a pack.
public class MainMenuTests
{
    [Fact]
    public void tabsShowTheirListsAndThePackOpensItsLevelsAndTheBackTileReturns()
    {
        using (Game game = new Game())
        {
            Moves.firstStart(game);
            string packs = game.run("tap LevelButton[level=].clickOnLevel", "wait 1", "look");
            Assert.Equal(13, packs.Substring(packs.IndexOf("panel PackList")).Split('\n').Count(l => l.Contains("titleLabel:")));

            string quests = game.run("tap MainMenuController.clickOnQuest", "wait 1", "tap TutorialPanel.onContinueButtonClicked", "wait 2", "look");
            Assert.Contains("panel QuestList\n  questTitle: Find 10 words", quests);
            Assert.Contains("panel ShopList\n  shopPackTitle: 100 coins", game.run("tap MainMenuController.clickOnShop", "wait 1", "look"));

            string levels = game.run("tap MainMenuController.clickOnStory", "wait 1", "tap PackButton[packID=1].clickOnPack", "wait 1", "look");
            Assert.Contains("panel LevelList\n  backButtonPackTitle: Animals & Food", levels);
            Assert.DoesNotContain("panel PackList", levels);
        }
    }

    [Fact]
    public void playableLevelOpensTheBoardLockedDoesNothingAndQuickPlayResumesTheUnfinishedBoard()
    {
        using (Game game = new Game())
        {
            Moves.firstStart(game);
            Assert.DoesNotContain("[scene]", game.run("tap LevelButton[locked=True].clickOnLevel", "wait 1"));

            // the tutorial level is done, so the second level of the pack is the one to play
            string output = game.run("tap LevelButton#2.clickOnLevel", "wait 2");
            Assert.Contains("[scene] Board", output);
            Assert.Contains("shapeTextField: 2\n", output);
            game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 2");
            string word = Moves.words(game.run("board"))[0];
            Moves.swipe(game, word);

            game.run("wait 1", "tap BoardTopInfoBar.onPauseButtonPressed", "wait 1", "tap BoardPausePopUp.onQuitButtonPressed", "wait 2");
            output = game.run("tap LevelButton[level=].clickOnLevel", "wait 1", "tap PackButton#0.clickOnPack", "wait 2",
                "tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 2", "board");
            Assert.Contains("[scene] Board", output);
            Assert.Contains("word " + word + " (found)", output);
        }
    }

    [Fact]
    public void lockedPackUnlocksWithEnoughSoftCurrencyAndStaysLockedWithout()
    {
        // the server's starting balances for a new player (remote config)
        using (Game game = Game.withFirebase("{\"remoteConfig\": {\"player_initialHardCurrency\": \"100\", \"player_initialSoftCurrency\": \"40\"}}"))
        {
            Moves.firstStart(game);
            int balance = Moves.menuPencils(game);
            Assert.Equal(41, balance);
            game.run("tap LevelButton[level=].clickOnLevel", "wait 1");

            // pack 3 costs 45 and pack 2 is not finished: nothing taken, still locked
            string output = game.run("tap PackButton[packID=3].clickOnPack", "wait 1", "look");
            Assert.Equal(balance, Moves.menuPencils(game));
            Assert.Contains("priceLabel: 45", output);

            output = game.run("tap PackButton[packID=2].clickOnPack", "wait 1", "look");
            Assert.Equal(balance - 30, Moves.menuPencils(game));
            Assert.Equal("01;02;", game.prefString("progressionPacksList_en"));
            Assert.DoesNotContain("priceLabel: 30", output);
            Assert.Contains("priceLabel: 45", output);
            Assert.Contains("backButtonPackTitle: Colors & Body", game.run("tap PackButton[packID=2].clickOnPack", "wait 1"));
        }
    }
}
