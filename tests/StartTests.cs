/*
 * Checks the launch, a new save's first game and a continued save. The launch is checked frame by
 * frame, the new save through Launch and the title's start button, and the continued save through
 * a seeded save that includes an edited map.
 */
using UnityEngine;
using Xunit;

/// <summary>Launch, and start or continue the saved game.</summary>
public class StartTests
{
    [Fact]
    public void LaunchLoadsTheConfigBehindTheBackdropThenShowsTheTitle()
    {
        // Builds the scene by hand rather than through Play.Launch so the first frame can be
        // checked: the backdrop covers it and is gone by 0.5 s, once the config holds prop 200.
        Engine.Clear();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        Scene.Build();
        Engine.Step();
        Assert.True(GameControy.instance.LoadBack.activeInHierarchy);
        Play.Wait(0.5f);
        Assert.False(GameControy.instance.LoadBack.activeInHierarchy);
        Assert.True(ConfigData.props.ContainsKey(200));
        Play.Sees("UI7/Version: v1.0");
        Play.NoErrors();
    }

    [Fact]
    public void ANewSaveStartsAtLevelOneOnTheSurfaceWithNoMoney()
    {
        Play.Launch();
        Play.Click("BeginLoadClick");
        Play.Wait(1);
        Assert.Equal(1, BattleMap.instance.levelID);
        Assert.Equal((18, 7), Play.HeroCell);
        Assert.Equal("0", UIEvent.instance.MoneyNum.text);
        Assert.Equal("0", UIEvent.instance.DiamondNum.text);
        Assert.Equal(1, GameDataScript.TaskId);
        Assert.False(GameControy.instance.UI7.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void ASavedGameContinuesWithItsMoneyGearBagTaskAndMap()
    {
        // Every match of that tab-separated run in level1 has its third 103000 turned to 100000,
        // and the loaded game has cell 18,8 dug, so the map comes from levelMap.
        string map = ((TextAsset)Resources.Load("LevelData/level1")).text.Replace("103000\t103000\t103000\t103000\t103000\t100000", "103000\t103000\t100000\t103000\t103000\t100000");
        Play.Start(4, ("Money", 120), ("Daimond", 7), ("DugLv", 2), ("PropsList", "202:3;"), ("UseList", "1:202;"),
            ("TaskStatus", 1), ("TaskTarget", 1), ("TaskTargetMax", 1), ("levelID", 1), ("levelMap", map), ("Version", "1.0"));
        Play.Sees("UI3/MoneyNum: 120");
        Play.Sees("UI3/DiamondNum: 7");
        Assert.Equal(2, GameDataScript.DugLv);
        Play.Sees("UI2/1/Num: 3");
        Play.Sees("升级一次能力");
        Assert.Equal(100000, BattleMap.instance.mapData[18, 8]);
        Assert.True(UIEvent.instance.Upgrade.activeSelf);
        Play.NoErrors();
    }
}
