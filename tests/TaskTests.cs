using UnityEngine;
using Xunit;

/// <summary>Job 13: tasks accepted and delivered at NPCs, their progress, rewards and unlocks.</summary>
public class TaskTests
{
    [Fact]
    public void ATaskIsAcceptedCountedReturnedAndDeliveredAtItsNpc()
    {
        Play.Start(2);
        Play.Sees("UI6/UITask/TaskDec: [ffeb04]去找村长[-]");
        Assert.True(UIEvent.instance.Finger.activeSelf);
        Play.Click("cunZhang");
        Play.Sees("地下有铜矿，挖两块回来吧。");
        Play.Click("UIStory");
        Play.Click("UIStory");
        Assert.True(GuideScript.Instance.UIGuide.activeSelf);
        Play.Click("Close");
        Play.Wait(0.2f);
        Play.Sees("挖到2块铜矿(0/2)");
        Play.Touch(2, "down");
        Assert.Equal((18, 9), Play.HeroCell);
        Play.Touch(0.5f, "right");
        Play.Sees("挖到2块铜矿(1/2)");
        Play.Touch(1.5f, "left");
        Play.Sees("UI6/UITask/TaskDec: [00ff00]回去找村长[-]");
        Play.WaitToSee("5 秒后回到地面！", 1.5f);
        Play.Wait(5);
        Assert.Equal((18, 7), Play.HeroCell);
        Play.Click("cunZhang");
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
}
