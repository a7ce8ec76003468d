/*
 * Plays short scenarios on preset maps using touches, clicks and direct hero placement, then
 * checks the bag, the quick-use slots, the map data and the UI text. It covers pickups of each
 * kind, a full bag and the guide shown on a first bomb pickup. It also covers the two-second
 * cooldown shared by the quick slots and their refill from the bag. Finally it checks the effects
 * of bombs, TNT and the return scroll, and the use tip that appears at zero oxygen.
 */
using UnityEngine;
using Xunit;

/// <summary>Picking up items, the quick-use slots and the out-of-oxygen tip.</summary>
public class ItemTests
{
    [Fact]
    public void WalkingOntoItemsCollectsEachKind()
    {
        Play.Start(8, ("TaskStatus", 1), ("TaskTarget", 224), ("TaskTargetMax", 1));
        Play.Wait(8);
        // Two seconds of digging down and then half a second to the right reach the first pickups.
        Play.Touch(2, "down");
        Play.Touch(0.5f, "right");
        Play.Sees("ShowTips(Clone)/Label: 铜矿 ($10)");
        Play.Touch(3, "left");
        Assert.Equal((8, 9), Play.HeroCell);
        // The money, diamonds, ore counts and two of item 202 all come from walking this one path.
        Assert.InRange(GameDataScript.Money, 3, 5);
        Play.Sees("UI3/MoneyNum: " + GameDataScript.Money);
        Play.Sees("UI3/DiamondNum: 1");
        Assert.Equal(2, GameDataScript.MineList[220]);
        Assert.Equal(1, GameDataScript.MineList[221]);
        Assert.Equal(1, GameDataScript.MineList[222]);
        Assert.Equal(2, GameDataScript.PropsList[202]);
        Play.Sees("UI2/1/Icon [202]");
        Play.Sees("UI2/1/Num: 2");
        Play.Sees("UI2/2/Icon [205]");
        // The spring's sprite is hidden once the spring is used and shows again within 10 seconds.
        UISprite spring = BattleMap.instance.mapItemArray[10, 9].transform.GetChild(0).GetComponent<UISprite>();
        Assert.False(spring.enabled);
        Play.Wait(10);
        Assert.True(spring.enabled);
        Play.PutHero(3, 19);
        Play.Touch(0.4f, "right");
        // Stepping right from (3,19) finds the missing miner, which meets the task target and
        // moves the task to status 2.
        Play.Sees("ShowTips(Clone)/Label: 失踪的矿工");
        Assert.Equal(2, GameDataScript.TaskStatus);
        Play.NoErrors();
    }

    [Fact]
    public void AFullBagLeavesTheItemAndAFirstPickupWithAGuideOpensIt()
    {
        // Twelve of item 203 fill the bag, so item 202 at [9,9] stays on the map as 100202.
        Play.Start(2, ("PropsList", "203:12;"), ("UseList", "1:203;"));
        Play.PutHero(10, 9);
        Play.Touch(0.4f, "left");
        Play.Sees("包裹空间不足");
        Assert.False(GameDataScript.PropsList.ContainsKey(202));
        Assert.Equal(100202, BattleMap.instance.mapData[9, 9]);
        Play.Wait(10);
        Play.PutHero(10, 9);
        // Using one 203 from slot 1 frees a place in the bag; stepping off the cell and back onto
        // it then collects the 202.
        Play.Click("1");
        Play.PutHero(11, 9);
        Play.PutHero(10, 9);
        Assert.Equal(1, GameDataScript.PropsList[202]);
        // With guides on, the first bomb pickup opens its guide and pauses the game until Close is
        // clicked.
        Play.Start(2);
        Play.PutHero(18, 12);
        Play.Touch(0.4f, "left");
        Assert.Equal(1, GameDataScript.PropsList[206]);
        Play.Sees("UIGuide/MainGuide <BombShow>");
        Assert.True(BattleMap.instance.gameStop);
        Play.Click("Close");
        Assert.False(BattleMap.instance.gameStop);
        Play.NoErrors();
    }

