/*
 * Plays levels through the same typed commands a player gives, using the Game base class's Run
 * helper. Each test checks the text that Shell.Describe prints and the save that Saved reads back.
 * Change rewrites the save between commands, and the tests follow it with a load or a retry so the
 * scene reads the new values. Lose fails a level by spending every ball at once. Waits are game
 * time, counted in frames, except the lives test that sleeps against the real clock.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

public class PlayTests : Game {
    /// <summary>
    /// A fresh save has three balls (StartTests reads CurrentBalls 3), so three added balls use
    /// every slot, and out then sends them all off in the same frame.
    /// </summary>
    void Lose() { Run("call GameController OnAddNewBall", "call GameController OnAddNewBall", "call GameController OnAddNewBall", "out"); }

    [Fact]
    public void ALevelComesWithItsObjectsAndBackgroundAndTheBallsHitThem() {
        Run("call MainMenu OnStartGame", "call GameController CloseTutorial");
        Assert.Contains("image Background: bg1", shown);
        // Level 1 as shipped, with its bouncy block at half scale; BallIcon3 filled and BallIcon4
        // grey show three slots held and a fourth not owned.
        Assert.Contains("sprite BouncyBlock(Clone): BouncyBlock at (-1.3, -1.0) scale 0.5", shown);
        Assert.Contains("sprite BallIcon3: ball_filled", shown);
        Assert.Contains("sprite BallIcon4: ball_grey", shown);
        Run("call GameController OnAddNewBall");
        // Dropping one ball greys the highest filled icon, and the ball appears at its drop point.
        Assert.Contains("sprite BallIcon3: ball_grey", shown);
        Assert.Contains("sprite Ball(Clone): ball at (-2.5, 4.5)", shown);
        // The brittle brick takes two hits: the first fades it to alpha 0.5, the second removes
        // its clone from the scene.
        Assert.Contains("sprite BrittleBrick(Clone): BrittleBrick at (1.7, 1.4) alpha 0.5", Run("hit BrittleBrick"));
        Assert.DoesNotContain("BrittleBrick(Clone)", Run("hit BrittleBrick"));
        Assert.DoesNotContain("Target(Clone)", Run("hit Target"));
    }

    [Fact]
    public void WinningALevelCountsATreatAndTheFaderLeadsToTheNextLevel() {
        // Level 1 needs one ball and one target hit to win.
        Run("call MainMenu OnStartGame", "call GameController OnAddNewBall", "hit Target");
        Assert.Contains("button Next", shown);
        Assert.Contains("text TxtFish: \"1/3\"", shown);
        Assert.Contains("sprite Cat1(Clone): cat1_sad", shown);
        Assert.Contains("animation PanelCats: StartTrophyAnim", shown);
        Run("call GameController OnLoadNextLevel");
        Assert.Contains("sprite Target(Clone): Target at (0.3, 2.3)", shown);
        // The win both advances the save to level 2 and counts one treat for the first cat.
        Assert.Equal((2, 1), (Saved().CurrentLevel, Saved().CatTreats[0].TreatCount));
    }

    [Fact]
    public void WinningTheEndLevelCompletesTheGameAndARestartKeepsOrErasesTheCats() {
        // Sets the save to the end level, 20 in a fresh save, with the second cat one treat short;
        // load 2 reads it, and the loop hits until no target clone is left, since the level can
        // hold more than one.
        Action completeTheGame = () => {
            Change(s => { s.CurrentLevel = 20; s.CatTreats[1].TreatCount = 2; });
            Run("load 2", "call GameController OnAddNewBall");
            while (shown.Contains("Target(Clone)")) {
                Run("hit Target");
            }
            Assert.Contains("text TxtCompleted", shown);
            Assert.Contains("image Background: bg4", shown);
            Assert.Contains("sprite Cat2(Clone): cat2_owned", shown);
        };
        completeTheGame();
        // Restarting with the save keeps the second cat owned, so the second run can win it again
        // from a fresh treat count.
        Run("call GameController OnRestartSave");
        Assert.Equal((1, 2), (Saved().CurrentLevel, Saved().OwnedCats[0]));
        completeTheGame();
        Run("call GameController OnRestartErase");
        // Erasing clears owned cats and treats as well as the level.
        Assert.Equal((1, 0, 0), (Saved().CurrentLevel, Saved().OwnedCats.Count, Saved().CatTreats[1].TreatCount));
        Assert.Contains("image Background: bg1", shown);
    }

    [Fact]
    public void SpendingEveryBallLosesALifeAndWithoutLivesTheRetryAsksForThem() {
        Run("call MainMenu OnStartGame");
        Lose();
        Assert.Contains("button Retry", shown);
        // Five lives at the start, so one lost level shows x4.
        Assert.Contains("text TxtLives: \"x4\"", shown);
        // One life, stamped now, so no replenish is due when the retry reloads the level.
        Change(s => { s.CurrentLives = 1; s.LastLivesUpdate = DateTime.UtcNow; });
        Run("call GameController OnRetryLevel");
        Assert.DoesNotContain("button Retry", shown);
        Lose();
        // Losing the last life leaves the retry button listed as disabled.
        Assert.Contains("button Retry (disabled)", shown);
        Assert.Contains("text TxtRetry: \"You need lives\"", shown);
        Assert.Equal(0, Saved().CurrentLives);
        // a life that comes back brings the retry back
        Run("wait 60");
        // The newline right after the name proves the button is listed without the disabled mark.
        Assert.Contains("button Retry\n", shown);
        Assert.Contains("text TxtRetry: \"Retry Level\"", shown);
    }

    [Fact]
    public void ABallLivesWhileItBouncesAndIsSpentWhenItsBouncesDieDown() {
        Run("call MainMenu OnStartGame", "call GameController OnAddNewBall");
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        Action<float[]> fall = heights => {
            foreach (float y in heights) {
                // The position is set by hand before each 0.02-second wait, so the ball's own code
                // sees this height path frame by frame.
                ball.transform.position = new Vector3(0, y, 0);
                Run("wait 0.02");
            }
        };
        // A drop from 3 and a bounce back up to 1 keep the ball alive.
        fall(new[] { 3f, 0.1f, 0f, 0.1f, 0.5f, 0.9f, 1f, 0.9f, 0.5f, 0.1f, 0f });
        Assert.True(ball.GetComponent<BallController>().IsAlive);
        // Bounces only 0.02 high are too small, and the ball is spent.
        fall(new[] { 0.02f, 0.04f, 0.02f });
        Assert.False(ball.GetComponent<BallController>().IsAlive);
    }

    [Fact]
    public void ALostLevelIsSkippedWithCoinsWhenThereAreEnough() {
        Run("call MainMenu OnStartGame");
        Lose();
        // A skip costs 2 coins in a fresh save, so 100 become 98; the three seconds give the skip
        // time to finish, and the skipped level counts a treat as a win would.
        Run("call GameController OnUse1Skip", "wait 3");
        Assert.Contains("text TxtCoins: \"x98\"", shown);
        Assert.Equal((2, 1), (Saved().CurrentLevel, Saved().CatTreats[0].TreatCount));
        Change(s => s.CurrentCoins = 1);
        Run("load 2");
        Lose();
        // With 1 coin, under the skip cost, the skip button is not shown.
        Assert.DoesNotContain("button Skip", shown);
        // The call works because a button of the scene is wired to this method, even though it is
        // hidden, so the method's own coin check keeps the level at 2.
        Run("call GameController OnUse1Skip", "wait 3");
        Assert.Equal(2, Saved().CurrentLevel);
    }

    [Fact]
    public void TheTutorialHandSwipesThenATouchTapsAndASecondTouchEndsIt() {
        Run("call MainMenu OnStartGame");
        // During the tutorial the hand starts at x 158 and one second later sits at x 558, while
        // the paddle follows the demo tinted red.
        Assert.Contains("image Hand: hand at (158.0, 300.0)", shown);
        Assert.Contains("text TxtSwipe", shown);
        Run("wait 1");
        Assert.Contains("image Hand: hand at (558.0, 300.0)", shown);
        Assert.Contains("sprite Paddle: paddle at (-2.8, -3.5) turned -68.8 (red)", shown);
        // The first touch ends the swipe demo and asks for a tap; a second touch ends that too.
        Run("touch 300 300");
        Assert.DoesNotContain("image Hand", shown);
        Assert.Contains("text TxtTap", shown);
        Run("release", "touch 300 300");
        Assert.DoesNotContain("TxtTap", shown);
        // Once the tutorial is done, a touch at x 600 steers the paddle to -75 degrees.
        Assert.Contains("turned -75", Run("release", "touch 600 300"));
    }

    [Fact]
    public void ClosingTheTutorialFreesThePaddleAndDisablingItKeepsItOffForLaterLevels() {
        Run("call MainMenu OnStartGame", "call GameController CloseTutorial");
        Assert.DoesNotContain("TxtSwipe", shown);
        // After the tutorial is closed, the first touch already steers.
        Assert.Contains("turned -75", Run("touch 600 300"));
        // The tutorial is switched off in level 2, and the check runs on the level after it, which
        // then starts without the hand.
        Run("release", "load 2", "call GameController OnDisableTutorial", "call GameController OnAddNewBall", "hit Target", "call GameController OnLoadNextLevel");
        Assert.DoesNotContain("image Hand", shown);
        Assert.Contains("turned -75", Run("touch 600 300"));
    }

    [Fact]
    public void ALostLifeComesBackAfterTheReplenishTimeWithItsCountdownShown() {
        Run("call MainMenu OnStartGame");
        Lose();
        // One second after the loss, 59 seconds are left.
        Assert.Contains("text TxtCountdown: \"00:59\"", Run("wait 1"));
        // 59 seconds in total still show four lives; the 60th brings the fifth, and the countdown
        // rests at 00:00.
        Assert.Contains("text TxtLives: \"x4\"", Run("wait 58"));
        Assert.Contains("text TxtLives: \"x5\"", Run("wait 1"));
        Assert.Contains("text TxtCountdown: \"00:00\"", shown);
    }

    [Fact]
    public void TheLivesDeservedSinceTheLastUpdateComeOnStartAndOnRegainingFocusUpToTheMaximum() {
        // 119.7 seconds ago equals one 60-second life already due, so starting shows two lives and
        // leaves 0.3 seconds before the next.
        Change(s => { s.CurrentLives = 1; s.LastLivesUpdate = DateTime.UtcNow.AddSeconds(-119.7); });
        Assert.Contains("text TxtLives: \"x2\"", Run("call MainMenu OnStartGame"));
        // Real time, not game frames: the lives are counted from DateTime.UtcNow, so 0.4 seconds
        // of sleep passes the 120-second mark before focus comes back.
        Thread.Sleep(400);
        Assert.Contains("text TxtLives: \"x3\"", Run("focus off", "focus on"));
        // An hour holds far more lives than are missing, so the count stops at the maximum of
        // five.
        Change(s => { s.CurrentLives = 1; s.LastLivesUpdate = DateTime.UtcNow.AddHours(-1); });
        Assert.Contains("text TxtLives: \"x5\"", Run("load 2"));
    }

    [Fact]
    public void TheShopSellsLivesAndBallSlotsOnlyForEnoughCoins() {
        // 35 coins: the ball slot costs 15 (20 left) and a life 15 (5 left); after that neither
        // purchase can be paid, so coins stay at x5.
        Change(s => s.CurrentCoins = 35);
        Run("call MainMenu OnStartGame", "call CanvasShop OnOpenShop", "call CanvasShop OnBuyExtraBallSlot");
        Assert.Contains("text TxtCoins: \"x20\"", shown);
        Assert.Contains("button BuyBall", shown);
        // A bought life goes past the maximum of five that replenishing stops at.
        Assert.Contains("text TxtLives: \"x6\"", Run("call CanvasShop OnBuy1Life"));
        Run("call CanvasShop OnBuy1Life", "call CanvasShop OnBuyExtraBallSlot");
        Assert.Contains("text TxtCoins: \"x5\"", shown);
        Assert.Equal((6, 4), (Saved().CurrentLives, Saved().CurrentBalls));
        Run("call GameController OnRetryLevel", "call CanvasShop OnOpenShop");
        // After the retry the bought fourth slot shows filled and a fifth grey.
        Assert.Contains("sprite BallIcon4: ball_filled", shown);
        Assert.Contains("sprite BallIcon5: ball_grey", shown);
        Assert.DoesNotContain("button BuyBall", shown);
        Assert.DoesNotContain("PanelShop", Run("call CanvasShop OnCloseShop"));
    }

    [Fact]
    public void ACatWonWithEnoughTreatsIsShownOwnedWithItsNameInMyCats() {
        Change(s => s.CatTreats[0].TreatCount = 2);
        // Two saved treats plus this win make the third, which wins the first cat.
        Run("call MainMenu OnStartGame", "call GameController OnAddNewBall", "hit Target", "call GameController OnMainMenu", "call MainMenu OnOpenMyCats");
        Assert.Contains("sprite Cat1: cat1_owned", shown);
        Assert.Contains("sprite Cat2: cat2_locked", shown);
        Assert.Contains("text TxtCat1: \"Whiskers\"", shown);
        Assert.Contains("== scene 1", Run("call MyCats OnBack"));
    }
}
