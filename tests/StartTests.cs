/*
 * Checks what a first start produces and what the main menu does. Each test gets the splash and
 * main menu text that the Game base class's constructor stored in shown, and reads the save that
 * the splash wrote to the empty save folder. One test then writes a save file by hand to show that
 * values come back after a reset, and that a file whose binary content holds a type other than the
 * game's own is refused on load.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class StartTests : Game {
    [Fact]
    public void TheSplashSavesTheFirstRunStateAndLeadsToTheMainMenu() {
        Assert.StartsWith("== scene 0: Splash ==", shown);
        Assert.Contains("== scene 1: Main menu ==", shown);
        GameState state = Saved();
        // First-run values: level 1 of 20, five of five lives, three of five ball slots.
        Assert.Equal((1, 20, 5, 5, 3, 5), (state.CurrentLevel, state.EndLevel, state.CurrentLives, state.MaxLives, state.CurrentBalls, state.MaxBalls));
        Assert.Equal((100, 10, 24, 40, 1), (state.CurrentCoins, state.BuyCoins1, state.BuyCoins2, state.BuyCoins3, state.EarnCoins));
        Assert.Equal((2, 15, 15), (state.SkipCoinsCost, state.LifeCoinsCost, state.BallSlotCoinsCost));
        Assert.Equal(new[] { 0, 0 }, state.CatTreats.ConvertAll(t => t.TreatCount));
        Assert.True(state.EnableTutorial);
    }

    [Fact]
    public void TheMainMenuTogglesTheTutorialForLaterStartsTurnsThePaddleAndOpensTheScenes() {
        Assert.Contains("text TxtTutorial: \"Disable Tutorial\"", shown);
        // The tutorial starts enabled, so the label offers to disable it; the toggle is saved, and
        // the next Shell.Start shows the opposite label.
        Run("call MainMenu OnEnableTutorial");
        Assert.Contains("text TxtTutorial: \"Enable Tutorial\"", Shell.Start());
        // With the tutorial off, a touch steers at once: x 540 gives -67.5 degrees and x 180 gives
        // -22.5.
        Assert.Contains("sprite Paddle: paddle at (0.0, 0.0) turned -67.5", Run("touch 540 300"));
        Assert.Contains("turned -22.5", Run("release", "touch 180 300"));
        // a touch in the top quarter of the screen does not steer
        Assert.Contains("turned -22.5", Run("release", "touch 700 1200"));
        Assert.Contains("== scene 3: My cats", Run("call MainMenu OnOpenMyCats"));
        Assert.Contains("== scene 4: Promo", Run("call MyCats OnBack", "call MainMenu OnPromo"));
        Assert.Contains("== scene 2: Game", Run("call Promo OnMainMenu", "call MainMenu OnStartGame"));
    }

    [Fact]
    public void ASavedGameIsReadBackAndASaveHoldingAForeignTypeIsRefused() {
        GameState state = Saved();
        state.CurrentLevel = 7;
        state.OwnedCats.Add(2);
        state.Save();
        // A new GameSettings drops what is held in memory, so the values below come from the file
        // alone.
        GameState._gs = new GameSettings();
        Assert.Equal((7, 2), (Saved().CurrentLevel, Saved().OwnedCats[0]));

        // Overwrites the save with a BinaryFormatter dictionary instead of a game state.
        using (FileStream file = File.Create(Path.Combine(save, "gameInfo.dat"))) {
            new BinaryFormatter().Serialize(file, new Dictionary<string, string> { ["cmd"] = "x" });
        }
        var refused = Assert.Throws<SerializationException>(() => new GameState().Load());
        Assert.Contains("Unexpected type in save file", refused.Message);
    }
}
