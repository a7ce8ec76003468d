/*
 * Checks the bag, the shop, recharge, upgrades and quick buy by clicking their controls through
 * Play and reading the screen dump, GameDataScript and the saved prefs. Each test seeds money,
 * diamonds, props, ores and task state in the save, so prices and limits can be traced from those
 * values. Some tests start a second game on a new save part way through to check a different place
 * or task.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The bag, the shop and buying, recharge, upgrades and quick buy.</summary>
public class ShopTests
{
    /// <summary>
    /// Counts literal occurrences of the text in the screen dump; Regex.Escape keeps the brackets
    /// and parentheses in the text from acting as pattern syntax.
    /// </summary>
    static int Count(string text) { return Regex.Matches(Play.Screen, Regex.Escape(text)).Count; }

    [Fact]
    public void TheBagShowsItsCellsAndSellingOreNearTheSurfacePaysAndSaves()
    {
        // The task target 220 is one of the ores in the bag, so selling it completes the task.
        Play.Start(3, ("TaskStatus", 1), ("TaskTarget", 220), ("TaskTargetMax", 1), ("MineList", "220:2;222:1;"), ("PropsList", "202:2;"), ("UseList", "1:202;"));
        Play.Click("bagSprite");
        Assert.True(BattleMap.instance.gameStop);
        // The stack of two 202 takes two of the 12 bag cells, and quick slot 1 shows the same
        // prop.
        Assert.Equal(2, Count("BagItem(Clone)/Icon [202]"));
        Assert.Equal(12, BagScript.Instance.m_value.Grid.transform.childCount);
        Play.Sees("UIBag/Quick1/Icon [202]");
        Play.Click("TagMine");
        Play.Sees("MineItem(Clone)/Num: 2\n");
        Play.Sees("MineItem(Clone)/Price: 20\n");
        Play.Sees("MineItem(Clone)/Price: 50\n");
        // Two 220 at 10 each and one 222 at 50 give 20 + 50 = 70.
        Play.Sees("UIBag/Mine/TotalPrice: 70");
        Play.Click("Sell");
        // Selling pays 70, writes it to the saved prefs, empties the ore list and closes the bag,
        // which resumes play.
        Assert.Equal(70, GameDataScript.Money);
        Assert.Equal(70, PlayerPrefs.GetInt("Money"));
        Assert.Empty(GameDataScript.MineList);
        Assert.Equal(2, GameDataScript.TaskStatus);
        Assert.False(BagScript.Instance.UIBag.activeSelf);
        Assert.False(BattleMap.instance.gameStop);
        Play.Sees("UI3/MoneyNum: 70");

        Play.Start(5, ("MineList", "220:1;"));
        // At 12,9, below the surface, the bag offers no Sell.
        Play.PutHero(12, 9);
        Play.Click("bagSprite");
        Play.Click("TagMine");
        Play.DoesNotSee("UIBag/Mine/Sell");
        Play.Click("Close");
        Assert.False(BattleMap.instance.gameStop);
        Play.Sees("UI1/left");
        Play.NoErrors();
    }

    [Fact]
    public void TheShopSellsWithinTheBagSpaceForGoldOrDiamonds()
    {
        // Task 5 with 100 gold, no diamonds and ten 203 filling ten of the twelve bag cells; the
        // shop lists 202, 205, 225, 226 and 227.
        Play.Start(5, ("Money", 100), ("FristGetProps", "202;205;"), ("PropsList", "203:10;"), ("MineList", "220:1;"));
        Play.Click("businessman");
        Play.Sees("UIBag/Mine/TotalPrice: 10");
        Assert.Equal(new[] { 202, 205, 225, 226, 227 }, ShopScript.Instance.UIShop.GetComponent<ShopValueScript>().Grid.transform.Cast<Transform>().Select(t => t.GetComponent<ShopItemValueScript>().ID));
        // 225 is refused for lack of diamonds, and 205 because the hero needs no healing.
        Play.Click("ShopItem(Clone)", 3);
        Play.Click("BtnOk");
        Play.Sees("钻石不够哦！");
        Play.Click("BtnOk");
        Play.Click("ShopItem(Clone)", 2);
        Play.Sees("你不需要治疗！");
        Play.Click("BtnOk");
        Play.Click("ShopItem(Clone)", 1);
        // 202 costs 20 and the count caps at 2, the cells left beside the ten 203; Add past 2
        // stays at 2/2, and Max gives 2 × 20 = 40.
        Play.Sees("UIPop/ShopContainer/BuyNum: 1/2");
        Play.Sees("UIPop/ShopContainer/TotalCost: 20");
        Play.Click("Add");
        Play.Click("Add");
        Play.Sees("UIPop/ShopContainer/BuyNum: 2/2");
        Play.Click("Sub");
        Play.Sees("UIPop/ShopContainer/BuyNum: 1/2");
        Play.Click("Max");
        Play.Sees("UIPop/ShopContainer/TotalCost: 40");
        Play.Click("BtnOk");
        // 100 - 40 leaves 60, and with the bag now full another 202 is refused for space.
        Assert.Equal(60, GameDataScript.Money);
        Assert.Equal(2, GameDataScript.PropsList[202]);
        Play.Click("ShopItem(Clone)", 1);
        Play.Sees("背包空间不够！");
        Play.NoErrors();
    }

    [Fact]
    public void RechargeGoesToTheBillingStandInWhichAnswersUnpaid()
    {
        Play.Start(5);
        Play.Click("businessman");
        Play.Click("Recharge");
        Assert.True(RechargeScript.Instance.UIRecharge.activeSelf);
        // Buy2 calls StartPayActivity(2) on the current Android activity and closes the panel;
        // nothing is credited until a callback arrives.
        Play.Click("Buy2");
        Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity.StartPayActivity(2)", AndroidJavaObject.Calls.Last());
        Assert.False(RechargeScript.Instance.UIRecharge.activeSelf);
        Play.Wait(1);
        Assert.Equal(0, GameDataScript.Daimond);
        // Sending RechargeCallBack with "3" credits 300 diamonds, shows them in a tip and logs the
        // event "pay 20 1 300".
        RechargeScript.Instance.SendMessage("RechargeCallBack", "3");
        Assert.Equal(300, GameDataScript.Daimond);
        Play.Sees("钻石 * 300");
        Assert.Contains("pay 20 1 300", Umeng.Analytics.Events);
        Play.NoErrors();
    }

    [Fact]
    public void UpgradesPayRaiseTheLevelAndOfferTheShopWhenShort()
    {
        // Task 4's target is one upgrade; with 30 gold, the 20-gold dig upgrade leaves 10 and
        // raises DugLv from 1 to 2.
        Play.Start(4, ("TaskStatus", 1), ("TaskTarget", 1), ("TaskTargetMax", 1), ("Money", 30));
        Play.Click("Upgrade");
        Assert.Equal(2, Count("GrowItem(Clone)/Icon"));
        Play.Sees("UIGrow/GrowName: 挖掘");
        Play.Sees("UIGrow/CanUpgrade/CostValue: 20");
        Play.Sees("UIGrow/CanUpgrade/CostIcon [200]");
        Play.Click("Upgrad");
        Assert.Equal(10, GameDataScript.Money);
        Assert.Equal(2, GameDataScript.DugLv);
        Play.Sees("挖掘等级提升!");
        Assert.Equal(2, GameDataScript.TaskStatus);
        Assert.False(GrowScript.Instance.UIGrow.activeSelf);

        Play.Start(6, ("Money", 60), ("Daimond", 3));
        Play.Click("Upgrade");
        Play.Click("GrowItem(Clone)", 3);
        Play.Sees("UIGrow/GrowName: 防御");
        // One paid defense level leaves the item selected; its next level asks for diamonds (icon
        // 201), and with 3 held the button reads as short and can no longer be clicked.
        Play.Click("Upgrad");
        Assert.Equal(2, GameDataScript.DefendLv);
        Play.Sees("UIGrow/Grid/GrowItem(Clone)/Selected [Selected]");
        Play.Sees("UIGrow/CanUpgrade/CostIcon [201]");
        Play.Sees("UIGrow/CanUpgrade/Upgrad/Label: 钻石不足");
        Play.DoesNotSee("UIGrow/CanUpgrade/Upgrad [");
        Assert.Empty(Program.Clickables().Where(g => g.name == "Upgrad"));
        // Recharge opens the shop together with the bag, with 225, 226 and 227 first.
        Play.Click("Recharge");
        Assert.True(ShopScript.Instance.UIShop.activeSelf);
        Assert.True(BagScript.Instance.UIBag.activeSelf);
        Assert.Equal(new[] { 225, 226, 227 }, ShopScript.Instance.UIShop.GetComponent<ShopValueScript>().Grid.transform.Cast<Transform>().Take(3).Select(t => t.GetComponent<ShopItemValueScript>().ID));
        Play.NoErrors();
    }

    [Fact]
    public void QuickBuyOffersWhatTheSituationNeedsAndSellsItForDiamonds()
    {
        // The save marks the guides and 202 and 211 as seen and holds 8 diamonds; with oxygen at
        // 10 below ground, the offer shown 12.2 s later is 202 at 2 diamonds.
        Play.Start(2, ("FristGetProps", "4;5;6;202;211;"), ("Daimond", 8));
        Play.PutHero(18, 9);
        Play.Hero.oxygen = 10;
        Play.Wait(12.2f);
        QuickBuyValueScript offer = Play.Find<QuickBuyValueScript>();
        Play.Sees("QuickBuy/Item/Icon [202]");
        Play.Sees("QuickBuy/Item/Price: 2");
        Play.Wait(8);
        // An offer sits at x 1100 while shown and moves to x 1500 once bought.
        Assert.Equal(new Vector3(1100, 200, 0), offer.transform.localPosition);
        Play.Click("Item");
        // Buying spends 2 of the 8 diamonds and puts the 202 in quick slot 1.
        Assert.Equal(6, GameDataScript.Daimond);
        Assert.Equal(1, GameDataScript.PropsList[202]);
        Assert.Equal(202, GameDataScript.UseList[1]);
        Play.Sees("快速购买成功!");
        Assert.Equal(new Vector3(1500, 200, 0), offer.transform.localPosition);
        // After TaskStatus is set to 2 the next offer is 211, which goes to slot 2 and leaves 202
        // in slot 1.
        GameDataScript.SetTaskStatus(2);
        Play.Wait(12.2f);
        Play.Sees("QuickBuy/Item/Icon [211]");
        Play.Click("Item");
        Assert.Equal(202, GameDataScript.UseList[1]);
        Assert.Equal(211, GameDataScript.UseList[2]);
        Play.NoErrors();
    }
}
