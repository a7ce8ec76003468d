/*
 * Plays whole scenes through Play to check monster movement, contact damage and invincibility,
 * bombs, mines and burning, hazards, death, hearts and revival, and the weighted drop choice. Each
 * test starts its own save, places the hero with PutHero, advances time with Wait, Engine.Step or
 * WaitToSee, and reads results from the screen dump or from BattleMap and GameDataScript. Most
 * tests pass Play.NoGuides in the save and end with NoErrors, so a logged error fails the test.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Monsters, hazards, death, the hearts and revival.</summary>
public class MonsterTests
{
    /// <summary>
    /// Monsters are found by their GameObject name, which is the spawn cell written as "x:y"; the
    /// result is null when no monster matches.
    /// </summary>
    static MonsterOneAI MonsterAt(int x, int y)
    {
        return Engine.SceneObjects().Select(g => g.GetComponent<MonsterOneAI>()).FirstOrDefault(m => m != null && m.name == x + ":" + y);
    }

    [Fact]
    public void AMonsterFallsPatrolsTurnsAndHurtsTheHeroAtMostEveryOneAndAHalfSeconds()
    {
        Play.Start(2, Play.NoGuides);
        MonsterOneAI faller = MonsterAt(1, 9), bat = MonsterAt(6, 15);
        Play.Wait(2);
        // In two seconds the faller drops from row 9 to row 14, while the bat leaves its spawn
        // column heading left.
        Assert.Equal((1, 14), Play.CellOf(faller));
        Assert.True(Play.CellOf(bat).Item1 < 6);
        Play.Wait(4);
        // After four more seconds the bat is right of column 3, so it has turned back.
        Assert.True(bat.transform.localPosition.x > BattleMap.SetPosition(3, 15).x);
        Play.PutHero(Play.CellOf(bat).Item1 + 1, 15);
        // The first contact takes a fifth of the bar within 1.6 s; the hero then stays invincible,
        // so a further second beside the bat costs nothing more.
        Play.WaitToSee("UI5/heroBlood [Blood] fill 0.80", 1.6f);
        Play.Wait(1);
        Play.Sees("UI5/heroBlood [Blood] fill 0.80");
        Assert.True(Play.Hero.status.IsInvincible());
        Play.NoErrors();
    }

    [Fact]
    public void ABombKillsAMonsterWhichDropsLootGivesItsRewardAndCountsForItsTask()
    {
        // Task 5 gets target 301 with a maximum of 1, so the single kill raises TaskStatus from 1
        // to 2; the bag holds one 209 bound to quick slot 1, which the click on "1" uses.
        Play.Start(5, ("TaskStatus", 1), ("TaskTarget", 301), ("TaskTargetMax", 1), ("PropsList", "209:1;"), ("UseList", "1:209;"), Play.NoGuides);
        Play.Wait(1);
        Play.PutHero(12, 15);
        MonsterOneAI bat = MonsterAt(6, 15);
        Play.Click("1");
        // Allows up to 150 frames for the blast to put the bat into its Die state.
        for (int n = 0; n < 150 && bat.GetComponentInChildren<Animator>().state != "Die"; n++) Engine.Step();
        Assert.Equal("Die", bat.GetComponentInChildren<Animator>().state);
        Play.WaitToSee("ShowTips(Clone)/Label: 钻石", 2.5f);
        // The destroyed bat compares false through Unity's bool operator, and cell 6,15 ends at
        // 100000, the same value digging leaves.
        Assert.False(bat);
        Assert.Equal(1, GameDataScript.Daimond);
        Assert.Equal(100000, BattleMap.instance.mapData[6, 15]);
        Assert.Equal(2, GameDataScript.TaskStatus);
        // The loot is one of the three ids that GetDropPropsId picks in
        // DropsAreChosenByTheirWeights.
        Assert.Contains(BattleMap.instance.cacheGoodsObject, g => g.activeSelf && g.GetComponent<GoodItem>() != null
            && new[] { "220", "202", "200" }.Contains(g.GetComponent<UISprite>().spriteName) && g.transform.parent.GetComponent<MapItemBox>().y == 0);
        Play.NoErrors();
    }

    [Fact]
    public void TheBossBarFollowsItsHealthAndKillingItIsAVictory()
    {
        Play.Start(2, ("PropsList", "209:3;"), ("UseList", "1:209;"), Play.NoGuides);
        Play.Wait(1);
        Play.PutHero(14, 28);
        // A full bar prints no fill text after the bracket; each bomb takes a third, from 1.00 to
        // 0.67 to 0.33 to 0.00.
        Play.Sees("BossBlood/blood [BossBlood]\n");
        Play.Click("1");
        Play.WaitToSee("BossBlood/blood [BossBlood] fill 0.67", 3);
        Play.Wait(1);
        Play.Click("1");
        Play.WaitToSee("BossBlood/blood [BossBlood] fill 0.33", 3);
        Play.Wait(1);
        Play.Click("1");
        Play.WaitToSee("BossBlood/blood [BossBlood] fill 0.00", 3);
        Play.Wait(1);
        Play.Sees("BossBlood/blood [BossBlood] fill 0.00");
        Play.Wait(4);
        // Victory is set within four seconds of the last hit, and gamePlaying stays true.
        Assert.Equal(GameSate.victory, BattleMap.instance.gameState);
        Assert.True(BattleMap.instance.gamePlaying);
        Play.NoErrors();
    }

    [Fact]
    public void InvincibilityKeepsOffHitsAndBurningHurtsTheMonsterInstead()
    {
        // 213 goes to slot 1 and 214 to slot 2; 213 is used first, then the hero spends four
        // seconds on the bat's path at 4,15 and keeps a full bar.
        Play.Start(2, ("PropsList", "213:1;214:1;"), ("UseList", "1:213;2:214;"), Play.NoGuides);
        Play.Wait(1);
        MonsterOneAI bat = MonsterAt(6, 15);
        Play.PutHero(12, 15);
        Play.Click("1");
        Play.PutHero(4, 15);
        Play.Wait(4);
        Play.Sees("UI5/heroBlood [Blood]\n");
        Play.Click("2");
        Play.PutHero(Play.CellOf(bat).Item1 + 1, 15);
        // With 214 active, contact kills the bat within 150 frames and the hero's bar stays full.
        for (int n = 0; n < 150 && bat; n++) Engine.Step();
        Assert.False(bat);
        Play.Sees("UI5/heroBlood [Blood]\n");
        Play.NoErrors();
    }

    [Fact]
    public void AMineWaitsForAMonster()
    {
        // The mine is laid at 4,15 on the bat's path and the hero moves away to 12,15, so only the
        // bat can set it off; the mine is gone after four seconds and the bat two seconds later.
        Play.Start(2, ("PropsList", "207:1;"), ("UseList", "1:207;"), Play.NoGuides);
        Play.Wait(1);
        MonsterOneAI bat = MonsterAt(6, 15);
        Play.PutHero(4, 15);
        Play.Click("1");
        Play.PutHero(12, 15);
        BombTwo mine = Play.Find<BombTwo>();
        Play.Wait(4);
        Assert.False(mine);
        Play.Wait(2);
        Assert.False(bat);
        Play.NoErrors();
    }

    [Fact]
    public void HazardsHurtAlwaysOrWhileTheirEffectPlays()
    {
        Play.Start(2, Play.NoGuides);
        // The hazard at 17,18 hurts without pause, taking a fifth of the bar within 1.6 s.
        Play.PutHero(17, 18);
        Play.WaitToSee("UI5/heroBlood [Blood] fill 0.80", 1.6f);
        Play.PutHero(14, 18);
        Play.Wait(2.5f);
        // 15,18 holds a spike that hurts only while its EffectorGo is active, so the bar stays at
        // 0.80 until the loop reaches the effect.
        Play.PutHero(15, 18);
        WeaponsItemScript spike = BattleMap.instance.mapItemArray[15, 18].GetComponentInChildren<WeaponsItemScript>();
        Play.Sees("UI5/heroBlood [Blood] fill 0.80");
        for (int n = 0; n < 120 && !(spike.EffectorGo && spike.EffectorGo.activeSelf); n++) Engine.Step();
        Play.Wait(0.5f);
        // Half a second into the effect the bar drops to 0.60; 0.6 s later the effect is off, and
        // 2.2 s after that it is on again.
        Play.Sees("UI5/heroBlood [Blood] fill 0.60");
        Play.Wait(0.6f);
        Assert.False(spike.EffectorGo.activeSelf);
        Play.Wait(2.2f);
        Assert.True(spike.EffectorGo.activeSelf);
        // Config prop 230 is given SubType 4 and bound to the always-hurting hazard; the test only
        // checks that 2.5 s of play then logs no error.
        Props plain = ConfigData.props[230];
        plain.SubType = 4;
        BattleMap.instance.mapItemArray[17, 18].GetComponentInChildren<WeaponsItemScript>().SetData(plain);
        Play.Wait(2.5f);
        Play.NoErrors();
    }

    [Fact]
    public void DeathShowsTheGameOverPanelThenSpendsAHeartOrWaitsForOne()
    {
        Play.Start(2, Play.NoGuides);
        Play.PutHero(17, 18);
        // Standing on the 17,18 hazard drains the full bar, so the game-over panel appears within
        // 20 s.
        Play.WaitToSee("GameOver/gameOverType [Gameover]", 20);
        Assert.Equal("Die", Play.Hero.animator.state);
        Play.Click("levelModel");
        Play.Wait(0.5f);
        // Clicking levelModel puts the hero back on the start cell 18,7 at 0 M with a full bar;
        // the fifth heart shows empty and the fourth full, so one heart was spent.
        Assert.Equal((18, 7), Play.HeroCell);
        Play.Sees("UIGuide/MainGuide <DeathShow>");
        Play.Sees("HeroHeart/heart4 [Heart]\nHeroHeart/heart5 [Heart] fill 0.00");
        Play.Click("Close");
        Play.Wait(3);
        Play.Sees("UI5/heroBlood [Blood]\n");
        Play.Sees("UI5/heroM: 0 M");

        DateTime now = DateTime.Now;
        // With no hearts left and the save stamped with the current time, the countdown to the
        // next heart starts near 30:00 and the hero stays dead.
        Play.Start(2, Play.NoGuides, ("HeartNum", 0), ("HeartYear", now.Year), ("HeartMonth", now.Month), ("HeartDay", now.Day),
            ("HeartHour", now.Hour), ("HeartMinute", now.Minute), ("HeartSecond", now.Second));
        Play.PutHero(17, 18);
        Play.WaitToSee("GameOver/gameOverType [Gameover]", 20);
        Play.Click("levelModel");
        Play.Wait(2.5f);
        Assert.Matches("^(29|30):[0-5][0-9]$", BattleMap.instance.heroHeart.resurgeLabel.text);
        Play.Sees("HeroHeart/resurgeLabel: ");
        Assert.True(Play.Hero.isDie);
        Play.Click("resurgeButton");
        Play.Sees("钻石不足");
        // Revival without a heart costs diamonds: it fails at 0, and at 150 it succeeds leaving
        // 50, so 100 are spent.
        GameDataScript.SetDaimond(150);
        Play.Click("resurgeButton");
        Play.Wait(0.2f);
        Assert.False(Play.Hero.isDie);
        Assert.Equal("50", UIEvent.instance.DiamondNum.text);
        Play.NoErrors();
    }

    [Fact]
    public void HeartsRefillOnePerHalfHourFromTheSavedTime()
    {
        // 2000 s and 5500 s before now, in the seconds field, so no day or month change decides.
        DateTime now = DateTime.Now;
        Play.Start(2, ("HeartNum", 2), ("HeartYear", now.Year), ("HeartMonth", now.Month), ("HeartDay", now.Day),
            ("HeartHour", now.Hour), ("HeartMinute", now.Minute), ("HeartSecond", now.Second - 2000));
        // 2000 s holds one whole 1800 s half hour, so 2 hearts become 3; 5500 s holds three,
        // giving 5.
        Assert.Equal(3, PlayerPrefs.GetInt("HeartNum"));
        // The next heart may already show a second of refill when the clock ticked during the start.
        Assert.Equal(new float[] { 1, 1, 1, 0, 0 }, BattleMap.instance.heroHeart.heart.Select(h => MathF.Round(h.fillAmount, 2)));
        Play.Start(2, ("HeartNum", 2), ("HeartYear", now.Year), ("HeartMonth", now.Month), ("HeartDay", now.Day),
            ("HeartHour", now.Hour), ("HeartMinute", now.Minute), ("HeartSecond", now.Second - 5500));
        Assert.Equal(5, PlayerPrefs.GetInt("HeartNum"));
    }

    [Fact]
    public void DropsAreChosenByTheirWeights()
    {
        // The drop table comes from the config, so the config is generated first; GetDropPropsId
        // is non-public, so it is reached by reflection and called with 1.
        ConfigData.GenerateConfig();
        MonsterOneAI ai = new GameObject("m").AddComponent<MonsterOneAI>();
        MethodInfo pick = typeof(MonsterOneAI).GetMethod("GetDropPropsId", BindingFlags.Instance | BindingFlags.NonPublic);
        UnityEngine.Random.InitState(3);
        int[] drops = Enumerable.Range(0, 3000).Select(_ => (int)pick.Invoke(ai, new object[] { 1 })).ToArray();
        // With seed 3, the 3000 draws put 220 near half, 202 near 30 percent and 200 near a fifth;
        // the ranges allow for sampling spread.
        Assert.InRange(drops.Count(d => d == 220), 1400, 1660);
        Assert.InRange(drops.Count(d => d == 202), 780, 1020);
        Assert.InRange(drops.Count(d => d == 200), 480, 690);
    }
}
