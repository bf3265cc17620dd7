using System;
using System.Globalization;
using System.Linq;
using Xunit;

// The daily roulette, coins for a video, interstitials between levels.
public class AdsAndRouletteTests
{
    const string spin = "tap SharedDailyRoulette.OnTapOnContinueButton";
    const string video = "tap UIManager.onTapOnAdsButton";

    // The reward the roulette shows on its claim panel after the spin.
    static int reward(string look)
    {
        string line = look.Split('\n').Last(l => l.Contains("rightRewardSecondPanelAmount:"));
        return int.Parse(line.Substring(line.LastIndexOf('x') + 1));
    }

    static string[] lines(string output) { return output.Split('\n'); }

    [Fact]
    public void rouletteSpinPaysTheRewardSavesTheStreakAndDoesNotOpenAgainTheSameDay()
    {
        Game game = new Game();
        Moves.firstStart(game, false);
        Assert.Contains("panel SharedDailyRoulette", game.run("look"));
        int won = reward(game.run(spin, "wait 7", "look"));
        Assert.Contains(won, new[] { 5, 10, 20 });  // the first day multiplies by 1
        game.run(spin, spin, "wait 3");  // a second tap while the coins count up adds nothing
        Assert.Equal(100 + won, Moves.menuCoins(game));
        Assert.Equal(1, game.prefInt("player_rouletteDailyDay"));
        Assert.Equal(DateTime.Today.ToString("yyyyMMdd") + "000000", game.prefString("player_rouletteDailyLastDay"));
        string closed = game.run(spin, "wait 1");
        Assert.Contains("[hide] SharedDailyRoulette", closed);
        Assert.Contains("[show] LevelList", closed);

        game = game.restart();
        string again = game.run("wait 3", "look");
        game.Dispose();
        Assert.Contains("[scene] MainMenu", again);
        Assert.DoesNotContain("SharedDailyRoulette", again);
    }

