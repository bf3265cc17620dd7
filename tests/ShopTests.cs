using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

// The shop: the store's items and prices, purchases through the billing stand-in, the single-item sale.
public class ShopTests
{
    static string openShop(Game game)
    {
        Moves.firstStart(game);
        return game.run("tap MainMenuController.clickOnShop", "wait 2");
    }

    static string buy(Game game, int tile, bool approved)
    {
        if (approved) game.call("UnityEngine.Purchasing.StoreTestHook", "approveNextPurchase");
        return game.run($"tap StoreItemButton#{tile}.clickOnShopPack", "wait 2");
    }

    [Fact]
    public void menuAndBoardShopsListTheActiveItemsAtTheStorePrices()
    {
        using (Game game = new Game())
        {
            // the store's prices are those of the item file
            string items = "shopPackTitle: 100 coins\n  priceLabel: $0.99\n  shopPackTitle: 550 coins\n  priceLabel: $4.99\n  shopPackTitle: 1200 coins\n  priceLabel: $9.99\n"
                + "  shopPackTitle: 2500 coins\n  priceLabel: $19.99\n  shopPackTitle: 6500 coins\n  priceLabel: $49.99\n  shopPackTitle: Remove ads\n  restoreTitle: Restore purchases\n  priceLabel: $2.99\n";
            Assert.Contains("[show] ShopList\n  " + items, openShop(game));
            string board = game.run("tap MainMenuController.clickOnStory", "wait 1", "tap PackButton#0.clickOnPack", "wait 2",
                "tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1", "tap BoardTopInfoBar.onShopButtonPressed", "wait 2");
            Assert.Contains("[show] BoardShopPopUp\n  " + items, board);
        }
    }

    [Fact]
    public void unpaidPurchaseClosesTheCurtainAndGrantsNothing()
    {
        using (Game game = new Game())
        {
            openShop(game);
            int coins = Moves.menuCoins(game);
            string output = buy(game, 1, false);
            Assert.Contains("[show] SharedGreyCurtain", output);
            Assert.Contains("not paid\n[hide] SharedGreyCurtain", output);
            // nor can a typed tap reach the grant that follows a paid purchase
            Assert.Contains("error: no button", game.run("tap GameManager.transactionShopPackPurchaseProcessed true worchy_package_of_coins_0004_0000"));
            Assert.Equal(coins, Moves.menuCoins(game));
            Assert.Equal(0, game.prefInt("player_numberOfPurchases"));
        }
    }

    [Fact]
    public void approvedCoinPackAddsItsCoins()
    {
        using (Game game = new Game())
        {
            openShop(game);
            int coins = Moves.menuCoins(game);
            Assert.Contains("[hide] SharedGreyCurtain", buy(game, 1, true));
            Assert.Equal(coins + 550, Moves.menuCoins(game));
        }
    }

    [Fact]
    public void approvedRemoveAdsTurnsAdsOffAndLeavesTheShop()
    {
        using (Game game = new Game())
        {
            openShop(game);
            buy(game, 5, true);
            Assert.Equal(0, game.prefInt("player_staticAds"));
            Assert.Equal(0, game.prefInt("player_videoAds"));
            string shop = game.run("tap MainMenuController.clickOnStory", "wait 1", "tap MainMenuController.clickOnShop", "wait 2", "look");
            Assert.DoesNotContain("Remove ads", shop.Substring(shop.LastIndexOf("panel ShopList")));
        }
    }

    [Fact]
    public void forgedReceiptIsRefusedAndGrantsNothing()
    {
        using (Game game = new Game())
        {
            openShop(game);
            int coins = Moves.menuCoins(game);

            // the billing hands the game's store a purchase of 6500 coins with a receipt it never issued
            object canvas = game.call("UnityEngine.GameObject", "FindGameObjectWithTag", "Canvas");
            Assembly[] assemblies = AssemblyLoadContext.GetLoadContext(canvas.GetType().Assembly).Assemblies.ToArray();
            Type type(string name) => assemblies.Select(a => a.GetType(name)).First(t => t != null);
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            object store = type("GameManager").GetField("store", all).GetValue(null);
            object controller = store.GetType().GetField("m_StoreController", all).GetValue(store);
            object products = controller.GetType().GetProperty("products").GetValue(controller);
            object product = products.GetType().GetMethod("WithID").Invoke(products, new object[] { "worchy_package_of_coins_0004_0000" });
            product.GetType().GetProperty("receipt").SetValue(product,
                "{\"Store\":\"StandInStore\",\"TransactionID\":\"STANDIN.0123456789abcdef\",\"ProductID\":\"worchy_package_of_coins_0004_0000\"}");
            object purchase = Activator.CreateInstance(type("UnityEngine.Purchasing.PurchaseEventArgs"), all, null, new[] { product }, null);
            store.GetType().GetMethod("ProcessPurchase").Invoke(store, new[] { purchase });

            Assert.Equal(coins, Moves.menuCoins(game));
            Assert.Equal(0, game.prefInt("player_numberOfPurchases"));
        }
    }

    [Fact]
    public void singleItemSaleIsClosedOnTheMainMenuAndBoughtOnTheBoard()
    {
        Game game = new Game();
        // the welcome sale starts on the sixth board of the day (at most 150 coins): here the shuffle tutorial's board,
        // which does not show it, so the menu does once the ads tutorial is closed
        Moves.firstStart(game);
        game.run("tap LevelButton#2.clickOnLevel", "wait 2");
        for (int replay = 0; replay < 2; replay++)
            game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1", "tap BoardTopInfoBar.onPauseButtonPressed", "wait 1",
                "tap BoardPausePopUp.onReplayButtonPressed", "wait 2");
        for (int level = 0; level < 2; level++)
        {
            game.run("tap BoardLevelStartPopUp.onPlayButtonPressed", "wait 1");
            Moves.solve(game);
            game.run("wait 2", "tap BoardLevelCompletePopUp.onNextButtonClicked", "wait 2");
        }
        string output = game.run("tap TutorialPanel.onContinueButtonClicked", "wait 1", "tap BoardTopInfoBar.onPauseButtonPressed", "wait 1",
            "tap BoardPausePopUp.onQuitButtonPressed", "wait 2", "tap TutorialPanel.onContinueButtonClicked", "wait 2");
        Assert.Contains("[show] SharedSpecialSalePanel", output);
        output = game.run("tap SharedSpecialSalePanel.onCloseButtonPressed", "wait 2", "look");
        Assert.Contains("[hide] SharedSpecialSalePanel", output);
        Assert.Contains("panel LevelList", output);

        // the sale outlives a restart; the board shows it, and Buy restores the product id and grants the sale's coins
        game = game.restart();
        output = game.run("wait 3", "tap PackButton#0.clickOnPack", "wait 2");
        Assert.Contains("[show] SharedSpecialSalePanel", output);
        int saleCoins = int.Parse(output.Split('\n').First(l => l.Contains("saleAmount:")).Split(' ')[3]);
        int coins = game.prefInt("player_hardCurrencyBalance");
        game.call("UnityEngine.Purchasing.StoreTestHook", "approveNextPurchase");
        output = game.run("tap SharedSpecialSalePanel.onPurchaseButton", "wait 2");
        Assert.Contains("[hide] SharedSpecialSalePanel\n[show] BoardLevelStartPopUp", output);
        Assert.Equal(coins + saleCoins, game.prefInt("player_hardCurrencyBalance"));
        game.Dispose();
    }
}
