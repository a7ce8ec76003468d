/*
 * Checks trophies. Play actions reach TrophyScript.TrophyTrigger. Some trophies add up their
 * counts while others keep the highest value. Reached tiers are claimed for diamonds in the girl's
 * list, and tier and count survive SaveGame and a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Trophies counted from play, claimed at the girl, kept in the save.</summary>
public class TrophyTests
{
    [Fact]
    public void ReachingATierAnnouncesItAndTheGirlPaysItsDiamonds()
    {
        Play.Start(8, Play.NoGuides);
        // The dig down adds 1 to DUG_SOIL.
        Play.Touch(2, "down");
        Assert.Equal(1, GameDataScript.TrophyCurrentValue[TrophyScript.DUG_SOIL]);
        // Mining to the right reaches the first mining tier, which raises the banner and the badge
        // at child 2 of the girl.
        Play.Touch(0.5f, "right");
        Play.WaitToSee("ChapterLogShow/uiLabel: 采矿 成就达成", 3);
        Assert.True(UIEvent.instance.girl.transform.GetChild(2).gameObject.activeSelf);
        Play.Click("girl");
        Play.Sees("UITrophy/Grid/TrophyItem(Clone)/star1 [Star]\nUITrophy/Grid/TrophyItem(Clone)/Title: 采矿\nUITrophy/Grid/TrophyItem(Clone)/Dec: 获得矿石1/1\nUITrophy/Grid/TrophyItem(Clone)/Rewards/RewardsValue: X1");
        // Clicking row 2, a tier not yet reached, pays nothing, so diamonds stay at 0.
        Play.Click("TrophyItem(Clone)", 2);
        Assert.Equal(0, GameDataScript.Daimond);
        // Claiming row 1 pays 1 diamond and moves that row on to its next goal, 1/10.
        Play.Click("TrophyItem(Clone)", 1);
        Play.Sees("领取成功！");
        Assert.Equal(1, GameDataScript.Daimond);
        Play.Sees("UITrophy/DiamondNum: 1");
        Play.Sees("TrophyItem(Clone)/Dec: 获得矿石1/10");
        Play.Click("close");
        // The badge clears once nothing is left to claim.
        Assert.False(UIEvent.instance.girl.transform.GetChild(2).gameObject.activeSelf);
        Play.Sees("UI1/left");

        BattleMap.instance.SaveGame();
        Play.Restart();
        // After a save and restart, GAIN_MINERAL sits at tier 2 with its count of 1 kept.
        Assert.Equal(2, GameDataScript.TrophyCurrentLv[TrophyScript.GAIN_MINERAL]);
        Assert.Equal(1, GameDataScript.TrophyCurrentValue[TrophyScript.GAIN_MINERAL]);
        Play.NoErrors();
    }

    [Fact]
    public void TrophiesSumOrKeepTheBestCountOnceTheGirlIsUnlockedAndStopWhenAllAreClaimed()
    {
        // At task 6 the girl is not yet unlocked, so a trigger stores nothing.
        Play.Start(6);
        TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY, 5);
        Assert.False(GameDataScript.TrophyCurrentValue.ContainsKey(TrophyScript.GAIN_MONEY));
        Play.Start(8);
        // GAIN_MONEY adds up, 5 + 5 = 10, while DEPTH_OF_DUG keeps its best, so 30 then 20 leaves
        // 30.
        TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY, 5);
        TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY, 5);
        Assert.Equal(10, GameDataScript.TrophyCurrentValue[TrophyScript.GAIN_MONEY]);
        TrophyScript.Instance.TrophyTrigger(TrophyScript.DEPTH_OF_DUG, 30);
        TrophyScript.Instance.TrophyTrigger(TrophyScript.DEPTH_OF_DUG, 20);
        Assert.Equal(30, GameDataScript.TrophyCurrentValue[TrophyScript.DEPTH_OF_DUG]);
        // Reaching 10 money sets the GAIN_MONEY tier's finish flag to 1.
        Assert.Equal(1, GameDataScript.TrophyCurrentLvFinish[TrophyScript.GAIN_MONEY]);
        Play.Wait(3);
        BattleMap.instance.chapterLogShow.gameObject.SetActive(false);
        // Another GAIN_MONEY trigger while that tier waits to be claimed does not bring the hidden
        // banner back.
        TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY, 5);
        Assert.False(BattleMap.instance.chapterLogShow.gameObject.activeSelf);
        Play.Click("girl");
        // Row is the 1-based position of the DEPTH_OF_DUG item in the grid, found by counting the
        // items before it.
        int row = 1 + TrophyScript.Instance.UITrophy.GetComponent<TrophyValueScript>().Grid.transform.Cast<Transform>()
            .TakeWhile(t => t.GetComponent<TrophyItemValueScript>().ID != TrophyScript.DEPTH_OF_DUG).Count();
        // Depth 1000 reaches all five tiers. The flag stays at 1 before every claim, and after the
        // fifth claim the level is 6.
        TrophyScript.Instance.TrophyTrigger(TrophyScript.DEPTH_OF_DUG, 1000);
        for (int tier = 1; tier <= 5; tier++)
        {
            Assert.Equal(1, GameDataScript.TrophyCurrentLvFinish[TrophyScript.DEPTH_OF_DUG]);
            Play.Click("TrophyItem(Clone)", row);
        }
        Assert.Equal(6, GameDataScript.TrophyCurrentLv[TrophyScript.DEPTH_OF_DUG]);
        Play.Sees("TrophyItem(Clone)/Finish");
        // Once every tier is claimed the row shows Finish, and a deeper trigger leaves the value
        // at 1000.
        TrophyScript.Instance.TrophyTrigger(TrophyScript.DEPTH_OF_DUG, 5000);
        Assert.Equal(1000, GameDataScript.TrophyCurrentValue[TrophyScript.DEPTH_OF_DUG]);
        Play.NoErrors();
    }
}
