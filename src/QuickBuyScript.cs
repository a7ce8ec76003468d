/*
 * Offers the player a one-tap diamond purchase of a prop suited to the current situation, on a
 * panel that slides on and off screen. While the battle runs and heroCurrentM is above zero,
 * Update counts down two timers. Every 12 seconds ResetQuickBuy picks a candidate through
 * RandPlayerNeededQuickBuyId and shows its icon and price. Every 10 seconds QuickBuyTween toggles
 * the panel in or out. currentQuickBuyId and hasQuickBuy carry the pick to the click handler and
 * the tween, and the panel is pushed off screen once the battle stops or heroCurrentM falls to
 * zero or below.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickBuyScript : MonoBehaviour
{
    private int currentQuickBuyIndex;
    /// <summary>
    /// Prop id now on offer; 0 means nothing to buy, and a click then does nothing.
    /// </summary>
    private int currentQuickBuyId;
    private QuickBuyValueScript m_value;
    /// <summary>
    /// Seconds between new picks by ResetQuickBuy.
    /// </summary>
    const float QUICK_BUY_TIMER = 12;
    /// <summary>
    /// Seconds between slide-in and slide-out toggles.
    /// </summary>
    const float QUICK_BUY_TWEEN_GAP = 10;
    float timerForQuickBuy;
    float timerForQuickBuyTween;
    /// <summary>
    /// Keys into ConfigData.QuickBuy, one per situation that RandPlayerNeededQuickBuyId checks.
    /// </summary>
    const int ENV_QUICKBUY_TASK_FINISH = 1;
    const int ENV_QUICKBUY_BLOOD_LOW = 2;
    const int ENV_QUICKBUY_OX_LOW = 3;
    const int ENV_QUICKBUY_HAS_MONSTER = 4;
    const int ENV_QUICKBUY_HAS_WEAPONS= 5;
    List<int> RandItemList = new List<int>();
    bool hasQuickBuy;
    private TweenPosition NguiTween;
    /// <summary>
    /// True while the panel is off screen; it starts true, so the first toggle with an offer slides
    /// it in.
    /// </summary>
    bool outStatus;


    void Awake()
    {
        currentQuickBuyIndex = 0;
        currentQuickBuyId = 0;
        timerForQuickBuy = QUICK_BUY_TIMER;
        timerForQuickBuyTween = QUICK_BUY_TWEEN_GAP;
        m_value = transform.GetComponent<QuickBuyValueScript>();
        hasQuickBuy = false;
        NguiTween = transform.GetComponent<TweenPosition>();
        outStatus = true;
    }

    void Update()
    {
        // Both timers freeze while gameStop is set, for example while the recharge panel is open.
        if (!BattleMap.instance.gameStop && BattleMap.instance.heroCurrentM > 0)
        {
            if (timerForQuickBuy > 0)
            {
                timerForQuickBuy -= Time.deltaTime;
            }
            else
            {
                // Runs on the first frame after the countdown reaches zero; ResetQuickBuy sets it
                // back to 12.
                ResetQuickBuy();
            }

            //屏幕外滑动
            if (timerForQuickBuyTween > 0)
            {
                timerForQuickBuyTween -= Time.deltaTime;
            }
            else
            {
                QuickBuyTween();
            }
        }
        else
        {
            // A stopped battle or a heroCurrentM of zero or below pulls the panel out, but only if
            // it is in.
            if (!outStatus)
            {
                OutToScreen();
            }
        }
    }

    void OnEnable()
    {
        // Added here and removed in OnDisable, so there is one handler per enable; removing a
        // delegate that is no longer attached has no effect, so the second removal in OnDestroy
        // changes nothing.
        UIEventListener.Get(m_value.Item.gameObject).onClick += OnClickQuickBuy;
    }

    void OnDisable()
    {
        UIEventListener.Get(m_value.Item.gameObject).onClick -= OnClickQuickBuy;
    }

    void OnDestroy()
    {
        UIEventListener.Get(m_value.Item.gameObject).onClick -= OnClickQuickBuy;
    }

    void OnClickQuickBuy(GameObject go)
    {
        // Checks run in order: an item is on offer, a bag cell is free, and diamonds cover
        // QuickBuyNum. Each failed check shows its own tip and changes nothing. Example:
        // QuickBuyNum 30 with 25 diamonds shows the tip and charges nothing.
        if (currentQuickBuyId > 0)
        {
            if (GameDataScript.BagCellLeft() > 0)
            {
                if (GameDataScript.Daimond >= ConfigData.props[currentQuickBuyId].QuickBuyNum)
                {
                    GameDataScript.SetDaimond(GameDataScript.Daimond - ConfigData.props[currentQuickBuyId].QuickBuyNum);
                    AnalyseScript.Instance.Buy(currentQuickBuyId, 1, ConfigData.props[currentQuickBuyId].QuickBuyNum);
                    GameDataScript.BagPropsAdd(currentQuickBuyId, 1);
                    // SetUseList is called only for a prop whose id is not yet among the UseList
                    // values and whose SubType is 1.
                    if (!GameDataScript.UseList.ContainsValue(currentQuickBuyId))
                    {
                        if (ConfigData.props[currentQuickBuyId].SubType == 1)
                        {
                            GameDataScript.SetUseList(currentQuickBuyId, 1);
                        }
                    }
                    BattleMap.ShowTips("快速购买成功!");
                    // The panel slides out after a purchase, but hasQuickBuy stays set, so the
                    // next toggle can bring the same offer back.
                    OutToScreen();
                }
                else
                {
                    BattleMap.ShowTips("钻石不够，快去充值吧!");
                }
            }
            else
            {
                BattleMap.ShowTips("背包空间不够");
            }
        }

    }


    /// <summary>
    /// Public, so other code can force a new pick; it also restarts the 12-second countdown.
    /// </summary>
    public void ResetQuickBuy()
    {
        timerForQuickBuy = QUICK_BUY_TIMER;

        currentQuickBuyId = RandPlayerNeededQuickBuyId();
        // On 0 the icon and price keep their old values, but hasQuickBuy false makes the next
        // tween slide the panel out.
        if (currentQuickBuyId > 0)
        {
            //有道具可以买
            ShowQuickBuyItem();
            hasQuickBuy = true;
        }
        else
        {
            //不需要买
            hasQuickBuy = false;
        }

    }
    //根据环境随机出一个道具
    private int RandPlayerNeededQuickBuyId()
    {
       
        //不在玩法介绍中
        if (GameDataScript.TaskStatus == TaskScript.FINISH)
        {
            // Situations are tried in a fixed priority: task finished, low blood, low oxygen,
            // weapon nearby, then monster nearby. A situation's pick is kept only if it is
            // positive and not already a key in PropsList. Otherwise the next situation is tried.
            currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_TASK_FINISH]);
            if (currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
            {
                return currentQuickBuyId;
            }
        }

        // Para is the threshold for the percent. Example: Para 0.3 with blood at 0.25 consults the
        // low-blood table.
        if (HeroScript.instance.GetBloodPercent() <= ConfigData.QuickBuy[ENV_QUICKBUY_BLOOD_LOW].Para)
        {
            currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_BLOOD_LOW]);
            if (currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
            {
                return currentQuickBuyId;
            }
        }

        if (HeroScript.instance.GetOxygenPercent() <= ConfigData.QuickBuy[ENV_QUICKBUY_OX_LOW].Para)
        {
            currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_OX_LOW]);
            if (currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
            {
                return currentQuickBuyId;
            }
        }


        // Computed once, so the weapon and monster branches share one cast. 2 means weapon, 1
        // means monster only and 0 means neither.
        int hasMonsterOrWeaponNear = hasMonsterOrWeapon();
        if (hasMonsterOrWeaponNear == 2)
        {
            currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_HAS_WEAPONS]);
            if (currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
            {
                return currentQuickBuyId;
            }
        }

        if (hasMonsterOrWeaponNear == 1)
        {
            currentQuickBuyId = RandItemIdFromCfg(ConfigData.QuickBuy[ENV_QUICKBUY_HAS_MONSTER]);
            if (currentQuickBuyId > 0 && !GameDataScript.PropsList.ContainsKey(currentQuickBuyId))
            {
                return currentQuickBuyId;
            }
        }
        // No situation produced an unowned candidate.
        return 0;
    }

    private int hasMonsterOrWeapon()
    {
        // Cast with both capsule ends at this object's position, radius 2 and zero distance, over
        // every layer except UI.
        RaycastHit[] hits = Physics.CapsuleCastAll(transform.position, transform.position, 2, Vector3.forward, 0, ~(1 << LayerMask.NameToLayer("UI")));
        bool hasMonster = false;
        for (int i = 0; i < hits.Length; i++)
        {
            // Substring match, so any tag containing the word counts.
            if (hits[i].collider.gameObject.tag.Contains("Monster"))
            {
                hasMonster = true;
            }
            if (hits[i].collider.gameObject.tag.Contains("Weapon"))
            {
                // A weapon anywhere in the hits wins over monsters, even over one found earlier in
                // the array.
                return 2;
            }
        }
        if (hasMonster)
        {
            return 1;
        }

        return 0;
    }



    //从配置中随机出一个ID
    private int RandItemIdFromCfg(QuickBuy Qb)
    {
        // Shared list, cleared on each call so candidates from an earlier situation do not carry
        // over.
        RandItemList.Clear();

        // Only positive ids that are present in FristGetProps become candidates.
        if (Qb.Item1 > 0 && GameDataScript.FristGetProps.Contains(Qb.Item1))
        {
            RandItemList.Add(Qb.Item1);
        }
        if (Qb.Item2 > 0 && GameDataScript.FristGetProps.Contains(Qb.Item2))
        {
            RandItemList.Add(Qb.Item2);
        }
        if (Qb.Item3 > 0 && GameDataScript.FristGetProps.Contains(Qb.Item3))
        {
            RandItemList.Add(Qb.Item3);
        }
        if (Qb.Item4 > 0 && GameDataScript.FristGetProps.Contains(Qb.Item4))
        {
            RandItemList.Add(Qb.Item4);
        }
        if (RandItemList.Count > 0)
        {
            // The integer Random.Range excludes its maximum, so each candidate is equally likely.
            // Example: Item1 10 and Item3 12 qualify, giving the list [10,12] and an index of 0 or
            // 1.
            currentQuickBuyIndex = Random.Range(0, RandItemList.Count);
            return RandItemList[currentQuickBuyIndex];
        }
        return 0;
    }


    private void ShowQuickBuyItem()
    {
        // The prop's configured Icon number is used as the sprite name.
        m_value.Icon.spriteName = ConfigData.props[currentQuickBuyId].Icon.ToString();
        m_value.Price.text = ConfigData.props[currentQuickBuyId].QuickBuyNum.ToString();
    }

    void QuickBuyTween()
    {
        // With an offer, the panel alternates in and out once per gap, and Des is visible only
        // while the panel is in.
        if (hasQuickBuy)
        {
            //滑进屏幕
            if (outStatus)
            {
                NguiTween.PlayForward();
                m_value.Des.gameObject.SetActive(true);
            }
            else
            {
                NguiTween.PlayReverse();
                m_value.Des.gameObject.SetActive(false);
            }
            outStatus = !outStatus;
            timerForQuickBuyTween = QUICK_BUY_TWEEN_GAP;
        }
        else
        {
            //滑出屏幕
            if (!outStatus)
            {
                // Without an offer the panel only leaves. If it is already out, nothing changes
                // and the tween timer is not reset, so this check repeats every frame until an
                // offer appears.
                OutToScreen();
            }
        }
    }

    void OutToScreen()
    {
        // Shared by purchase, by Update when the battle halts and by the tween. It leaves the
        // panel out with a fresh 10-second gap and Des hidden.
        NguiTween.PlayReverse();
        outStatus = true;
        timerForQuickBuyTween = QUICK_BUY_TWEEN_GAP;
        m_value.Des.gameObject.SetActive(false);
    }
}