    [Fact]
    public void rouletteDayIsSavedInTheGregorianCalendarOnAPhoneWithAnotherCalendar()
    {
        CultureInfo culture = CultureInfo.CurrentCulture, threads = CultureInfo.DefaultThreadCurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("th-TH");  // the Buddhist era
        try
        {
            using (Game game = new Game())
            {
                Moves.firstStart(game);
                Assert.Equal(DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "000000", game.prefString("player_rouletteDailyLastDay"));
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = threads;
        }
    }

    [Fact]
    public void rouletteAfterAMissedDayPaysWithTheFirstDayMultiplier()
    {
        // a player on the third day of the streak (x2) who last spun three days ago
        Game game = new Game();
        Moves.firstStart(game);
        game.call("ZPlayerPrefs", "SetInt", "player_rouletteDailyDay", 2);
        game.call("ZPlayerPrefs", "SetString", "player_rouletteDailyLastDay", DateTime.Today.AddDays(-3).ToString("yyyyMMdd") + "000000");
        game = game.restart();
        string look = game.run("wait 3", spin, "wait 7", "look");
        string left = look.Split('\n').Last(l => l.Contains("leftRewardSecondPanelAmount:"));
        int won = reward(look);
        game.run(spin, "wait 3");
        int day = game.prefInt("player_rouletteDailyDay");
        game.Dispose();

        Assert.Equal(int.Parse(left.Substring(left.LastIndexOf('x') + 1)), won);
        Assert.Equal(1, day);
    }

    [Fact]
    public void rouletteDoubleWithAVideoPaysTwiceWhenWatchedAndOnceWhenNot()
    {
        // on the main menu, the video watched
        Game game = new Game();
        Moves.firstStart(game, false);
        int won = reward(game.run(spin, "wait 7", "look"));
        Assert.Contains("[ads] rewarded video watched", game.run("tap SharedDailyRoulette.OnTapOnDoubleWithAdsButton", "wait 6"));
        Assert.Equal(100 + 2 * won, Moves.menuCoins(game));
        game.Dispose();

        // no video to show any more when Double is tapped: the curtain's continue, then Claim pays once
        game = new Game();
        Moves.firstStart(game, false);
        won = reward(game.run(spin, "wait 7", "look"));
        game.call("IronSource", "setAdsAvailable", false);
        game.run("wait 1", "tap SharedDailyRoulette.OnTapOnDoubleWithAdsButton", "wait 3", "tap SharedGreyCurtain.onContinueButtonClicked", spin, "wait 3");
        Assert.Equal(100 + won, Moves.menuCoins(game));
        game.Dispose();

        // on the board after the fifth board, the video closed before its end; Close goes on with the next level
        game = new Game();
        Moves.tutorialBoard(game);
        game.run("tap BoardLevelCompletePopUp.onNextButtonClicked", "wait 2");
        Moves.playBoards(game, 5);
        Assert.Contains("[show] SharedDailyRoulette", game.run("tap BoardLevelCompletePopUp.onReplayButtonClicked", "wait 1"));
        won = reward(game.run(spin, "wait 7", "look"));
        game.call("IronSource", "closeNextVideoUnwatched");
        Assert.Contains("[ads] rewarded video closed before its end", game.run("tap SharedDailyRoulette.OnTapOnDoubleWithAdsButton", "wait 6"));
        Assert.Equal(100 + won, Moves.coins(game));
        Assert.Equal(1, game.prefInt("player_rouletteDailyDay"));
        string next = game.run(spin, "wait 2");
        Assert.Single(lines(next), l => l.StartsWith("[scene]"));
        Assert.Contains("[scene] Board", next);
        if (next.Contains("[show] SharedSpecialSalePanel")) next = game.run("tap SharedSpecialSalePanel.onCloseButtonPressed", "wait 1");
        game.Dispose();
        Assert.Contains("shapeTextField: 3", next);  // the start of the level after the first one
    }

    [Fact]
    public void videoButtonPaysCoinsForAWatchedVideoUpToTheDailyLimit()
    {
        Game game = new Game();
        Moves.firstStart(game);
        game.run("tap UIManager.getClickFromLevel 1001", "wait 2");
        Moves.playBoards(game, 5);
        Assert.Contains("[show] TutorialPanel TutorialMainMenuAds", game.run("tap BoardLevelCompletePopUp.onExitButtonClicked", "wait 2"));
        game.run("tap TutorialPanel.onContinueButtonClicked", "wait 2");
        game = game.restart();
        Assert.Contains("panel AdsButton", game.run("wait 3", "look"));
        int before = Moves.menuCoins(game);

        game.run(video, "wait 3");
        Assert.Equal(before + 10, Moves.menuCoins(game));
        game.call("IronSource", "closeNextVideoUnwatched");
        string unwatched = game.run(video, "wait 3", "look");
        Assert.Equal(before + 10, Moves.menuCoins(game));
        Assert.DoesNotContain("panel SharedGreyCurtain", unwatched);
        Assert.Contains("panel AdsButton", unwatched);
        string third = game.run(video, "wait 3", "look");
        Assert.Equal(before + 20, Moves.menuCoins(game));
        Assert.DoesNotContain("panel AdsButton", third);  // the day's three videos are used
        string fourth = game.run(video, "wait 3");
        game.Dispose();
        Assert.DoesNotContain("[ads]", fourth);
    }

    [Fact]
    public void interstitialNotReadyAtALevelEndComesAtTheNextOne()
    {
        Game game = new Game();
        Moves.firstStart(game);
        game = game.restart();
        game.run("wait 3", "tap UIManager.getClickFromLevel 1001", "wait 2");
        Moves.playBoards(game, 10);
        // the level end that the frequency gives an ad finds none ready: the game goes on, and the ad comes at the next one
        game.call("IronSource", "setAdsAvailable", false);
        string replay = game.run("tap BoardLevelCompletePopUp.onReplayButtonClicked", "wait 3");
        Assert.Single(lines(replay), l => l.StartsWith("[scene]"));
        Assert.DoesNotContain("[ads]", replay);

        game.call("IronSource", "setAdsAvailable", true);
        Moves.playBoards(game, 11);
        replay = game.run("tap BoardLevelCompletePopUp.onReplayButtonClicked", "wait 3");
        game.Dispose();
        Assert.Contains("[ads] interstitial shown", replay);
        Assert.Single(lines(replay), l => l.StartsWith("[scene]"));
    }

    [Fact]
    public void interstitialBetweenLevelsThenExactlyOneSceneLoadAndNoneWithAdsRemoved()
    {
        Game game = new Game();
        Moves.firstStart(game);
        game = game.restart();  // from the second session on, the first interstitial the frequency allows comes at once
        game.run("wait 3", "tap UIManager.getClickFromLevel 1001", "wait 2");
        Moves.playBoards(game, 10);
        string[] next = lines(game.run("tap BoardLevelCompletePopUp.onNextButtonClicked", "wait 5"));
        int shown = Array.FindIndex(next, l => l.StartsWith("[ads] interstitial shown"));
        int closed = Array.FindIndex(next, l => l.StartsWith("[ads] interstitial closed"));
        Assert.InRange(shown, 0, closed);
        Assert.Single(next, l => l.StartsWith("[scene]"));
        Assert.True(Array.FindIndex(next, l => l.StartsWith("[scene] Board")) > closed);
        Assert.Equal(1, game.prefInt("player_staticAdsWatched"));

        // a new session, ads removed in the shop: the next Replay loads the board at once, with no ad
        game = game.restart();
        game.run("wait 3", "tap MainMenuController.clickOnShop", "wait 2");
        game.call("UnityEngine.Purchasing.StoreTestHook", "approveNextPurchase");
        game.run("tap StoreItemButton[shopPackID=worchy_remove_ads_0000_0000].clickOnShopPack", "wait 3");
        game.run("tap UIManager.getClickFromLevel 1001", "wait 2");
        Moves.playBoards(game, 12);
        string replay = game.run("tap BoardLevelCompletePopUp.onReplayButtonClicked");
        game.Dispose();
        Assert.Single(lines(replay), l => l.StartsWith("[scene] Board"));
        Assert.DoesNotContain("[ads]", replay);
        Assert.DoesNotContain("SharedGreyCurtain", replay);
    }
}
