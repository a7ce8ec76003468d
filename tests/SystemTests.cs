/*
 * Drives the game through the Play, Engine and Program helpers, then checks the pause menu, save
 * and reload, the chapter banner and floating tips, the broadcast panel, sounds, analytics events,
 * the test HTTP post and the mask offset. Each test begins with Play.Start. Its first argument is
 * the task id, since a later save stores it as TaskId, and its pairs seed saved values. The test
 * then feeds touches, clicks and waits, and reads state back from the singletons and PlayerPrefs.
 * Play.Restart shows what survives a save, and every test ends with Play.NoErrors.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Pause menu, saving, banners, tips, broadcast, sound, analytics, HTTP and the mask.</summary>
public class SystemTests
{
    [Fact]
    public void ThePauseMenuStartsOverKeepingDiamondsReloadsAndQuitsWithASave()
    {
        // Diamonds and money are both seeded, so the new game can be seen keeping the 40 diamonds
        // while it resets money to 0 and the task to 1.
        Play.Start(3, ("Daimond", 40), ("Money", 50));
        // Clicking close opens the pause menu, and the battle map must report gameStop while it is
        // open.
        Play.Click("close");
        Assert.True(PauseScript.Instance.UIPause.activeSelf);
        Assert.True(BattleMap.instance.gameStop);
        Play.Click("NewGame");
        Assert.Equal(40, GameDataScript.Daimond);
        Assert.Equal(0, GameDataScript.Money);
        Assert.Equal(1, GameDataScript.TaskId);
        Assert.NotNull(TaskScript.Instance.GetComponent<PlayStory>());

        // This second start is the state that LoadGame returns to: money 50, prop 202 with count 2
        // and one use slot.
        Play.Start(2, ("Money", 50), ("Story", 1), ("PropsList", "202:2;"), ("UseList", "1:202;"));
        // The dig down and the step left earn one coin, taking money from 50 to 51, and change map
        // cell [18,8].
        Play.Touch(2, "down");
        Play.Touch(0.5f, "left");
        Assert.Equal(51, GameDataScript.Money);
        Play.Click("1");
        Play.Click("close");
        // LoadGame brings back the seeded state: money 50, slot count 2, the hero at (18,7) and
        // cell [18,8] back at 103000.
        Play.Click("LoadGame");
        Assert.Equal(50, GameDataScript.Money);
        Play.Sees("UI2/1/Num: 2");
        Assert.Equal((18, 7), Play.HeroCell);
        Assert.Equal(103000, BattleMap.instance.mapData[18, 8]);

        // The same moves are made again, but QuitGame saves before asking the engine to quit, so
        // money 51 and cell value 100000 survive the restart.
        Play.Touch(2, "down");
        Play.Touch(0.5f, "left");
        Play.Click("close");
        Play.Click("QuitGame");
        Assert.True(Engine.QuitRequested);
        Play.Restart();
        Assert.Equal(51, GameDataScript.Money);
        Assert.Equal(100000, BattleMap.instance.mapData[18, 8]);
        Play.NoErrors();
    }

    [Fact]
    public void ASaveHoldsThePlayersStateAndAMapFromAnotherVersionIsReplaced()
    {
        // The open task aimed at target 301 and the seeded lists let the save be compared key by
        // key.
        Play.Start(5, ("TaskStatus", 1), ("TaskTarget", 301), ("TaskTargetMax", 1), ("MineList", "220:3;"), ("PropsList", "206:2;"),
            ("UseList", "1:206;"), ("FlyLv", 2), ("Daimond", 9), ("FristGetProps", "206;"));
        Play.Touch(2, "down");
        // SaveGame is called directly, and the string lists must come back in the same "id:count;"
        // form they were seeded in.
        BattleMap.instance.SaveGame();
        foreach ((string key, string value) in new[] { ("MineList", "220:3;"), ("PropsList", "206:2;"), ("UseList", "1:206;"), ("FristGetProps", "206;") })
            Assert.Equal(value, PlayerPrefs.GetString(key));
        // Story and levelID were never seeded, yet both must read back as 1.
        foreach ((string key, int value) in new[] { ("FlyLv", 2), ("Daimond", 9), ("TaskId", 5), ("TaskStatus", 1), ("TaskTargetMax", 1), ("Story", 1), ("levelID", 1) })
            Assert.Equal(value, PlayerPrefs.GetInt(key));
        // levelMap is stored as tab-separated values, and its first 24 entries are -1.
        Assert.StartsWith(string.Join("\t", Enumerable.Repeat("-1", 24)), PlayerPrefs.GetString("levelMap"));
        Play.Restart();
        Assert.Equal(100000, BattleMap.instance.mapData[18, 8]);
        // With Version set to "0.9", the next restart drops the saved map and loads a new one, so
        // the dug cell reads 103000 again instead of 100000.
        PlayerPrefs.SetString("Version", "0.9");
        Play.Restart();
        Assert.Equal(103000, BattleMap.instance.mapData[18, 8]);
        Play.NoErrors();
    }

    [Fact]
    public void TheBannerShowsPicturesBeforeTextsAndTipsRiseAndVanish()
    {
        // Four seconds let the banner from starting finish and hide itself.
        Play.Start(2);
        Play.Wait(4);
        ChapterLogShow log = BattleMap.instance.chapterLogShow;
        Assert.False(log.gameObject.activeSelf);
        log.gameObject.SetActive(true);
        // A label is queued between two pictures, yet both pictures show first and the label comes
        // last.
        log.SetShow("complete");
        log.SetLabelShow("一");
        log.SetShow("NewRecord");
        // After one step the banner still sits off to the left, between -1000 and -800, and it
        // slides to x = 0 within 0.4 s.
        Engine.Step();
        Assert.InRange(log.transform.localPosition.x, -1000, -800);
        Play.Wait(0.4f);
        Assert.Equal(0, log.transform.localPosition.x);
        Play.Sees("ChapterLogShow/uiSprite [complete]");
        // Each entry holds for roughly 1.5 to 1.7 s, in the order complete, NewRecord, label, and
        // the banner hides once the queue is empty.
        Play.Wait(1.4f);
        Play.Sees("ChapterLogShow/uiSprite [NewRecord]");
        Play.Wait(1.7f);
        Play.Sees("ChapterLogShow/uiLabel: 一");
        Play.Wait(1.7f);
        Assert.False(log.gameObject.activeSelf);
        log.gameObject.SetActive(true);
        // A picture queued while a label is already showing waits its turn and appears within 1.5
        // s.
        log.SetLabelShow("二");
        Play.Wait(0.5f);
        log.SetShow("complete");
        Engine.Step();
        Play.Sees("ChapterLogShow/uiLabel: 二");
        Play.WaitToSee("ChapterLogShow/uiSprite [complete]", 1.5f);

        BattleMap.ShowTips("浮起");
        ShowTips tip = Play.Find<ShowTips>();
        // The tip must rise within half a second. After 1.1 s in total it is destroyed, and
        // Unity's overloaded bool then reads false.
        float y = tip.transform.position.y;
        Play.Wait(0.5f);
        Assert.True(tip.transform.position.y > y);
        Play.Wait(0.6f);
        Assert.False(tip);
        Play.NoErrors();
    }

    [Fact]
    public void TheBroadcastPanelShowsForASecondAndAHalfOrUntilClicked()
    {
        Play.Start(2);
        // After 1 s the panel is still up and the tag has a scale of about 2. By 1.6 s the panel
        // has hidden itself.
        BroadcastScript.Instance.ShowPanel(2, BroadcastScript.CHAPTER_BC);
        Transform tag = BroadcastScript.Instance.UIBroadcast.GetComponent<BroadcastValueScript>().Tag.transform;
        Play.Wait(1);
        Assert.True(BroadcastScript.Instance.UIBroadcast.activeSelf);
        Assert.InRange(tag.localScale.x, 1.9f, 2.1f);
        Play.Wait(0.6f);
        Assert.False(BroadcastScript.Instance.UIBroadcast.activeSelf);
        // The call with no arguments opens the panel again, and a click on it must hide it at
        // once.
        BroadcastScript.Instance.ShowPanel();
        Play.Click("UIBroadcast");
        Assert.False(BroadcastScript.Instance.UIBroadcast.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void EachActionPlaysItsSoundUnlessSoundIsOff()
    {
        // NoGuides keeps the guide screens away, so the touches reach the hero straight away.
        Play.Start(2, Play.NoGuides);
        AudioSource source = AudioManager.instance.audioSource;
        Play.Touch(0.3f, "left");
        Assert.Equal("walk", source.clip.name);
        Play.Touch(0.3f, "up");
        Assert.Equal("fly", source.clip.name);
        Play.Wait(1);
        Play.Touch(0.3f, "down");
        Assert.Equal("dug", source.clip.name);
        // From (10,9) a step left picks something up. The pickUp sound plays as a one-shot, so the
        // clip stays on walk.
        Play.PutHero(10, 9);
        Play.Touch(0.4f, "left");
        Assert.Contains("pickUp (one shot)", source.played);
        Assert.Equal("walk", source.clip.name);
        // After close, EndLessGuide and Close, walking adds nothing to source.played and nothing
        // plays.
        Play.Click("close");
        Play.Click("EndLessGuide");
        Play.Click("Close");
        int played = source.played.Count;
        Play.Touch(0.5f, "left");
        Assert.Equal(played, source.played.Count);
        Assert.False(source.isPlaying);
        // The MainGuide route brings the walk sound back.
        Play.Click("close");
        Play.Click("MainGuide");
        Play.Click("Close");
        Play.Touch(0.5f, "right");
        Assert.Equal("walk", source.clip.name);
        Assert.True(source.isPlaying);
        Play.NoErrors();
    }

    [Fact]
    public void AnalyticsRecordTheSessionAndThePlayersEvents()
    {
        Play.Start(2);
        // Starting the game must log these three events first and in this order.
        Assert.Equal(new[] { "start app key App Store", "log True", "resume app key App Store" }, Umeng.Analytics.Events.Take(3));
        // The resume and pause commands each add one event after the first three.
        Program.Command(new[] { "resume" });
        Program.Command(new[] { "pause" });
        Assert.Equal(new[] { "resume app key App Store", "pause" }, Umeng.Analytics.Events.Skip(3).Take(2));
        Play.Click("cunZhang");
        Assert.Contains("event accept_task", Umeng.Analytics.Events);
        // The gui commands record start and finish events, and these must be the last two entries.
        Program.Command(new[] { "gui", "StartLevel" });
        Program.Command(new[] { "gui", "FinishLevel" });
        Assert.Equal(new[] { "startLevel your level name", "finishLevel your level name" }, Umeng.Analytics.Events.Skip(Umeng.Analytics.Events.Count - 2));
        // Broadcasting OnApplicationQuit must leave kill as the final event.
        Engine.Broadcast("OnApplicationQuit");
        Assert.Equal("kill", Umeng.Analytics.Events.Last());
        Play.NoErrors();
    }

    [Fact]
    public void TestHttpPostsToTheServerAndLogsTheReplyOrTheError()
    {
        Play.Start(2);
        // Standard error is swapped for a StringWriter so HttpScript's log can be read. The
        // finally block restores it for the tests that follow.
        TextWriter stderr = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            // Random.Next excludes its upper bound, so the port falls between 20000 and 29999.
            int port = new System.Random().Next(20000, 30000);
            using (GameServer server = new GameServer(port))
            {
                HttpScript.Instance.url = server.Url;
                HttpScript.Instance.TestHttp(5);
                // Each poll steps the engine and sleeps 10 ms. With at most 150 polls, the reply
                // has about 1.5 s to arrive.
                for (int n = 0; n < 150 && !log.ToString().Contains("ok pt=5"); n++) { Engine.Step(); System.Threading.Thread.Sleep(10); }
            }
            Assert.Contains("ok pt=5", log.ToString());
            // The server was disposed when the using block ended, so this second post to the same
            // URL must log an error that contains "refused".
            HttpScript.Instance.TestHttp(6);
            for (int n = 0; n < 150 && !log.ToString().Contains("refused"); n++) { Engine.Step(); System.Threading.Thread.Sleep(10); }
            Assert.Contains("refused", log.ToString());
        }
        finally { Console.SetError(stderr); }
        Play.NoErrors();
    }

    [Fact]
    public void TheMaskFollowsTheHerosDistanceFromTheCamera()
    {
        Play.Start(2);
        Play.Touch(0.5f, "right");
        Play.Wait(0.5f);
        Mask mask = Play.Find<Mask>();
        Vector2 offset = mask.spriteRender.material.GetTextureOffset("_MaskTex");
        Vector3 d = mask.hero.localPosition - mask.camera.localPosition;
        // The x divisor, -1440 * 2560 / 1440, equals -2560. So a hero 256 units right of the
        // camera gives offset.x = -0.1, and y is divided by -1440. Both are compared to 4 decimal
        // places.
        Assert.Equal(d.x / (-1440f * 2560 / 1440), offset.x, 4);
        Assert.Equal(d.y / -1440f, offset.y, 4);
        // The earlier move right makes sure the x check is not passing on a zero offset.
        Assert.NotEqual(0, offset.x);
        Play.NoErrors();
    }
}
