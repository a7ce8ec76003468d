/*
 * Tracks achievement progress, shows the achievement panel and pays diamond rewards one tier at a
 * time. Game code calls TrophyTrigger on the static Instance, which stores the counter through
 * GameDataScript and then checks whether the current tier's threshold is reached; a reached tier
 * sets the finish flag to 1, redraws that row, raises the hint and shows a notice. ShowPanel
 * rebuilds the list with flagged rows added first, then enabled unflagged ones. OnItemClick pays
 * the row's current tier, advances the tier by one and re-evaluates the flag. Tiers 1 to 5 are
 * active; tier 6 means every reward is claimed.
 */
using UnityEngine;

public class TrophyScript : MonoBehaviour
{
    /// <summary>
    /// Trophy type ids, used as keys into ConfigData.trophy and the GameDataScript dictionaries;
    /// TrophyTrigger stores DEPTH_OF_DUG, ENDLESS_MAX_DUG_TIMES and ALL_SKILL_LV differently from
    /// the rest.
    /// </summary>
    public const int GAIN_MONEY = 1;
    public const int KILL_MONSTER = 2;
    public const int DUG_SOIL = 3;
    public const int GAIN_MINERAL = 4;
    public const int DEPTH_OF_DUG = 5;
    public const int ENDLESS_MAX_DUG_TIMES = 6;
    public const int DEATH_TIMES = 7;
    public const int ALL_SKILL_LV = 8;
    public const int USE_PROPS = 9;
    public const int CHAPTER_FINISH = 10;
    public const int GAIN_JEWELLERY = 11;
    public const int GAIN_MESS = 12;

    /// <summary>
    /// Set in Awake, so if more than one TrophyScript awakes, the last one wins.
    /// </summary>
    public static TrophyScript Instance;

    public GameObject UITrophy;
    /// <summary>
    /// Panel references, fetched once in Awake; OnEnable dereferences it, which works because Unity
    /// runs Awake before OnEnable.
    /// </summary>
    TrophyValueScript m_value;

    void Awake()
    {
        Instance = this;
        // The panel starts hidden and is only shown by ShowPanel.
        UITrophy.SetActive(false);
        m_value = UITrophy.GetComponent<TrophyValueScript>();
    }
    void OnEnable()
    {
        UIEventListener.Get(m_value.close.gameObject).onClick += OnClickClose;
    }
    
    void OnDisable()
    {
        // Removed in both OnDisable and OnDestroy; removing a handler that is no longer attached
        // leaves the delegate unchanged, so the second removal does nothing.
        UIEventListener.Get(m_value.close.gameObject).onClick -= OnClickClose;
    }
    void OnDestroy()
    {
        UIEventListener.Get(m_value.close.gameObject).onClick -= OnClickClose;
    }

