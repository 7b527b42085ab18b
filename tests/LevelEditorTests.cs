using System.Linq;
using UnityEngine;
using Xunit;

public class LevelEditorTests : Game {
    [Fact]
    public void TheEditorSavesTheSceneListsTheSavedLevelsAndLoadsAChosenSavedOne() {
        // The editor is scene 5. The saved objects are sorted so placement order does not matter;
        // the brittle brick saves a fade of 0.5, the target 0.
        Run("load 5", "place Target 0 2", "place BrittleBrick 1 0", "set LevelNumber 21", "call GameController OnSaveLevel");
        var saved = Get<LevelEditor>("GameController").LoadLevelData("level21.txt");
        Assert.Equal(new[] { "BrittleBrick:1:0:0.5", "Target:0:2:0" }, saved.Select(o => o.ObjectName + ":" + o.PosX + ":" + o.PosY + ":" + o.FadeAmount).OrderBy(s => s));

        // a level 3 among the saved ones: loading it brings the saved one, not level 3 as the game ships it
        Run("load 5", "place Target 1 1", "set LevelNumber 3", "call GameController OnSaveLevel", "load 5");
        // Reloading the editor refreshes the list of saved levels.
        Assert.Contains("dropdown Levels: ", shown);
        Assert.Contains("level21.txt", shown);
        Run("set Levels level3.txt", "call GameController OnLoadLevel");
        Assert.Contains("input LevelNumber: \"3\"", shown);
        Assert.Contains("sprite Target(Clone): Target at (1.0, 1.0)", shown);
        Assert.DoesNotContain("Brick", shown);
        // SaveLevel has neither input field nor dropdown, so setting it fails.
        Assert.StartsWith("cannot do that", Run("set SaveLevel 3"));

        // balls dropped and lost in the editor, after a target hit, end nothing: no lives or panels to update
        var game = Get<GameController>("GameController");
        // Called directly, not through a "call" command, so no button needs to call it.
        game.OnAddNewBall();
        game.OnAddNewBall();
        game.OnAddNewBall();
        Assert.DoesNotContain("[error]", Logged("hit Target", "out", "wait 0.1"));

        // Every shipped level from 1 to 20 holds a target.
        for (int level = 1; level <= 20; level++) {
            Assert.Contains(Get<LevelEditor>("GameController").LoadResourceLevel("level" + level), o => o.ObjectName == "Target");
        }
    }
}
