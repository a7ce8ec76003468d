/*
 * Drives the game through its UI as a player would, using the Play helpers and Engine.Step, and
 * checks endless mode end to end. Entering spends stamina, and the run falls through endless maps
 * against a countdown. Some items are refused, and the game-over panel pays out and records the
 * best depth. A second test checks hourly stamina refill from a stored timestamp and refusal at
 * zero stamina. A third checks that rank-row rewards are claimed only once and that the panel then
 * moves to the next rank group.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Endless mode with its stamina, and the rank list.</summary>
public class EndlessTests
{
    [Fact]
    public void AnEndlessRunFallsThroughMapsSetsARecordAndEndsWithRewards()
    {
        Play.Start(6, ("TaskStatus", 1), ("TaskTarget", 1), ("TaskTargetMax", 1), ("endLess", 5), Play.NoGuides, ("Money", 10),
            ("PropsList", "211:1;219:1;"), ("UseList", "1:211;2:219;"));
        Play.Click("EndLess");
        // The stored best depth of 5 is shown as the record to beat.
        Play.Sees("PowerPanel/historyLabel: 5");
        Assert.Equal(5, Enumerable.Range(1, 5).Count(i => Play.Screen.Contains("PowerPanel/power" + i)));
        Play.Click("enterButton");
        Assert.Equal(4, PlayerPrefs.GetInt("power"));
        Assert.Equal(2, GameDataScript.TaskStatus);
        Assert.Equal(GameType.EndlessMode, BattleMap.instance.gameType);
        Play.Sees("UIGuide/MainGuide <EndlessMode>");
        Assert.Equal((8, 14), Play.HeroCell);
        Assert.False(BattleMap.instance.villageObject.activeSelf);
        // On the first endless map, row 19 just below the start holds -1; once the second map
        // loads, the same cell holds 100000.
        Assert.Equal(-1, BattleMap.instance.mapData[8, 19]);
        Assert.Equal(100000, BattleMap.instance.mapData[8, 20]);
        Play.Click("Close");
        Play.Sees("UI5/endLessFloor = 1.00");
        Play.WaitToSee("新记录：", 3);
        Play.WaitToSee("ChapterLogShow/uiSprite [NewRecord]", 3);
        // At most 600 frames are stepped, so a run that never reaches the second map fails the
        // assertion instead of hanging.
        for (int n = 0; n < 600 && BattleMap.instance.levelID < 2; n++) Engine.Step();
        Assert.Equal(2, BattleMap.instance.levelID);
        Assert.InRange(BattleMap.instance.endLessTimerCurrent, 55, 60);
        Assert.Equal(100000, BattleMap.instance.mapData[8, 19]);
        for (int n = 0; n < 600 && Play.HeroCell.y < 113; n++) Engine.Step();
        Play.Wait(1);
        Assert.Equal(113, Play.HeroCell.y);
        // Slot 1 holds item 211, which endless mode refuses, so its count stays at 1.
        Play.Click("1");
        Play.Sees("无尽关卡不能使用！");
        Assert.Equal(1, GameDataScript.PropsList[211]);
        // The camera sits 168 units below the hero; a precision of 0 compares the values after
        // rounding to whole units.
        Assert.Equal(Play.Hero.transform.localPosition.y - 168, Camera.main.transform.localPosition.y, 0);
        int depth = Play.Hero.endLessM, money = GameDataScript.Money;
        Assert.InRange(depth, 190, 199);
        Play.Sees("UI5/heroM: " + depth + " M");
        Assert.True(Play.Hero.endLessGold > 0);
        float bar = UIEvent.instance.endLessFloor.value;
        Play.Wait(20);
        // Over 20 seconds the floor bar drains by between 0.2 and 0.3.
        Assert.InRange(bar - UIEvent.instance.endLessFloor.value, 0.2f, 0.3f);
        float timer = BattleMap.instance.endLessTimerCurrent;
        Play.Click("2");
        // Slot 2 holds item 219, which adds 10 seconds to the countdown; the check uses one
        // decimal place.
        Assert.Equal(timer + 10, BattleMap.instance.endLessTimerCurrent, 1);
        // The test allows up to 70 seconds for the countdown to end the run and show the depth
        // reached.
        Play.WaitToSee("GameOver/endLess/reach: " + depth, 70);
        int diamonds = int.Parse(BattleMap.instance.gameOverPanelScript.diamond.text), gold = int.Parse(BattleMap.instance.gameOverPanelScript.god.text);
        Assert.InRange(diamonds, 3, 5);
        Assert.InRange(gold, 50, 99);
        // The gold shown on the panel is added to money, and the depth becomes the new stored
        // record.
        Assert.Equal(money + gold, GameDataScript.Money);
        Assert.Equal(depth, PlayerPrefs.GetInt("endLess"));
        Play.Click("confirm");
        Play.Wait(0.5f);
        Assert.Equal(GameType.levelMode, BattleMap.instance.gameType);
        Assert.Equal((18, 7), Play.HeroCell);
        Assert.True(BattleMap.instance.villageObject.activeSelf);
        Play.Sees("UI1/left");
        Play.Wait(5);
        Play.Click("EndLess");
        Play.Click("UIStory");
        Play.Click("EndLess");
        Play.Click("enterButton");
        money = GameDataScript.Money;
        // This is a second run: the test waits until some gold is picked up, then zeroes the timer
        // to end the run at once. The panel then shows 1 gold, and money rises by exactly that
        // amount.
        for (int n = 0; n < 300 && Play.Hero.endLessGold == 0; n++) Engine.Step();
        BattleMap.instance.endLessTimerCurrent = 0;
        Play.WaitToSee("GameOver/endLess/god: 1", 3);
        Assert.Equal(money + 1, GameDataScript.Money);
        Play.NoErrors();
    }

    [Fact]
    public void StaminaRefillsOneAnHourAndEnteringWithNoneIsRefused()
    {
        // 2 h 10 min before now, written field by field as the panel reads them (hour - 3, minute + 50),
        // so the same day and the minute carry hold at any time of day.
        DateTime now = DateTime.Now;
        Play.Start(7);
        // With 2 stamina and a stored time 2 h 10 min back, opening the panel adds one point per
        // full hour, so 2 + 2 = 4.
        PlayerPrefs.SetInt("power", 2);
        foreach ((string key, int value) in new[] { ("Year", now.Year), ("Month", now.Month), ("Day", now.Day), ("Hour", now.Hour - 3), ("Minute", now.Minute + 50), ("Second", now.Second) })
            PlayerPrefs.SetInt(key, value);
        Play.Click("EndLess");
        Assert.Equal(4, PlayerPrefs.GetInt("power"));
        Play.Click("closeButton");
        PlayerPrefs.SetInt("power", 0);
        Play.Click("EndLess");
        Play.Wait(2.1f);
        // The 10 minutes already into the next hour leave 50:00 until the next point, or 49 and
        // some seconds once the 2.1 s wait has ticked it down.
        Assert.Matches("^(50:00|49:[0-5][0-9])$", UIEvent.instance.powerPanel.timeLabel.text);
        Play.Sees("PowerPanel/timeLabel: ");
        Play.Click("enterButton");
        Play.Sees("体力不足");
        Assert.Equal(GameType.levelMode, BattleMap.instance.gameType);
        Play.NoErrors();
    }

    [Fact]
    public void RankRowsAroundTheBestDepthAreClaimedOnceThenTheNextGroupShows()
    {
        Play.Start(7, ("endLess", 15));
        Play.Click("EndLess");
        // With a best depth of 15, the list shows three names above the player's row and two below
        // it.
        Assert.Equal(new[] { "阿强", "老王", "大壮", "--您的成绩--", "小明", "阿土" }, RankScript.Instance.UIRank.GetComponent<RankValueScript>().Grid.transform.Cast<Transform>().Select(t => t.GetComponent<RankItemValueScript>().Name.text));
        // Clicking the third row is refused with the ranking message. The fifth row pays 5
        // diamonds once and is then marked as claimed, and a second click on it pays nothing.
        Play.Click("RankItem(Clone)", 3);
        Play.Sees("排名超过才能领取");
        Play.Click("RankItem(Clone)", 5);
        Play.Sees("钻石 * 5");
        Assert.Equal(5, GameDataScript.Daimond);
        Play.Sees("RankItem(Clone)/RewardsNum: 已领");
        Play.Click("RankItem(Clone)", 5);
        Assert.Equal(5, GameDataScript.Daimond);

        // With a best depth of 100 and the four rankguid flags set, claiming a row pays 20
        // diamonds. Reopening the panel then moves to rank group 2, which is led by a new name.
        Play.Start(7, ("endLess", 100), ("rankguid1", 1), ("rankguid2", 1), ("rankguid3", 1), ("rankguid4", 1));
        Play.Click("EndLess");
        Play.Click("RankItem(Clone)", 2);
        Assert.Equal(20, GameDataScript.Daimond);
        Play.Click("closeButton");
        Play.Click("EndLess");
        Play.Wait(0.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("RankGroup"));
        Play.Sees("RankItem(Clone)/Name: 矿王");
        Play.NoErrors();
    }
}
