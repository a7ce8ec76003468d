/*
 * Plays the task chain that runs through the village NPCs. It covers accepting at cunZhang,
 * progress counted while mining, returning to deliver, rewards, and unlocks announced on the
 * banner. It also checks the target arrow and the switch into level two, where random tasks follow
 * one another.
 */
using UnityEngine;
using Xunit;

/// <summary>Tasks accepted and delivered at NPCs, their progress, rewards and unlocks.</summary>
public class TaskTests
{
    [Fact]
    public void ATaskIsAcceptedCountedReturnedAndDeliveredAtItsNpc()
    {
        // Task 2 begins in yellow text pointing to cunZhang, with the finger hint showing.
        Play.Start(2);
        Play.Sees("UI6/UITask/TaskDec: [ffeb04]去找村长[-]");
        Assert.True(UIEvent.instance.Finger.activeSelf);
        Play.Click("cunZhang");
        Play.Sees("地下有铜矿，挖两块回来吧。");
        // Two UIStory clicks page through the dialogue, and then the walk guide opens and is
        // closed.
        Play.Click("UIStory");
        Play.Click("UIStory");
        Play.Sees("UIGuide/MainGuide <WalkShow>");
        Play.Click("Close");
        Play.Wait(0.2f);
        Play.Sees("挖到2块铜矿(0/2)");
        // Digging down for 2 s puts the hero at (18,9). A step right then mines the first ore and
        // moves the count to 1/2.
        Play.Touch(2, "down");
        Assert.Equal((18, 9), Play.HeroCell);
        Play.Touch(0.5f, "right");
        Play.Sees("挖到2块铜矿(1/2)");
        // The second ore turns the task text from yellow [ffeb04] to green [00ff00].
        Play.Touch(1.5f, "left");
        Play.Sees("UI6/UITask/TaskDec: [00ff00]回去找村长[-]");
        // A five-second countdown lifts the hero back to (18,7).
        Play.WaitToSee("5 秒后回到地面！", 1.5f);
        Play.Wait(5);
        Assert.Equal((18, 7), Play.HeroCell);
        Play.Click("cunZhang");
        // Delivery pays prop 202 with a count of 2 and moves TaskId from 2 to 3.
        Play.Sees("ShowTips(Clone)/Label: 氧气瓶 * 2");
        Assert.Equal(2, GameDataScript.PropsList[202]);
        Assert.Equal(3, GameDataScript.TaskId);
        Play.Click("UIStory");
        Play.Wait(0.5f);
        Play.Sees("ChapterLogShow/uiLabel: 商人 解锁");
        Assert.True(UIEvent.instance.businessman.activeSelf);
        Play.Sees("[ffeb04]去找商人[-]");
        Play.NoErrors();
    }

    [Fact]
    public void FinishingATaskAnnouncesWhatItUnlocksAndSetsTheHintBadges()
    {
        // TaskStatus 2 seeds task 5 as ready to hand in at cunZhang.
        Play.Start(5, ("TaskStatus", 2));
        Play.Click("cunZhang");
        Play.Sees("ShowTips(Clone)/Label: 钻石 * 10");
        Assert.Equal(6, GameDataScript.TaskId);
        // Child 2 of EndLess and of Upgrade is the hint badge, and both must show after the
        // hand-in.
        Assert.True(UIEvent.instance.EndLess.activeSelf);
        Assert.True(UIEvent.instance.EndLess.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(UIEvent.instance.Upgrade.transform.GetChild(2).gameObject.activeSelf);
        Play.Click("UIStory");
        // The three unlock messages follow one another on the banner, each within 3 s.
        foreach (string news in new[] { "冒险家 解锁", "背包 解锁", "飞行 解锁" }) Play.WaitToSee("ChapterLogShow/uiLabel: " + news, 3);

        // Task 7 is aimed at target 6. The businessman leaves it open with status 1, while the
        // girl completes it and moves TaskId to 8.
        Play.Start(7, ("TaskStatus", 1), ("TaskTarget", 6), ("TaskTargetMax", 1));
        Play.Click("businessman");
        Assert.Equal(1, GameDataScript.TaskStatus);
        Play.Click("Close");
        Play.Click("girl");
        Play.Sees("谢谢你来看我！");
        Assert.Equal(8, GameDataScript.TaskId);
        Play.NoErrors();
    }

    [Fact]
    public void ATaskWithATargetCellShowsTheArrowEveryThirtySeconds()
    {
        Play.Start(5, ("TaskStatus", 1), ("TaskTarget", 301), ("TaskTargetMax", 1));
        // The hint appears only after about 30 s, so the wait allows 31.
        Play.WaitToSee("ChapterLogShow/uiLabel: 我应该去左边看看！", 31);
        Assert.True(Play.Hero.TargetArrow.activeInHierarchy);
        // The arrow hangs under the hero's leftGo and hides itself within 3.1 s.
        Assert.Same(Play.Hero.leftGo.transform, Play.Hero.TargetArrow.transform.parent);
        Play.Wait(3.1f);
        Assert.False(Play.Hero.TargetArrow.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void TheChapterChangeLoadsLevelTwoThenRandomTasksFollowOneAnother()
    {
        // Starting at task 9 switches chapters. The loading screen shows one of the
        // ConfigData.Tips descriptions and level 2's map is loaded.
        Play.Start(9);
        Assert.True(UIEvent.instance.Loading.activeSelf);
        Assert.Contains(ConfigData.Tips.Values, t => t.Description == UIEvent.instance.LoadingTxt.text);
        Assert.Equal(2, BattleMap.instance.levelID);
        Assert.Equal("第二章 深渊", GameControy.instance.chapter.text);
        Assert.Equal(100220, BattleMap.instance.mapData[17, 9]);
        // Loading hides within 1.2 s.
        Play.Wait(1.2f);
        Assert.False(UIEvent.instance.Loading.activeSelf);
        Play.Click("UIStory");
        Play.Wait(0.3f);
        // After the story a random task is drawn from 900 to 914 inclusive, started with status 1,
        // and levelMax is saved as 9.
        Assert.InRange(GameDataScript.TaskId, 900, 914);
        Assert.Equal(9, PlayerPrefs.GetInt("levelMax"));
        Assert.Equal(1, GameDataScript.TaskStatus);
        Play.Sees("UI6/UITask/TaskDec: [ffeb04]" + ConfigData.Task[GameDataScript.TaskId].Description);

        // Handing in task 903 on start pays 3 diamonds and moves on to task 905 with status 1.
        Play.Start(903, ("TaskStatus", 2), ("levelMax", 9), ("levelID", 2));
        Assert.Equal(3, GameDataScript.Daimond);
        Assert.Equal(905, GameDataScript.TaskId);
        Assert.Equal(1, GameDataScript.TaskStatus);
        // From (18,12) a step left digs a gem, taking this task to 1/2.
        Play.PutHero(18, 12);
        Play.Touch(0.4f, "left");
        Play.Sees("UI6/UITask/TaskDec: [ffeb04]挖到2颗宝石(1/2)[-]");
        Play.NoErrors();
    }
}
