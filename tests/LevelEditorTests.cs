using System.Linq;
using UnityEngine;
using Xunit;

public class LevelEditorTests : Game {
    [Fact]
    public void TheEditorSavesTheSceneListsTheSavedLevelsAndLoadsAChosenOneFromResources() {
        Run("load 5", "place Target 0 2", "place BrittleBrick 1 0", "set LevelNumber 21", "call GameController OnSaveLevel");
        var saved = Get<LevelEditor>("GameController").LoadLevelData("level21.txt");
        Assert.Equal(new[] { "BrittleBrick:1:0:0.5", "Target:0:2:0" }, saved.Select(o => o.ObjectName + ":" + o.PosX + ":" + o.PosY + ":" + o.FadeAmount).OrderBy(s => s));

        // an empty level 3 among the saved ones: loading it brings level 3 as the game ships it
        Run("load 5", "set LevelNumber 3", "call GameController OnSaveLevel", "load 5");
        Assert.Contains("dropdown Levels: ", shown);
        Assert.Contains("level21.txt", shown);
        Run("set Levels level3.txt", "call GameController OnLoadLevel");
        Assert.Contains("input LevelNumber: \"3\"", shown);
        Assert.Contains("sprite Target(Clone)", shown);

        for (int level = 1; level <= 20; level++) {
            Assert.Contains(Get<LevelEditor>("GameController").LoadResourceLevel("level" + level), o => o.ObjectName == "Target");
        }
    }
}
