using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// On a level in play: power-ups, running out of time, pause, the start and help popups, the board shop.
// Each test reaches its level from the main menu with the tap a level tile makes (UIManager.getClickFromLevel).
public class OnBoardTests
{
    static readonly Dictionary<string, int> prices = new Dictionary<string, int>
        { { "letterHint", 25 }, { "time", 20 }, { "shuffle", 20 }, { "ghostbuster", 30 }, { "freeze", 30 }, { "catchem", 30 }, { "showup", 40 } };

    // The pause popup's Replay (and Play on the start popup) or Quit.
    static string replay(Game game)
    {
        return game.run("tap BoardTopInfoBar.onPauseButtonPressed", "wait 1", "tap BoardPausePopUp.onReplayButtonPressed", "wait 2", "tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1");
    }

    static string quit(Game game) { return game.run("tap BoardTopInfoBar.onPauseButtonPressed", "wait 1", "tap BoardPausePopUp.onQuitButtonPressed", "wait 2"); }

    // What the scene shows beyond its panels: a field of a script, read as the player sees it.
    internal static List<object> scripts(Game game, string type) { return ((IEnumerable)game.call("Scripts", "all", type)).Cast<object>().ToList(); }
    static object field(Game game, object script, string name) { return game.call("Scripts", "fieldValue", script, name); }
    static object property(object o, string name) { return o.GetType().GetProperty(name)?.GetValue(o) ?? o.GetType().GetField(name).GetValue(o); }
    internal static bool shows(Game game, object script, string name)
    {
        object o = field(game, script, name);
        return o.GetType().GetField("isVisible") != null ? (bool)o.GetType().GetField("isVisible").GetValue(o) : (bool)property(property(o, "gameObject"), "activeSelf");
    }

    // The price a power-up button shows: on its ribbon when there is an offer (the free give-away shows 0).
    static int price(Game game, string type)
    {
        object b = scripts(game, "PowerUp").First(p => field(game, p, "powerupUpType").ToString() == type);
        return int.Parse((string)property(field(game, b, shows(game, b, "offerRibbon") ? "newPriceLabel" : "powerUpPriceLabel"), "text"));
    }

    // Taps the power-up: the balance goes down by the price its button shows, its own or 0 when free.
    static void use(Game game, string type)
    {
        int shown = price(game, type), before = Moves.coins(game);
        Assert.Contains(shown, new[] { prices[type], 0 });
        game.run($"tap PowerUp[powerupUpType={type}].clickOnPowerUp", "wait 1");
        Assert.Equal(before - shown, Moves.coins(game));
    }

    // The board's letter that blinks (plays the hint animation), as row and column.
    static int[] hinted(Game game)
    {
        object letter = scripts(game, "BoardLetter").Single(l => (string)property(field(game, l, "letterAnim"), "currentState") == "HintAnimation");
        return new[] { (int)field(game, letter, "row"), (int)field(game, letter, "col") };
    }

    // The board's letters, row after row.
    static string letters(string board) { return string.Concat(Moves.grid(board).SelectMany(r => r)); }
    static string letters(Game game) { return letters(game.run("board")); }

    // The board without its running clock.
    static string still(string board) { return string.Join("\n", board.Split('\n').Where(l => !l.StartsWith("time "))); }

    // Swipes the first word to find; the board as it shows then.
    static string findOne(Game game)
    {
        Moves.swipe(game, Moves.words(game.run("board"))[0]);
        game.run("wait 1");
        return game.run("board");
    }

    [Fact]
    public void letterHintTimeAndShuffleTakeTheirPriceAndWork()
    {
        using (Game game = Moves.at(1004))
        {
            string before = letters(game);

            use(game, "letterHint");
            int[] cell = hinted(game);
            string board = game.run("board");
            Assert.Contains(Moves.words(board), w => Moves.lines(board, w).Any(l => l.Take(2).SequenceEqual(cell)));
            int left = Moves.coins(game);
            game.run("tap PowerUp[powerupUpType=letterHint].clickOnPowerUp");  // it is on
            Assert.Equal(left, Moves.coins(game));

            use(game, "shuffle");
            Assert.NotEqual(before, letters(game));

            // the 150 s clock stops for 15 s
            use(game, "time");
            Assert.DoesNotContain("BoardLevelContinuePopUp", game.run("wait 150"));
            Assert.Contains("[show] BoardLevelContinuePopUp", game.run("wait 15"));
        }
    }

