/*
 * Drives the game through Run command scripts and checks the shown text and saved coins: purchases
 * add coins only after the store is told to pay, and a watched ad adds one coin.
 */
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : Game {
    [Fact]
    public void TheStoreAnswersUnpaidAndOnlyAPaidPurchaseBringsItsPacksCoins() {
        Run("call MainMenu OnStartGame", "call CanvasIAP OnOpenIAP");
        Assert.Contains("text TxtBuyCoins2: \"x24\\n£1.20\"", shown);
        Assert.Contains("text TxtCoins: \"x100\"", Run("call CanvasIAP OnBuyCoins2"));
        Assert.Contains("text TxtCoins: \"x100\"", Run("call CanvasCoins OnBuyCoins3", "screen"));
        UnityPurchasing.PayNextPurchase();
        // PayNextPurchase covers a single purchase: 100 plus this pack's 24 gives 124, and the
        // repeat on the next line stays at 124.
        Assert.Contains("text TxtCoins: \"x124\"", Run("call CanvasIAP OnBuyCoins2"));
        Assert.Contains("text TxtCoins: \"x124\"", Run("call CanvasIAP OnBuyCoins2"));
        Assert.Equal(124, Saved().CurrentCoins);
    }

    [Fact]
    public void AWatchedAdEarnsCoins() {
        Run("call MainMenu OnStartGame", "call CanvasIAP OnOpenIAP", "call CanvasIAP OnEarnCoins");
        Assert.Contains("text TxtCoins: \"x101\"", shown);
        Assert.Contains("text TxtDebug: \"Coins Awarded! :)\"", shown);
        Assert.Equal(101, Saved().CurrentCoins);
        // Closing and reopening the store must clear the ad reward message.
        Assert.DoesNotContain("Coins Awarded", Run("call CanvasIAP OnCloseIAP", "call CanvasIAP OnOpenIAP"));
    }
}