    /// <summary>
    /// Pays the row's current tier n: adds tp.numN diamonds, reports the gain to AnalyseScript,
    /// stores tier n+1, recomputes the finish flag for the new tier and redraws the row and money
    /// labels. Example: tier 2, num2 = 20, 100 diamonds gives 120 diamonds and tier 3.
    /// </summary>
    public void OnItemClick(GameObject go)
    {
        TrophyItemValueScript its = go.GetComponent<TrophyItemValueScript>();
        Trophy tp = ConfigData.trophy[its.ID];
        // Shown before the switch, so it also appears when the tier is 6 or otherwise matches no
        // case and nothing is paid.
        BattleMap.ShowTips("领取成功！");
        switch (GameDataScript.TrophyCurrentLv[its.ID])
        {
            case 1:
                GameDataScript.SetDaimond(GameDataScript.Daimond + tp.num1);
                AnalyseScript.Instance.Gain(tp.num1, 5);
                GameDataScript.SetTrophyLv(its.ID, 2);
                SetTrophyLvfinish(its.ID, 2);
                ShowTrophyItem(its.ID, its);
                FlushMoneyData();
                m_value.Grid.repositionNow = true;
                break;
            case 2:
                GameDataScript.SetDaimond(GameDataScript.Daimond + tp.num2);
                AnalyseScript.Instance.Gain(tp.num2, 5);
                GameDataScript.SetTrophyLv(its.ID, 3);
                SetTrophyLvfinish(its.ID, 3);
                ShowTrophyItem(its.ID, its);
                FlushMoneyData();
                m_value.Grid.repositionNow = true;
                break;
            case 3:
                GameDataScript.SetDaimond(GameDataScript.Daimond + tp.num3);
                AnalyseScript.Instance.Gain(tp.num3, 5);
                GameDataScript.SetTrophyLv(its.ID, 4);
                SetTrophyLvfinish(its.ID, 4);
                ShowTrophyItem(its.ID, its);
                FlushMoneyData();
                m_value.Grid.repositionNow = true;
                break;
            case 4:
                GameDataScript.SetDaimond(GameDataScript.Daimond + tp.num4);
                AnalyseScript.Instance.Gain(tp.num4, 5);
                GameDataScript.SetTrophyLv(its.ID, 5);
                SetTrophyLvfinish(its.ID, 5);
                ShowTrophyItem(its.ID, its);
                FlushMoneyData();
                m_value.Grid.repositionNow = true;
                break;
            case 5:
                GameDataScript.SetDaimond(GameDataScript.Daimond + tp.num5);
                AnalyseScript.Instance.Gain(tp.num5, 5);
                GameDataScript.SetTrophyLv(its.ID, 6);
                SetTrophyLvfinish(its.ID, 6);
                ShowTrophyItem(its.ID, its);
                FlushMoneyData();
                m_value.Grid.repositionNow = true;
                break;
        }
    }

    /// <summary>
    /// After a claim, the flag becomes 1 only if the counter already meets the new tier's
    /// threshold, so the row stays in the claimable group. Example: rank3 = 50, counter 60,
    /// claiming tier 2 gives tier 3 and flag 1, with the achievement notice shown again.
    /// </summary>
    void SetTrophyLvfinish(int TrophyId, int TrophyLv)
    {
        if (TrophyLv < 6)
        {
            // The claimed tier's flag is cleared first, as the check passes only on a 0 flag.
            GameDataScript.SetTrophyCurrentLvFinish(TrophyId, 0);
            if (CheckTrophyLvFinish(TrophyId, TrophyLv))
            {
                GameDataScript.SetTrophyCurrentLvFinish(TrophyId, 1);
            }
            else
            {
                GameDataScript.SetTrophyCurrentLvFinish(TrophyId, 0);
            }
        }
        else
        {
            // Tier 6 has no threshold, so its flag is cleared and UpdateView no longer lists it in
            // the first pass.
            GameDataScript.SetTrophyCurrentLvFinish(TrophyId, 0);
        }
        
    }

    //主界面显示与关闭界面
    void OnClickClose(GameObject go)
    {
        HidePanel();
    }
    /// <summary>
    /// Hides the main panel, shows this one and rebuilds every row from current data.
    /// </summary>
    public void ShowPanel()
    {
        GameControy.instance.HideMainPanel();
        UITrophy.gameObject.SetActive(true);
        UpdateView();
    }
    public void HidePanel()
    {
        UITrophy.gameObject.SetActive(false);
        GameControy.instance.ShowMainPanel();
        // Clears the hint raised by CheckTrophyLvFinish and lets TaskScript re-evaluate its
        // indicator.
        GameDataScript.NzjHint = false;
        TaskScript.Instance.CheckHintShow();
    }