    [Fact]
    public void AQuickSlotUsesOneItemNotTwiceInTwoSecondsAndRefillsFromTheBag()
    {
        Play.Start(2, ("PropsList", "205:1;203:1;202:1;"), ("UseList", "1:205;2:203;"), Play.NoGuides);
        Play.Touch(3, "right");
        Play.Wait(3);
        // Three seconds of walking and three of waiting leave blood at 0.70.
        Play.Sees("UI5/heroBlood [Blood] fill 0.70");
        Play.Click("1");
        // Slot 1's item 205 refills blood, and the slot then takes item 202 from the bag.
        Play.Sees("UI5/heroBlood [Blood]\n");
        Play.Sees("UI2/1/Icon [202]");
        Play.Touch(1, "down");
        Play.Sees("UI5/heroOxygen [Oxygen] fill 0.97");
        Play.Click("2");
        // This click comes within two seconds of the slot-1 use, so the cooldown, which all slots
        // share, leaves 203 unused; after two more seconds the next click goes through.
        Assert.Equal(1, GameDataScript.PropsList[203]);
        Play.Wait(2);
        Play.Click("2");
        Assert.False(GameDataScript.PropsList.ContainsKey(203));
        Play.Sees("UI5/heroOxygen [Oxygen]\n");
        Play.NoErrors();
    }

    [Fact]
    public void BombsTntAndTheReturnScrollTakeEffect()
    {
        Play.Start(2, ("PropsList", "206:1;208:2;211:1;"), ("UseList", "1:206;2:208;3:211;"), Play.NoGuides);
        Play.Wait(1);
        Play.PutHero(12, 9);
        Play.Click("2");
        Play.Sees("没有可以炸的岩石！");
        Assert.Equal(2, GameDataScript.PropsList[208]);
        Play.PutHero(8, 9);
        Play.Click("2");
        // TNT beside the hero marks [7,9] as 102000, which clears to 100000 within 1.1 s and shows
        // the sprite Conner2.
        Assert.Equal(102000, BattleMap.instance.mapData[7, 9]);
        Play.Wait(1.1f);
        Assert.Equal(100000, BattleMap.instance.mapData[7, 9]);
        Assert.Equal("Conner2", BattleMap.instance.mapItemArray[7, 9].uiSprite.spriteName);
        Play.Wait(1);
        Play.PutHero(21, 10);
        Play.Click("1");
        BombOne bomb = Play.Find<BombOne>();
        // The bomb falls to row 21, switches to Boom 2 seconds later and is gone 2 seconds after
        // that; a destroyed object tests false.
        Play.Wait(2.5f);
        Assert.Equal(21, BattleMap.PositionToCoordinateY(bomb.transform.localPosition.y));
        Play.Wait(2);
        Assert.Equal("Boom", bomb.GetComponent<Animator>().state);
        Play.Wait(2);
        Assert.False(bomb);
        Play.Click("3");
        // The return scroll puts the hero back at (18,7).
        Assert.Equal((18, 7), Play.HeroCell);
        Play.NoErrors();
    }

    [Fact]
    public void AtZeroOxygenTheUseTipOffersTheFirstOxygenItemAndUsesItOnAClick()
    {
        Play.Start(2, ("PropsList", "205:1;204:1;203:1;"), ("UseList", "1:205;"), Play.NoGuides);
        Play.Touch(2, "down");
        Play.Hero.oxygen = 0;
        Play.Wait(0.1f);
        // With items 204 and 203 in the bag, the tip offers 203.
        Play.Sees("UseTipsPanel/Icon [203]");
        Play.Click("1");
        // The slot-1 click starts the two-second cooldown, so this tip click uses nothing. After
        // the wait, the next tip click gives 60 oxygen, spends the last 203 and closes the tip.
        Play.Click("UseTipsPanel");
        Assert.Equal(1, GameDataScript.PropsList[203]);
        Play.Hero.oxygen = 1;
        Play.Wait(2);
        Play.Hero.oxygen = 0;
        Play.Wait(0.1f);
        Play.Click("UseTipsPanel");
        Play.Wait(0.1f);
        Assert.Equal(60, Play.Hero.oxygen);
        Assert.False(GameDataScript.PropsList.ContainsKey(203));
        Play.DoesNotSee("UseTipsPanel");
        Play.NoErrors();
    }
}