    [Fact]
    public void freezeShowupGhostbusterAndCatchemWorkOnTheirBoards()
    {
        using (Game game = new Game())
        {
            Moves.firstStart(game);

            // shuffle board: the next word found leaves the letters where they are, the one after shuffles them
            Moves.open(game, 1003);
            use(game, "freeze");
            string before = letters(game);
            Assert.Equal(before, letters(findOne(game)));
            Assert.NotEqual(before, letters(findOne(game)));
            quit(game);

            // hidden letters: the list shows the words whole for 5 s
            Assert.Contains("-", string.Concat(Moves.words(Moves.open(game, 1006) + game.run("board"))));
            use(game, "showup");
            Assert.DoesNotContain("-", string.Concat(Moves.words(game.run("board"))));
            Assert.Contains("-", string.Concat(Moves.words(game.run("wait 5", "board"))));
            quit(game);

            // ghost: a word found hides letters, the ghostbuster shows them all again
            Moves.open(game, 1007);
            Assert.Contains(".", letters(findOne(game)));
            use(game, "ghostbuster");
            Assert.DoesNotContain(".", letters(game));
            quit(game);

            // staplers: caught for 5 s
            Moves.open(game, 1016);
            object stapler = scripts(game, "BoardJumpingRock").Single();
            use(game, "catchem");
            Assert.True(shows(game, stapler, "jumpingRockImageCatch"));
            game.run("wait 5");
            Assert.False(shows(game, stapler, "jumpingRockImageCatch"));
        }
    }

    [Fact]
    public void firstBoardsFreePowerUpCostsNothingOnce()
    {
        using (Game game = Moves.at(1007))
        {
            // one button of the first twelve boards is free; play again until it is the ghostbuster
            for (int i = 0; i < 9 && price(game, "ghostbuster") != 0; i++) replay(game);
            Assert.Single(scripts(game, "PowerUp"), p => price(game, field(game, p, "powerupUpType").ToString()) == 0);
            Assert.Equal(0, price(game, "ghostbuster"));
            use(game, "ghostbuster");
            Assert.Equal(30, price(game, "ghostbuster"));
            use(game, "ghostbuster");
        }
    }

    // Plays the level again until the timer offers a power-up for a video (boards from the fifth, after 30 s).
    static object adsPowerUp(Game game)
    {
        for (int i = 0; i < 24; i++)
        {
            game.run("wait 31");
            object offered = scripts(game, "PowerUp").FirstOrDefault(p => shows(game, p, "adsPowerUp"));
            if (offered != null) return offered;
            replay(game);
        }
        throw new Exception("no power-up offered for a video");
    }

    [Fact]
    public void adsPowerUpIsTakenForAVideoOrForCoins()
    {
        using (Game game = Moves.at(1001))
        {
            foreach (string pay in new[] { "onPurchaseWithAdsButton", "onPurchaseWithCoinsButton" })
            {
                string type = field(game, adsPowerUp(game), "powerupUpType").ToString();
                int before = Moves.coins(game);
                string board = letters(game);
                Assert.Contains("[show] BoardPowerUpAdsPanel", game.run($"tap PowerUp[powerupUpType={type}].clickOnPowerUp"));
                string output = game.run($"tap BoardPowerUpAdsPanel.{pay}", "wait 3");

                Assert.Equal(pay == "onPurchaseWithAdsButton" ? before : before - prices[type], Moves.coins(game));
                if (pay == "onPurchaseWithAdsButton") Assert.Contains("[ads] rewarded video watched", output);
                if (type == "shuffle") Assert.NotEqual(board, letters(game));
                else Assert.NotNull(hinted(game));
                replay(game);
            }
        }
    }

    [Fact]
    public void adsPowerUpTakenGivesBackTheStoresDiscountRibbon()
    {
        // the store sells the power-ups at 20 % off
        using (Game game = Game.withFirebase("{\"remoteConfig\": {\"store_storePowerUpsActive\": \"20;20;20;20;20;20;20\", \"store_salePowerUpsExpirityDate\": \"20991231000000\"}}"))
        {
            Moves.firstStart(game);
            Moves.open(game, 1001);
            object offered = adsPowerUp(game);
            string type = field(game, offered, "powerupUpType").ToString();
            game.run($"tap PowerUp[powerupUpType={type}].clickOnPowerUp", "tap BoardPowerUpAdsPanel.onPurchaseWithCoinsButton", "wait 3");
            Assert.True(shows(game, offered, "offerRibbon"));
            Assert.Equal(prices[type] * 8 / 10, price(game, type));
        }
    }