    public void TrophyTrigger(int TrophyType, int AddValue)
    {
        // Progress is only counted once TaskId is strictly past the open task of the NPC_NZJ
        // entry; earlier events are dropped, not queued.
        if (GameDataScript.TaskId > ConfigData.NPC[TaskScript.NPC_NZJ].OpenTask)
        {
            if (ConfigData.trophy[TrophyType].Enable != 1)
                return;
            // With no recorded tier the trophy is treated as tier 1; tiers above 5 stop counting
            // entirely.
            int rank = 1;
            if (GameDataScript.TrophyCurrentLv.ContainsKey(TrophyType))
            {
                rank = GameDataScript.TrophyCurrentLv[TrophyType];
                if (rank > 5)
                    return; //已领取所有
            }
            // These three types call SetTrophyValue with a third argument of true; every other
            // type uses the two-argument form.
            if (TrophyType == DEPTH_OF_DUG || TrophyType == ENDLESS_MAX_DUG_TIMES
                || TrophyType == ALL_SKILL_LV)
            {
                GameDataScript.SetTrophyValue(TrophyType, AddValue, true);
            }
            else
            {
                GameDataScript.SetTrophyValue(TrophyType, AddValue);
            }
            // The result is ignored here; a reached tier has already set its flag, redrawn its row
            // and shown the notice inside the check.
            CheckTrophyLvFinish(TrophyType, rank);
        }
    }

    //成就完成
    bool CheckTrophyLvFinish(int TrophyType,int TrophyLv)
    {
        // Tier n is reached when rankN <= counter and the finish flag is still 0, so each tier
        // notifies once until a claim clears the flag. Example: rank2 = 100, counter 100, flag 0
        // gives true. Tiers outside 1 to 5 always return false.
        int TrophyValue = GameDataScript.TrophyCurrentValue[TrophyType];
        Trophy TrophyInfo = ConfigData.trophy[TrophyType];
        bool isFinish = false;
        switch (TrophyLv)
        {
            case 1:
                if (TrophyInfo.rank1 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0)
                    isFinish = true;
                break;
            case 2:
                if (TrophyInfo.rank2 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0)
                    isFinish = true;
                break;
            case 3:
                if (TrophyInfo.rank3 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0)
                    isFinish = true;
                break;
            case 4:
                if (TrophyInfo.rank4 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0)
                    isFinish = true;
                break;
            case 5:
                if (TrophyInfo.rank5 <= TrophyValue && GameDataScript.TrophyCurrentLvFinish[TrophyType] == 0)
                    isFinish = true;
                break;

        }
        if (isFinish)
        {
            GameDataScript.SetTrophyCurrentLvFinish(TrophyType, 1);
            // Redraws only if the row already exists in the grid; otherwise the next ShowPanel
            // picks the change up.
            UpdateView(TrophyType);

            // Raised so TaskScript can show an indicator; HidePanel clears it.
            GameDataScript.NzjHint = true;
            TaskScript.Instance.CheckHintShow();

            BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
            string log = TrophyInfo.Name + " 成就达成";
            BattleMap.instance.chapterLogShow.SetLabelShow(log);
        }
        return isFinish;
    }


    /// <summary>
    /// Finds the first grid row whose ID matches, redraws it and stops; if no row matches, nothing
    /// happens.
    /// </summary>
    void UpdateView(int TroId)
    {
        int childrenCount = m_value.Grid.transform.childCount;
        for (int i = 0; i < childrenCount; i++)
        {
            int Id = m_value.Grid.transform.GetChild(i).gameObject.GetComponent<TrophyItemValueScript>().ID;
            if (TroId == Id)
            {
                ShowTrophyItem(Id, m_value.Grid.transform.GetChild(i).gameObject.GetComponent<TrophyItemValueScript>());
                m_value.Grid.repositionNow = true;
                return;
            }
        }
    }


