/*
 * Holds the player's save state in static fields and dictionaries, and routes item gains and uses.
 * BagPropsAdd looks a prop up in ConfigData.props and dispatches on its Type. Currency goes to the
 * wallet, ore goes to MineList, most other props go to PropsList, some go straight to the hero,
 * and task props only fire a task trigger. Quick-use slots in UseList are kept in step by
 * SynUseList, SetUseList and RemovePropsFromUseList. Level setters also push the new level to
 * HeroScript when a hero exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataScript {

    public static int Money;
    public static int Daimond;
    public static int Power;
    public static int LastPowerRecoverTs;
    public static int BagCellMax;
    public static int MineCellMax;
    public static int OxygenLv;
    public static int DefendLv;
    public static int DugLv;
    public static int BagLv;
    public static int FlyLv;
    public static int ShoesLv;

    public static int TaskId;
    public static int TaskStatus;
    public static int TaskTarget;//任务目标
    public static int TaskTargetCur;//任务当前目标进度
    public static int TaskTargetMax;
	
	public static bool GjHint = false;
	public static bool MxjHint = false;
	public static bool NzjHint = false;
	
	public static List<int> FinishTrophyList = new List<int>();

	/// <summary>
	/// Maps prop id to held count. BagCellLeft compares the sum of these counts, not the number of
	/// keys, against BagCellMax.
	/// </summary>
	public static Dictionary<int,int> PropsList = new Dictionary<int, int>();
    /// <summary>
    /// Maps ore id to count, but MineCellLeft measures only the number of distinct ids against
    /// MineCellMax.
    /// </summary>
    public static Dictionary<int,int> MineList = new Dictionary<int, int>();
    /// <summary>
    /// Maps quick-use slot index (1 to 3 in the loops below) to prop id. SetUseList clears other
    /// slots holding the same id first, so an id sits in at most one slot.
    /// </summary>
    public static Dictionary<int,int> UseList = new Dictionary<int, int>();
	
	public static int Story;
	
	public static string Version;

	public static Dictionary<int,int> TrophyCurrentValue= new Dictionary<int, int>();//奖杯当前值
	public static Dictionary<int,int> TrophyCurrentLv= new Dictionary<int, int>();//奖杯当前等级
	public static Dictionary<int,int> TrophyCurrentLvFinish= new Dictionary<int, int>();//奖杯当前等级进度0：未完成1：已完成
	public static List<int> FristGetProps = new List<int>();//第一次拿到道具

	public static void SetVersion (string value)
	{
		Version = value;
	}

	public static void SetStory(int value)
	{
		Story = value;
	}

	public static void SetTrophyValue(int TrophyId, int AddValue)
	{
		SetTrophyValue (TrophyId, AddValue, false);
	}

	/// <summary>
	/// With Reset, the stored value only rises to AddValue; without it, AddValue is added on.
	/// Example: with 7 stored, Reset with 5 keeps 7, Reset with 9 stores 9, and no Reset with 5
	/// stores 12. The first call for an id stores AddValue as is and also seeds level 1 and finish
	/// state 0.
	/// </summary>
	public static void SetTrophyValue(int TrophyId, int AddValue, bool Reset)
	{
		if (TrophyCurrentValue.ContainsKey(TrophyId)) {
			int TempNum = TrophyCurrentValue[TrophyId];
			if(Reset)
			{
				if(AddValue > TempNum)
				{
					// Remove followed by Add has the same effect as assigning through the indexer,
					// here and in the other setters.
					TrophyCurrentValue.Remove(TrophyId);
					TrophyCurrentValue.Add(TrophyId,AddValue);
				}
			}else{
				TrophyCurrentValue.Remove(TrophyId);
				TrophyCurrentValue.Add(TrophyId,TempNum + AddValue);
			}

		} else {
			TrophyCurrentValue.Add(TrophyId,AddValue);
			TrophyCurrentLv.Add(TrophyId,1);
			TrophyCurrentLvFinish.Add(TrophyId,0);
		}
	}

	/// <summary>
	/// Levels only go up: a SetValue at or below the stored level is ignored, and an unknown id
	/// takes SetValue directly.
	/// </summary>
	public static void SetTrophyLv(int TrophyId, int SetValue)
	{
		if (TrophyCurrentLv.ContainsKey(TrophyId)) {
			int TempLv = TrophyCurrentLv[TrophyId];
			if(TempLv < SetValue)
			{
				TrophyCurrentLv.Remove(TrophyId);
				TrophyCurrentLv.Add(TrophyId,SetValue);
			}
		} else {
			TrophyCurrentLv.Add(TrophyId,SetValue);
		}
	}

	/// <summary>
	/// Unlike SetTrophyLv this overwrites without comparing, so the finish flag can go back to 0.
	/// </summary>
	public static void SetTrophyCurrentLvFinish(int TrophyId, int SetValue)
	{
		if (TrophyCurrentLvFinish.ContainsKey (TrophyId)) {
			TrophyCurrentLvFinish.Remove(TrophyId);
			TrophyCurrentLvFinish.Add(TrophyId,SetValue);
		} else {
			TrophyCurrentLvFinish.Add(TrophyId,SetValue);
		}
	}

    /// <summary>
    /// The Money and Daimond setters also make UIEvent.instance redraw the currency display. It is
    /// used without a null check, so it must exist.
    /// </summary>
    public static void SetMoney (int value)
    {
        Money = value;
        UIEvent.instance.FlushMoneyData ();
    }

    public static void SetDaimond (int value)
    {
        Daimond = value;
        UIEvent.instance.FlushMoneyData ();
    }

    public static void SetPower (int value)
    {
        Power = value;
    }

    public static void SetLastPowerRecoverTs(int value)
    {
        LastPowerRecoverTs = value;
    }

    //背包数据
    public static void SetBagLv(int value)
    {
        BagLv = value;
        BagCellMax = ConfigData.backpackCapacity[BagLv].PropCapacity;
        MineCellMax = ConfigData.backpackCapacity[BagLv].OreCapacity;
    }

    public static void SetBagCellMax(int value)
    {
        BagCellMax = value;
    }

    public static void SetMineCellMax(int value)
    {
        MineCellMax = value;
    }

    /// <summary>
    /// The level is stored even when no hero exists; the hero's reset runs only when
    /// HeroScript.instance is set.
    /// </summary>
    public static void SetOxygenLv(int value)
    {
        OxygenLv = value;
        if(HeroScript.instance != null)
        {
            HeroScript.instance.ResetOxygenLevel(OxygenLv);
        }
    }

    public static void SetDefendLv(int value)
    {
        DefendLv = value;
        if (HeroScript.instance != null)
        {
            HeroScript.instance.ResetDefendUpgrade(DefendLv);
        }
    }

    public static void SetDugLv(int value)
    {
        DugLv = value;
        if (HeroScript.instance != null)
        {
            HeroScript.instance.ResetDugUpgrade(DugLv);
        }
    }

    public static void SetFlyLv(int value)
    {
        FlyLv = value;
        if (HeroScript.instance != null)
        {
            HeroScript.instance.ResetFlyUpgrade(FlyLv);
        }
    }

    public static void SetShoesLv(int value)
    {
        ShoesLv = value;
        if (HeroScript.instance != null)
        {
            HeroScript.instance.ResetShoeUpgrade(ShoesLv);
        }
    }

    public static void SetTaskId (int value)
    {
        TaskId = value;
    }

    public static void SetTaskStatus (int value)
    {
        TaskStatus = value;
    }

    public static void SetTaskTarget(int value)
    {
        TaskTarget = value;
    }

    public static void SetTaskTargetCur(int value)
    {
        TaskTargetCur = value;
    }

    public static void SetTaskTargetMax(int value)
    {
        TaskTargetMax = value;
    }

    /// <summary>
    /// Returns true when the item is taken. Unknown ids, or num at or below zero, log and return
    /// false, and a full bag or ore store returns false without changes. Paths that break out of
    /// the switch refresh the props UI and fire the GET_PROPS task trigger. Type -1 and type 13
    /// return early and skip both.
    /// </summary>
    public static bool BagPropsAdd(int PropsId,int num)
    {
        if(ConfigData.props.ContainsKey(PropsId) && num > 0)
        {
            Props props = ConfigData.props[PropsId];
            int Type = props.Type;
            switch (Type){
                // Type -1 is direct currency: id 200 adds num to Money and id 201 adds it to
                // Daimond. Any other id of this type is accepted but adds nothing.
                case -1:
                    if(PropsId == 200)
                    {
                        SetMoney(Money + num);
					TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY, num);
                      
                    }else if(PropsId == 201)
                    {
                        SetDaimond(Daimond  + num);
					AnalyseScript.Instance.Gain(num);
                    }
                    return true;
                case 10:
                case 16:
                case 17:
                case 1:
                case 2:
                    // SubType 2 items are applied to the hero at once instead of being stored, and
                    // they count as taken even when no hero exists.
                    if (ConfigData.props[PropsId].SubType == 2)
                    {
                        if (HeroScript.instance != null)
                        {
                            HeroScript.instance.AttackByProps(PropsId, true);
                            AddIfFirstGetProps(PropsId);
                        }
                    }
                    else
                    {
                        // A full bag rejects the item. Otherwise it is counted and, if a quick-use
                        // slot is free, placed there.
                        if (BagCellLeft() > 0)
                        {
                            AddToPropsList(PropsId, num);
                            SynUseList(PropsId);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    break;
                case 11:
                    // MineCellLeft counts distinct ore ids, so a full store rejects even an ore
                    // that is already held.
                    if (MineCellLeft() > 0)
                    {
                        AddToMineList(PropsId, num);

					// The SubType picks which trophy counter the ore feeds; other subtypes feed
					// none.
					switch(ConfigData.props[PropsId].SubType)
					{
					case 1:
						TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MINERAL,num);
						break;
					case 2:
						TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MESS,num);
						break;
					case 3:
						TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_JEWELLERY,num);
						break;
					}

                    }else{
                        return false;
                    }
                    break;
			case 12:
				// Type 12 is a random bundle. Para1 names the currency id, and one integer roll
				// from Para2 up to Para3 (exclusive) is multiplied by num. Example: Para2 10,
				// Para3 20 and num 3 give 30 to 57 in steps of 3.
				int value = Random.Range((int)ConfigData.props[PropsId].Para2,(int)ConfigData.props[PropsId].Para3);
				if(ConfigData.props[PropsId].Para1 == 200)
				{
					SetMoney(Money + value * num);
					TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY,value * num);
				}
				else if(ConfigData.props[PropsId].Para1 == 201)
				{
					SetDaimond(Daimond + value * num);
					AnalyseScript.Instance.Gain(value * num);
				}
				break;
                case 13:
				// Type 13 only reports to the SAVE_NPC task and is never stored.
				TaskScript.Instance.TaskTrigger(TaskScript.SAVE_NPC,PropsId,1);
				AddIfFirstGetProps(PropsId);
                    return true;
                default:
                    if(BagCellLeft() > 0)
                    {
                        AddToPropsList(PropsId, num);
                        SynUseList(PropsId);
                    }else{
                        return false;
                    }
                    break;
            }
        }else{
            Debug.Log("error param input PropsId=" + PropsId + " num = "+ num);
            return false;
        }

        if(UIEvent.instance != null)
        {
            UIEvent.instance.UpdatePropsUI(UseList);
        }

	TaskScript.Instance.TaskTrigger(TaskScript.GET_PROPS,PropsId,num);

        return true;

    }

    /// <summary>
    /// Free bag space is BagCellMax minus the total count of all held props, so three of one prop
    /// take three cells. With an empty bag it returns BagCellMax.
    /// </summary>
    public static int BagCellLeft()
    {
        int sur = 0;
        foreach(int s in PropsList.Values)
        {
            sur +=  s;
        }
        return BagCellMax - sur;


    }

    public static int MineCellLeft()
    {
        return MineCellMax - MineList.Count;
    }



    /// <summary>
    /// Adds num to an existing stack or starts a new one, then offers the id to the first-pickup
    /// guide.
    /// </summary>
    private static void AddToPropsList(int PropsId,int num)
    {
        if (PropsList.ContainsKey(PropsId))
        {
            int tempnumber = PropsList[PropsId] + num;
            PropsList.Remove(PropsId);
            PropsList.Add(PropsId,tempnumber);
        }else{
            PropsList.Add(PropsId,num);
        }

	AddIfFirstGetProps(PropsId);
    }


	/// <summary>
	/// Nothing is recorded while heroCurrentM is zero or below. Otherwise each id is recorded once,
	/// and only its first recording asks GuideScript whether to show a guide.
	/// </summary>
	public static void AddIfFirstGetProps(int PropsId)
	{
		if(BattleMap.instance.heroCurrentM <= 0 )
		{
			return;
		}

		if (!FristGetProps.Contains(PropsId))
	{
		FristGetProps.Add(PropsId);
		GuideScript.Instance.IsNeedGuidShow(PropsId);
	}

	}




    private static void AddToMineList(int PropsId, int num)
    {
        if (MineList.ContainsKey(PropsId))
        {
            int tempnumber = MineList[PropsId] + num;
            MineList.Remove(PropsId);
            MineList.Add(PropsId, tempnumber);
        }
        else
        {
            MineList.Add(PropsId, num);
        }
    }

    /// <summary>
    /// Returns the id used from the slot, or -1 when there is no hero, the hero's prop cooldown is
    /// running, the slot is empty or the use fails.
    /// </summary>
    public static int BagListPropsUse(int position)
    {
        if (HeroScript.instance != null)
        {
			if(HeroScript.instance.propsCD_temp > 0)
			{
				return -1;
			}

            if (UseList.ContainsKey(position))
            {
                int PropsId = UseList[position];
                if (BagPropsUse(PropsId, 1))
                {
                    return PropsId;
                }else{
                    return -1;
                }
            }else{
                return -1;
            }
        }else{
            return -1;
        }
    }

    /// <summary>
    /// Only reports the slot's id, or -1; it checks neither the hero nor the cooldown and uses
    /// nothing.
    /// </summary>
    public static int IsBagListPropsCanUse(int position)
    {
        if (UseList.ContainsKey(position))
        {
            int PropsId = UseList[position];
            return PropsId;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// For ore the count is taken from MineList and the call returns false; other types return the
    /// result of UsePropsList.
    /// </summary>
    public static bool BagPropsUse(int PropsId,int num)
    {
        if(ConfigData.props.ContainsKey(PropsId) && num > 0)
        {
            var props = ConfigData.props[PropsId];
            int Type = props.Type;

            switch (Type)
            {
                case 11://ore
                    UseMineList(PropsId, num);
                    break;
                default:
                    return UsePropsList(PropsId, num);
            }

        }else{
            Debug.Log("error param input PropsId=" + PropsId + " num = " + num);
        }


        return false;


    }



    /// <summary>
    /// Takes num from a stack, and the USE_PROPS trophy fires before the remainder is checked. When
    /// the stack runs out, the id leaves the bag and its slot, and a held prop without a slot may
    /// fill a free one. If none does, the list is only redrawn.
    /// </summary>
    private static bool UsePropsList(int PropsId, int num)
    {
        if (PropsList.ContainsKey(PropsId))
        {

            int tempnumber = PropsList[PropsId] - num;
		TrophyScript.Instance.TrophyTrigger(TrophyScript.USE_PROPS,num);
            if (tempnumber > 0)
            {
                PropsList.Remove(PropsId);
                PropsList.Add(PropsId, tempnumber);
            }
            else
            {
                PropsList.Remove(PropsId);
                RemovePropsFromUseList(PropsId);
                if (!AddNewPropsToUseList())
                {
                    ShowUseList();
                }
            }
                

        }else{
            Debug.Log("no num props be use int PropsList! PropsId" + PropsId);
            return false;
        }

        if (UIEvent.instance != null)
        {
            UIEvent.instance.UpdatePropsUI(UseList);
        }

        return true;

    }

    /// <summary>
    /// Takes the first held prop with no slot.
    /// </summary>
    private static bool AddNewPropsToUseList()
    {
        // Dictionary key order decides which unslotted prop counts as first.
        foreach (int currentPropsId in PropsList.Keys)
        {
            if (!UseList.ContainsValue(currentPropsId))
            {
                SynUseList(currentPropsId);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A remaining count of zero or below removes the ore entry; an unknown id only logs.
    /// </summary>
    private static void UseMineList(int PropsId, int num)
    {
        if (MineList.ContainsKey(PropsId))
        {

            int tempnumber = MineList[PropsId] - num;
            if (tempnumber > 0)
            {
                MineList.Remove(PropsId);
                MineList.Add(PropsId, tempnumber);
            }
            else
            {
                MineList.Remove(PropsId);
            }


        }
        else
        {
            Debug.Log("no num props be use in Minelist! PropsId" + PropsId);
        }
    }

    /// <summary>
    /// Clears every ore entry; Money is not changed here.
    /// </summary>
    public static void BagMineSell()
    {
        MineList.Clear();
    }

    /// <summary>
    /// Returns the first of ids 202, 203, 204 and 211 held in the bag, checked in that order, or 0
    /// when none is held.
    /// </summary>
    public static int QuickUsePropsId()
    {
        if (PropsList.Count > 0)
        {
            if (PropsList.ContainsKey(202))
            {
                return 202;
            }
            else if (PropsList.ContainsKey(203))
            {
                return 203;
            }
            else if (PropsList.ContainsKey(204))
            {
                return 204;
            }
            else if (PropsList.ContainsKey(211))
            {
                return 211;
            }
            return 0;
        }
        else
        {
            return 0;
        }
    }

    public static void ShowUseList()
    {
        if(UIEvent.instance != null)
        {
            UIEvent.instance.UpdatePropsUI(UseList);
        }
    }

    /// <summary>
    /// Clears slot Index and any slot already holding PropsId before placing it, so a moved id
    /// never sits in two slots. Example: with id 5 in slot 1, SetUseList(5, 3) leaves slot 1 empty
    /// and slot 3 holding 5.
    /// </summary>
    public static void SetUseList(int PropsId, int Index)
    {
        UseList.Remove(Index);
        RemovePropsFromUseList(PropsId);
        UseList.Add(Index, PropsId);
        if (UIEvent.instance != null)
        {
            UIEvent.instance.UpdatePropsUI(UseList);
        }

    }

    public static void RemovePropsFromUseList(int PropsId)
    {
        for(int i = 1; i <= 3; i++)
        {
            if(UseList.ContainsKey(i) && UseList[i] == PropsId)
            {
                UseList.Remove(i);
            }
        }
    }

    /// <summary>
    /// Scans slots 1 to 3, noting whether PropsId is already placed and which empty slot is lowest.
    /// The id is placed there only if it is absent and a slot is free. Example: with slots 1 and 3
    /// filled by other ids, PropsId goes to slot 2.
    /// </summary>
    public static void SynUseList(int PropsId)
    {
        int addInIndex = 0;
        bool hasPropsInUseList = false;
        for(int i = 1; i <= 3; i++)
        {
            if (UseList.ContainsKey(i))
            {
                if (UseList[i] == PropsId)
                {
                    hasPropsInUseList = true;
                }
            }else{
                if (addInIndex == 0)
                {
                    addInIndex = i;
                }
            }
        }

        if (!hasPropsInUseList && addInIndex > 0)
        {
            SetUseList(PropsId, addInIndex);
        }
    }



}
