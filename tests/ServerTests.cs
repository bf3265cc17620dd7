using System;
using System.Globalization;
using System.IO;
using Xunit;

// Server values and push messages from the Firebase stand-in's file, the message, notification and exit panels,
// the privacy links.
public class ServerTests
{
    // A player through the first start, started again with the file's messages.
    static Game returningWithMessages(string messages)
    {
        Game game = new Game();
        Moves.firstStart(game);
        game.Dispose();
        return Game.withFirebase("{\"remoteConfig\": {}, \"messages\": [" + messages + "]}", game.data);
    }

    [Fact]
    public void packPriceFromRemoteConfigShowsInThePackList()
    {
        using (Game game = Game.withFirebase("{\"remoteConfig\": {\"pack_2\": \"02;1;0;99;55;0001;colors_body\"}}"))
        {
            Moves.firstStart(game);
            string output = game.run("tap LevelButton#0.clickOnLevel", "wait 1");
            Assert.Contains("titleLabel: Colors & Body\n  priceLabel: 99\n", output.Replace("\r", ""));
        }
    }

    [Fact]
    public void ghostbusterActionAndSaleGapFromRemoteConfigAreKeptAndTheGapSpacesTheSales()
    {
        using (Game game = Game.withFirebase("{\"remoteConfig\": {\"settings_powerUpActionGhostbuster\": \"2\", \"settings_specialSaleMinGap\": \"30\"}, " +
            "\"messages\": [{\"offer\": \"60;1;1;1;1;1;1\"}]}"))
        {
            game.run("wait 8");
            Assert.Equal(2, game.prefInt("settings_powerUpActionGhostbuster"));
            // the next sale may come 30 minutes after this one ends
            DateTime end = DateTime.ParseExact(game.prefString("store_specialSaleExpirityDate"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            Assert.Equal(end.AddMinutes(30), DateTime.ParseExact(game.prefString("player_nextTimeForSpecialSale"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture));
        }
    }

    [Fact]
    public void pushNotificationOpensOnePanelPerEntryAndClaimPaysEach()
    {
        using (Game game = returningWithMessages("{\"softCurrency\": \"25\", \"hardCurrency\": \"40\"}"))
        {
            Assert.Contains("notificationMessage: You got 25 pencils!", game.run("wait 4"));
            int soft = Moves.menuPencils(game), hard = Moves.menuCoins(game);
            Assert.Contains("notificationMessage: You got 40 coins!", game.run("tap MainMenuNotificationPanel.onClaimButtonClicked", "wait 1"));
            // a second tap during the coins' animation pays nothing more
            game.run("tap MainMenuNotificationPanel.onClaimButtonClicked", "tap MainMenuNotificationPanel.onClaimButtonClicked", "wait 3");

            Assert.Equal(soft + 25, Moves.menuPencils(game));
            Assert.Equal(hard + 40, Moves.menuCoins(game));
            Assert.DoesNotContain("MainMenuNotificationPanel", game.run("look"));
        }
    }

    [Fact]
    public void twoPushNotificationsInARowPayEachOnce()
    {
        using (Game game = returningWithMessages("{\"softCurrency\": \"25\"}, {\"hardCurrency\": \"40\"}"))
        {
            Assert.Contains("notificationMessage: You got 25 pencils!", game.run("wait 4"));
            int soft = Moves.menuPencils(game), hard = Moves.menuCoins(game);
            string output = game.run("tap MainMenuNotificationPanel.onClaimButtonClicked", "wait 3", "tap MainMenuNotificationPanel.onClaimButtonClicked", "wait 3",
                "tap MainMenuNotificationPanel.onClaimButtonClicked", "wait 3");

            Assert.Equal(soft + 25, Moves.menuPencils(game));
            Assert.Equal(hard + 40, Moves.menuCoins(game));
            Assert.Equal(1, Moves.count(output, "notificationMessage: You got 40 coins!"));
        }
    }

    [Fact]
    public void offerCountdownAfterASecondOfferShowsItsFullTime()
    {
        // a sale of the server's for two hours, and a three-hour offer pushed once notifications are switched on again
        Game game = new Game();
        Moves.firstStart(game);
        game.run("tap SettingsManager.checkStatusNotifications");
        game.Dispose();
        string sale = "\"store_storeScheduled\": \"1;1;1;1;1;1\", \"store_saleStartDate\": \"20200101000000\", \"store_saleExpirityDate\": \""
            + DateTime.UtcNow.AddHours(2).ToString("yyyyMMddHHmmss") + "\"";
        using (game = Game.withFirebase("{\"remoteConfig\": {" + sale + "}, \"messages\": [{\"offer\": \"180;2;2;2;2;2;2\"}]}", game.data))
        {
            Assert.Contains("offerCountdown: 1:59:", game.run("wait 4", "look"));
            string output = game.run("wait 600", "tap SettingsManager.checkStatusNotifications", "wait 4", "look");
            Assert.Contains("[show] MainMenuNotificationPanel", output);
            Assert.Contains("offerCountdown: 2:59:", output);
        }
    }

    [Fact]
    public void serverMessageShowsOnTheMainMenuAndOnceClosedNotAgain()
    {
        using (Game game = returningWithMessages("{\"message\": \"Welcome to the new season!\", \"title\": \"News\"}"))
        {
            Assert.Contains("txtMessage: Welcome to the new season!", game.run("wait 4"));
            game.run("tap MainMenuMessagePanel.onButtonClicked", "wait 1");
            Assert.DoesNotContain("MainMenuMessagePanel", game.run("look"));

            // to a board and back to the main menu
            string output = game.run("tap PackButton#0.clickOnPack", "wait 1", "tap BoardTopInfoBar.onPauseButtonPressed", "wait 1",
                "tap BoardPausePopUp.onQuitButtonPressed", "wait 2");
            Assert.Contains("[scene] MainMenu", output);
            Assert.DoesNotContain("MainMenuMessagePanel", output);
        }
    }

    [Fact]
    public void exitPanelNoClosesItAndYesQuits()
    {
        using (Game game = new Game())
        {
            Moves.firstStart(game);
            Assert.Contains("[show] MainMenuExitPanel", game.run("tap MainMenuController.exitPopUpLaunch", "wait 1"));
            string output = game.run("tap MainMenuExitPanel.onStayButtonClicked", "wait 1", "look");
            Assert.DoesNotContain("panel MainMenuExitPanel", output);
            Assert.DoesNotContain("[quit]", output);

            output = game.run("tap MainMenuController.exitPopUpLaunch", "wait 1", "tap MainMenuExitPanel.onQuitButtonClicked", "wait 1");
            Assert.Contains("[quit]", output);
        }
    }

    [Fact]
    public void privacyPanelOpensTheTermsAndPrivacyPages()
    {
        using (Game game = new Game())
        {
            string output = game.run("wait 3", "tap StartPrivacyPanel.onTermsButtonClicked", "tap StartPrivacyPanel.onprivacyButtonClicked");
            Assert.Contains("[url] https://www.game-studio.example/terms-of-service.html", output);
            Assert.Contains("[url] https://www.game-studio.example/about-your-privacy.html", output);
        }
    }
}