    [Fact]
    public void tooFewCoinsOpenTheBoardShopWhoseCloseGoesBack()
    {
        using (Game game = Moves.at(1004))
        {
            string type = new[] { "letterHint", "time" }.First(t => price(game, t) > 0);  // not the free one
            while (Moves.coins(game) >= 20) game.run("tap PowerUp[powerupUpType=shuffle].clickOnPowerUp");
            int left = Moves.coins(game);

            Assert.Contains("[show] BoardShopPopUp", game.run($"tap PowerUp[powerupUpType={type}].clickOnPowerUp", "wait 1"));
            Assert.Equal(left, Moves.coins(game));
            Assert.Contains("word ", game.run("tap BoardShopPopUp.onCloseButtonPressed", "wait 1", "board"));

            game.run("wait 150");
            Assert.Contains("[hide] BoardLevelContinuePopUp\n[show] BoardShopPopUp", game.run("tap BoardLevelContinuePopUp.onGetWithCoinsButtonClicked", "wait 1"));
            Assert.Contains("[show] BoardLevelContinuePopUp", game.run("tap BoardShopPopUp.onCloseButtonPressed", "wait 1"));
            Assert.Equal(left, Moves.coins(game));
        }
    }

    [Fact]
    public void continueWithCoinsOrAVideoAddsThirtySeconds()
    {
        using (Game game = Moves.at(1004))
        {
            for (int i = 0; i < 3; i++) replay(game);  // videos are for the fifth board on
            Assert.Contains("[show] BoardLevelContinuePopUp", game.run("wait 151"));
            Assert.True(shows(game, scripts(game, "BoardLevelContinuePopUp").Single(), "adsButton"));

            int before = Moves.coins(game);
            Assert.Contains("[hide] BoardLevelContinuePopUp", game.run("tap BoardLevelContinuePopUp.onGetWithCoinsButtonClicked", "wait 1"));
            Assert.Equal(before - 10, Moves.coins(game));
            Assert.DoesNotContain("BoardLevelContinuePopUp", game.run("wait 26"));
            Assert.Contains("[show] BoardLevelContinuePopUp", game.run("wait 5"));

            string output = game.run("tap BoardLevelContinuePopUp.onGetWithAdsButtonClicked", "wait 3");
            Assert.Contains("[ads] rewarded video watched", output);
            Assert.Contains("[hide] BoardLevelContinuePopUp", output);
            Assert.Equal(before - 10, Moves.coins(game));
            Assert.DoesNotContain("BoardLevelContinuePopUp", game.run("wait 25"));
            Assert.Contains("[show] BoardLevelContinuePopUp", game.run("wait 6"));
        }
    }

    [Fact]
    public void decliningTheContinueFailsTheLevelWhoseReplayOrQuitRecordsIt()
    {
        using (Game game = Moves.at(1004))
        {
            foreach (string exit in new[] { "onReplayButtonClicked", "onCloseButtonClicked" })
            {
                findOne(game);
                Assert.Equal("01004", game.prefString("board_current_levelInformation"));
                game.run("wait 151");
                Assert.Contains("[show] BoardLevelFailPopUp", game.run("tap BoardLevelContinuePopUp.onCloseButtonClicked", "wait 3"));
                object popUp = scripts(game, "BoardLevelFailPopUp").Single();  // its buttons show after Worchy falls apart
                Assert.True(shows(game, popUp, "replayButton") && shows(game, popUp, "closeButton"));

                // the fail is reported and the saved board dropped: the level starts afresh
                string output = game.run($"tap BoardLevelFailPopUp.{exit}", "wait 3");
                Assert.Contains("[social] score YOUR_LEADERBOARD_TIME_PLAYED_ID 15", output);
                Assert.Equal("", game.prefString("board_current_levelInformation"));
                Assert.Contains(exit == "onReplayButtonClicked" ? "[scene] Board" : "[scene] MainMenu", output);
                if (exit == "onReplayButtonClicked") game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1");
            }
            Assert.DoesNotContain("(found)", Moves.open(game, 1004) + game.run("board"));
        }
    }