    void UpdateView()
    {
        if (m_value.Grid.transform.childCount > 0)
        {
            // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
            // inside this loop and every index stays valid.
            for (int i = 0; i < m_value.Grid.transform.childCount; i++)
            {
                Destroy(m_value.Grid.transform.GetChild(i).gameObject);
            }
        }


        // First pass: rows whose finish flag is 1, added before all others.
        foreach (var lv in GameDataScript.TrophyCurrentLvFinish)
        {
            if (lv.Value != 1)
                continue;
            GameObject clone = GameObject.Instantiate(m_value.PrefabItem) as GameObject;
            TrophyItemValueScript mTrophyItemValue = clone.GetComponent<TrophyItemValueScript>();
            int TrophyID = lv.Key;
            ShowTrophyItem(TrophyID, mTrophyItemValue);
            //添加游戏可重新定位组件
            m_value.Grid.AddChild(clone.transform);
            // A placeholder position; the reposition request at the end of UpdateView lays the
            // rows out.
            clone.transform.localPosition = Vector3.one;
            clone.transform.localScale = Vector3.one;

        }
        // Second pass: enabled trophies with no flag or flag 0; flagged ones are skipped so no
        // trophy gets two rows.
        foreach (var tp in ConfigData.trophy.Values)
        {
            if (GameDataScript.TrophyCurrentLvFinish.ContainsKey(tp.ID) && GameDataScript.TrophyCurrentLvFinish[tp.ID] > 0)//已完成
                continue;
            if (tp.Enable != 1)
                continue;
            GameObject clone = GameObject.Instantiate(m_value.PrefabItem) as GameObject;
            TrophyItemValueScript mTrophyItemValue = clone.GetComponent<TrophyItemValueScript>();
            int TrophyID = tp.ID;
            ShowTrophyItem(TrophyID, mTrophyItemValue);
            //添加游戏可重新定位组件
            m_value.Grid.AddChild(clone.transform);
            clone.transform.localPosition = Vector3.one;
            clone.transform.localScale = Vector3.one;

        }
        
        FlushMoneyData();

        m_value.Grid.repositionNow = true;
    }

    /// <summary>
    /// Copies the current money and diamond totals into the panel labels.
    /// </summary>
    void FlushMoneyData()
    {
        m_value.MoneyNum.text = GameDataScript.Money.ToString();
        m_value.DiamondNum.text = GameDataScript.Daimond.ToString();
    }