    [Fact]
    public void pauseStopsTheClockAndQuitKeepsTheBoard()
    {
        using (Game game = Moves.at(1004))
        {
            string board = findOne(game);

            Assert.Contains("[show] BoardPausePopUp", game.run("tap BoardTopInfoBar.onPauseButtonPressed", "wait 1"));
            Assert.Contains("no board", game.run("board"));
            Assert.DoesNotContain("BoardLevelContinuePopUp", game.run("wait 150"));
            foreach (int sound in new[] { 0, 1 })
            {
                game.run("tap BoardPausePopUp.onSoundButtonPressed");
                Assert.Equal(sound, game.prefInt("settings_sound"));
            }
            Assert.Contains("[hide] BoardPausePopUp", game.run("tap BoardPausePopUp.onCloseButtonPressed", "wait 1"));
            Assert.Equal(still(board), still(game.run("board")));

            Assert.Contains("[scene] MainMenu", quit(game));
            Assert.Contains("(found)", Moves.open(game, 1004) + game.run("board"));
            Assert.DoesNotContain("(found)", replay(game) + game.run("board"));
        }
    }

    [Fact]
    public void startAndHelpPopUpsReturnToWhereThePlayerWas()
    {
        using (Game game = Moves.at(1004))
        {
            string board = findOne(game);

            Assert.Contains("[show] BoardLevelStartPopUp", game.run("tap BoardTopInfoBar.onLevelAndShapeButtonPressed", "wait 2"));
            Assert.Contains("no board", game.run("board"));
            Assert.Contains("helpText: Board size: 6 x 6", game.run("tap BoardLevelStartPopUp.onTypeAndShapeInfoButtonPressed", "wait 1"));
            Assert.Contains("[show] BoardLevelStartPopUp", game.run("tap HelpViewPopUp.onCloseButtonClicked", "wait 1"));
            Assert.Contains("helpText: This board has no special features", game.run("tap BoardLevelStartPopUp.onVariantsInfoButtonPressed", "wait 1"));
            Assert.Contains("[show] BoardLevelStartPopUp", game.run("tap HelpViewPopUp.onCloseButtonClicked", "wait 1"));
            game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1");
            Assert.Equal(still(board), still(game.run("board")));

            // the power-ups help pauses the board; after it the pause holds the clock still
            Assert.Contains("helpText: Stops the clock for 15 seconds", game.run("tap BoardController.onHelpOpenPowerUps", "wait 1"));
            Assert.Contains("no board", game.run("board"));
            game.run("tap HelpViewPopUp.onCloseButtonClicked", "wait 1");
            Assert.Equal(still(board), still(game.run("board")));
            game.run("tap BoardTopInfoBar.onPauseButtonPressed", "wait 1");
            Assert.DoesNotContain("BoardLevelContinuePopUp", game.run("wait 150"));
        }
    }

    [Fact]
    public void aTwoVariantLevelsHelpShowsItsOwnVariants()
    {
        using (Game game = new Game())
        {
            Moves.firstStart(game);
            // holes and double letters: past their two tutorials, the start popup's variants help
            game.run("tap UIManager.getClickFromLevel 8017", "wait 2", "tap TutorialPanel.onContinueButtonClicked", "wait 2", "tap TutorialPanel.onContinueButtonClicked", "wait 1");
            string help = game.run("tap BoardTopInfoBar.onLevelAndShapeButtonPressed", "wait 2", "tap BoardLevelStartPopUp.onVariantsInfoButtonPressed", "wait 1");
            Assert.Contains("helpText: Some cells of the board are holes", help);
            Assert.Contains("helpText: Double letters change every few seconds", help);
            Assert.DoesNotContain("Staplers", help);
        }
    }

    [Fact]
    public void boardShopFromTheTopBarListsTheStoreAndClosesBackToPlay()
    {
        using (Game game = Moves.at(1004))
        {
            string board = game.run("board");

            Assert.Contains("[show] BoardShopPopUp\n  shopPackTitle: 100 coins", game.run("tap BoardTopInfoBar.onShopButtonPressed", "wait 1"));
            Assert.Contains("no board", game.run("board"));
            Assert.DoesNotContain("BoardLevelContinuePopUp", game.run("wait 150"));
            game.run("tap BoardShopPopUp.onCloseButtonPressed", "wait 1");
            Assert.Equal(still(board), still(game.run("board")));

            // a pause after the shop holds the clock still
            game.run("tap BoardTopInfoBar.onPauseButtonPressed", "wait 1");
            Assert.Contains("no board", game.run("board"));
            Assert.DoesNotContain("BoardLevelContinuePopUp", game.run("wait 150"));
            game.run("tap BoardPausePopUp.onCloseButtonPressed", "wait 1");
            Assert.Contains("[show] BoardLevelContinuePopUp", game.run("wait 150"));
        }
    }
}