    /// <summary>
    /// Binds a row to trophy ID and draws its current tier n: n stars lit, every "X" in the
    /// description replaced by "counter/rankN", reward label "X" plus numN, Bg when the threshold
    /// is not yet met and Bg2 when it is. Example: counter 30, rank1 50, description "Dig X" shows
    /// "Dig 30/50".
    /// </summary>
    void ShowTrophyItem(int ID, TrophyItemValueScript gs)
    {
        gs.ID = ID;
        Trophy tp = ConfigData.trophy[ID];
        
        // When no counter exists, SetTrophyValue is called with 0 before the counter is read
        // below.
        if (!GameDataScript.TrophyCurrentValue.ContainsKey(ID))
            GameDataScript.SetTrophyValue(ID, 0);

        //名称
        gs.Title.text = tp.Name;
        //完成
        gs.Finish.gameObject.SetActive(false);
        // Reset for each redraw; only the default branch hides the reward and shows the finish
        // mark.
        gs.Rewards.gameObject.SetActive(true);
        //星数,描述
        switch (GameDataScript.TrophyCurrentLv[ID])//1,2,3,4,5
        {
            case 1:
                gs.star1.gameObject.SetActive(true);
                gs.star2.gameObject.SetActive(false);
                gs.star3.gameObject.SetActive(false);
                gs.star4.gameObject.SetActive(false);
                gs.star5.gameObject.SetActive(false);
                gs.Dec.text = tp.Description.Replace("X", GameDataScript.TrophyCurrentValue[ID].ToString() + "/" + tp.rank1.ToString());
                gs.RewardsValue.text = "X" + tp.num1.ToString();
                if (tp.rank1 > GameDataScript.TrophyCurrentValue[ID])
                {
                    gs.Bg.gameObject.SetActive(true);
                    gs.Bg2.gameObject.SetActive(false);
                }
                else
                {
                    gs.Bg2.gameObject.SetActive(true);
                    gs.Bg.gameObject.SetActive(false);
                }
                
                break;
            case 2:
                gs.star1.gameObject.SetActive(true);
                gs.star2.gameObject.SetActive(true);
                gs.star3.gameObject.SetActive(false);
                gs.star4.gameObject.SetActive(false);
                gs.star5.gameObject.SetActive(false);
                gs.Dec.text = tp.Description.Replace("X", GameDataScript.TrophyCurrentValue[ID].ToString() + "/" + tp.rank2.ToString());
                gs.RewardsValue.text = "X" + tp.num2.ToString();
                if (tp.rank2 > GameDataScript.TrophyCurrentValue[ID])
                {
                    gs.Bg.gameObject.SetActive(true);
                    gs.Bg2.gameObject.SetActive(false);
                }
                else
                {
                    gs.Bg2.gameObject.SetActive(true);
                    gs.Bg.gameObject.SetActive(false);
                }
                break;
            case 3:
                gs.star1.gameObject.SetActive(true);
                gs.star2.gameObject.SetActive(true);
                gs.star3.gameObject.SetActive(true);
                gs.star4.gameObject.SetActive(false);
                gs.star5.gameObject.SetActive(false);
                gs.Dec.text = tp.Description.Replace("X", GameDataScript.TrophyCurrentValue[ID].ToString() + "/" + tp.rank3.ToString());
                gs.RewardsValue.text = "X" + tp.num3.ToString();
                if (tp.rank3 > GameDataScript.TrophyCurrentValue[ID])
                {
                    gs.Bg.gameObject.SetActive(true);
                    gs.Bg2.gameObject.SetActive(false);
                }
                else
                {
                    gs.Bg2.gameObject.SetActive(true);
                    gs.Bg.gameObject.SetActive(false);
                }
                break;
            case 4:
                gs.star1.gameObject.SetActive(true);
                gs.star2.gameObject.SetActive(true);
                gs.star3.gameObject.SetActive(true);
                gs.star4.gameObject.SetActive(true);
                gs.star5.gameObject.SetActive(false);
                gs.Dec.text = tp.Description.Replace("X", GameDataScript.TrophyCurrentValue[ID].ToString() + "/" + tp.rank4.ToString());
                gs.RewardsValue.text = "X" + tp.num4.ToString();
                if (tp.rank4 > GameDataScript.TrophyCurrentValue[ID])
                {
                    gs.Bg.gameObject.SetActive(true);
                    gs.Bg2.gameObject.SetActive(false);
                }
                else
                {
                    gs.Bg2.gameObject.SetActive(true);
                    gs.Bg.gameObject.SetActive(false);
                }
                break;
            case 5:
                gs.star1.gameObject.SetActive(true);
                gs.star2.gameObject.SetActive(true);
                gs.star3.gameObject.SetActive(true);
                gs.star4.gameObject.SetActive(true);
                gs.star5.gameObject.SetActive(true);
                gs.Dec.text = tp.Description.Replace("X", GameDataScript.TrophyCurrentValue[ID].ToString() + "/" + tp.rank5.ToString());
                gs.RewardsValue.text = "X" + tp.num5.ToString();
                if (tp.rank5 > GameDataScript.TrophyCurrentValue[ID])
                {
                    gs.Bg.gameObject.SetActive(true);
                    gs.Bg2.gameObject.SetActive(false);
                }
                else
                {
                    gs.Bg2.gameObject.SetActive(true);
                    gs.Bg.gameObject.SetActive(false);
                }
                break;
            // Tier 6, or any other value: finish mark shown, reward hidden, description emptied;
            // the stars keep whatever state the reused row had.
            default:
                gs.Bg.gameObject.SetActive(true);
                gs.Bg2.gameObject.SetActive(false);
                gs.Finish.gameObject.SetActive(true);
                gs.Rewards.gameObject.SetActive(false);
                gs.Dec.text = string.Empty;
                break;
        }
    } 
}
/// <summary>
/// Inspector-assigned references for the panel: close button, the grid holding the rows, the row
/// prefab cloned by UpdateView, and the money and diamond labels written by FlushMoneyData.
/// </summary>
public class TrophyValueScript : MonoBehaviour
{
    public UIButton close;    //关闭
    public UIGrid Grid;          //需要定位的panel
    public GameObject PrefabItem;//预设物
    public UILabel MoneyNum;
    public UILabel DiamondNum;
   

}
