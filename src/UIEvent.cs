/*
 * Runs the in-game HUD: it attaches click handlers to buttons and NPC objects when enabled,
 * detaches them when disabled or destroyed, and sends each click on to task, panel, hero or
 * currency code. The static instance set in Awake lets other scripts call its refresh methods,
 * such as the prop slots, money labels, tip panel and NPC pointer. Each frame, Update maps screen
 * touches onto four direction buttons by world-space offset and copies the result into the hero's
 * movement flags while the UI1 panel is shown. Prop use passes through the hero's checks and the
 * bag before an attack fires, and reviving spends diamonds.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEvent : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recent instance, so a second copy replaces the first as the one
    /// other scripts reach.
    /// </summary>
    public static UIEvent instance;
    public UISprite resurgeButton;

    /// <summary>
    /// The positions of these four buttons define the touch areas tested in Update.
    /// </summary>
    public UIButton left;
    public UIButton right;
    public UIButton up;
    public UIButton down;

    /// <summary>
    /// The three quick-use prop slots each have a button, an icon and a count label, and
    /// UpdatePropsUI fills them.
    /// </summary>
    public UIButton props1;
    public UISprite props1Sprite;
    public UILabel props1Num;

    public UIButton props2;
    public UISprite props2Sprite;
    public UILabel props2Num;

    public UIButton props3;
    public UISprite props3Sprite;
    public UILabel props3Num;

    /// <summary>
    /// Tip panel that shows the quick-use prop's icon; clicking it uses that prop.
    /// </summary>
    public GameObject UseTipsPanel;

    public UIButton bagSprite;
    public UIButton close;
    public UISlider endLessFloor;

    public GameObject cunZhang;
    public GameObject Upgrade;
    public GameObject EndLess;
    public GameObject businessman;
    public GameObject girl;

    /// <summary>
    /// Pointer placed above an NPC by ShowNpcFinger.
    /// </summary>
    public GameObject Finger;
    public GameObject Loading;
    public UILabel LoadingTxt;

    /// <summary>
    /// Activated and initialised when the endless-mode NPC is clicked.
    /// </summary>
    public PowerPanel powerPanel;


    /// <summary>
    /// Currency panel whose labels are set by FlushMoneyData; clicking it opens the recharge
    /// screen.
    /// </summary>
    public GameObject ResPanel;
    public UILabel MoneyNum;
    public UILabel DiamondNum;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Copies the current coin and diamond counts into the labels; this class never calls it
    /// itself, so callers must run it after a balance changes.
    /// </summary>
    public void FlushMoneyData()
    {
        MoneyNum.text = GameDataScript.Money.ToString();
        DiamondNum.text = GameDataScript.Daimond.ToString();

    }


    //-------------充值界面----------------
    public void ShowResPanel(bool Tag)
    {
        // Showing a panel that is already active returns early, while a hide request always goes
        // through.
        if (Tag)
        {
            if (ResPanel.gameObject.activeInHierarchy)
            {
                return;
            }
        }

        ResPanel.gameObject.SetActive(Tag);
    }

    /// <summary>
    /// A slot shows a prop only when UseList maps that slot number to an id that exists in the
    /// config and of which the player holds at least one; otherwise its icon is hidden, its button
    /// disabled and its count cleared. Example: UseList {1: 7} with PropsList[7] = 3 shows prop 7's
    /// icon and "3" in slot 1, and blanks slots 2 and 3.
    /// </summary>
    public void UpdatePropsUI(Dictionary<int, int> UseList)
    {
        if (UseList.ContainsKey(1))
        {
            int pId = UseList[1];
            if (ConfigData.props.ContainsKey(pId) && GameDataScript.PropsList.ContainsKey(pId) && GameDataScript.PropsList[pId] > 0)
            {
                Props per = ConfigData.props[pId];
                props1Sprite.gameObject.SetActive(true);
                // The icon value, converted to text, is used as the sprite name.
                props1Sprite.spriteName = per.Icon.ToString();
                props1.enabled = true;
                // Adding an empty string turns the count into text.
                props1Num.text = GameDataScript.PropsList[pId] + "";
            }
            else
            {
                props1Sprite.gameObject.SetActive(false);
                props1.enabled = false;
                props1Num.text = "";
            }
        }
        else
        {
            props1Sprite.gameObject.SetActive(false);
            props1.enabled = false;
            props1Num.text = "";
        }


        if (UseList.ContainsKey(2))
        {
            int pId = UseList[2];
            if (ConfigData.props.ContainsKey(pId) && GameDataScript.PropsList.ContainsKey(pId) && GameDataScript.PropsList[pId] > 0)
            {
                Props per = ConfigData.props[pId];
                props2Sprite.gameObject.SetActive(true);
                props2Sprite.spriteName = per.Icon.ToString();
                props2.enabled = true;
                props2Num.text = GameDataScript.PropsList[pId] + "";
            }
            else
            {
                props2Sprite.gameObject.SetActive(false);
                props2.enabled = false;
                props2Num.text = "";
            }
        }
        else
        {
            props2Sprite.gameObject.SetActive(false);
            props2.enabled = false;
            props2Num.text = "";
        }



        if (UseList.ContainsKey(3))
        {
            int pId = UseList[3];
            if (ConfigData.props.ContainsKey(pId) && GameDataScript.PropsList.ContainsKey(pId) && GameDataScript.PropsList[pId] > 0)
            {
                Props per = ConfigData.props[pId];
                props3Sprite.gameObject.SetActive(true);
                props3Sprite.spriteName = per.Icon.ToString();
                props3.enabled = true;
                props3Num.text = GameDataScript.PropsList[pId] + "";
            }
            else
            {
                props3Sprite.gameObject.SetActive(false);
                props3.enabled = false;
                props3Num.text = "";
            }
        }
        else
        {
            props3Sprite.gameObject.SetActive(false);
            props3.enabled = false;
            props3Num.text = "";
        }




    }

    /// <summary>
    /// Handlers are added on every enable and removed on disable, so toggling the object does not
    /// stack duplicate subscriptions.
    /// </summary>
    void OnEnable()
    {
        UIEventListener.Get(close.gameObject).onClick += OnCloseButton;
        UIEventListener.Get(props1.gameObject).onClick += OnClickProps;
        UIEventListener.Get(props2.gameObject).onClick += OnClickProps;
        UIEventListener.Get(props3.gameObject).onClick += OnClickProps;

        UIEventListener.Get(cunZhang.gameObject).onClick += OnClickCZ;
        UIEventListener.Get(bagSprite.gameObject).onClick += OnClickBag;
        UIEventListener.Get(Upgrade.gameObject).onClick += OnClickUpgrade;
        UIEventListener.Get(EndLess.gameObject).onClick += OnClickEndLess;
        UIEventListener.Get(businessman.gameObject).onClick += OnClickBusiness;
        UIEventListener.Get(girl.gameObject).onClick += OnClickGirl;

        UIEventListener.Get(UseTipsPanel.gameObject).onClick += OnClickUseTipsPanel;

        UIEventListener.Get(resurgeButton.gameObject).onClick += OnCLickResurgeButton;

        UIEventListener.Get(ResPanel.gameObject).onClick += OnClickRes;
    }
    void OnDisable()
    {
        UIEventListener.Get(close.gameObject).onClick -= OnCloseButton;
        UIEventListener.Get(props1.gameObject).onClick -= OnClickProps;
        UIEventListener.Get(props2.gameObject).onClick -= OnClickProps;
        UIEventListener.Get(props3.gameObject).onClick -= OnClickProps;

        UIEventListener.Get(cunZhang.gameObject).onClick -= OnClickCZ;
        UIEventListener.Get(bagSprite.gameObject).onClick -= OnClickBag;
        UIEventListener.Get(Upgrade.gameObject).onClick -= OnClickUpgrade;
        UIEventListener.Get(EndLess.gameObject).onClick -= OnClickEndLess;
        UIEventListener.Get(businessman.gameObject).onClick -= OnClickBusiness;
        UIEventListener.Get(girl.gameObject).onClick -= OnClickGirl;

        UIEventListener.Get(UseTipsPanel.gameObject).onClick -= OnClickUseTipsPanel;

        UIEventListener.Get(resurgeButton.gameObject).onClick -= OnCLickResurgeButton;

        UIEventListener.Get(ResPanel.gameObject).onClick -= OnClickRes;
    }

    /// <summary>
    /// Repeats the OnDisable removals; removing a delegate that is not subscribed has no effect, so
    /// running both detaches each handler once.
    /// </summary>
    void OnDestroy()
    {
        UIEventListener.Get(close.gameObject).onClick -= OnCloseButton;
        UIEventListener.Get(props1.gameObject).onClick -= OnClickProps;
        UIEventListener.Get(props2.gameObject).onClick -= OnClickProps;
        UIEventListener.Get(props3.gameObject).onClick -= OnClickProps;
        UIEventListener.Get(cunZhang.gameObject).onClick -= OnClickCZ;
        UIEventListener.Get(bagSprite.gameObject).onClick -= OnClickBag;
        UIEventListener.Get(Upgrade.gameObject).onClick -= OnClickUpgrade;
        UIEventListener.Get(EndLess.gameObject).onClick -= OnClickEndLess;
        UIEventListener.Get(businessman.gameObject).onClick -= OnClickBusiness;
        UIEventListener.Get(girl.gameObject).onClick -= OnClickGirl;

        UIEventListener.Get(UseTipsPanel.gameObject).onClick -= OnClickUseTipsPanel;

        UIEventListener.Get(resurgeButton.gameObject).onClick -= OnCLickResurgeButton;

        UIEventListener.Get(ResPanel.gameObject).onClick -= OnClickRes;
    }


    /// <summary>
    /// Each hover handler sets one of the hero's direction flags and does nothing when no hero
    /// exists; Update overwrites all four flags each frame while UI1 is active.
    /// </summary>
    public void OnHoverLeftButton(GameObject go, bool isOver)
    {
        if (HeroScript.instance != null)
        {
            HeroScript.instance.leftButton = isOver;
        }
    }
    public void OnHoverRightButton(GameObject go, bool isOver)
    {
        if (HeroScript.instance != null)
        {
            HeroScript.instance.rightButton = isOver;
        }
    }
    public void OnHoverUpButton(GameObject go, bool isOver)
    {
        if (HeroScript.instance != null)
        {
            HeroScript.instance.upButton = isOver;
        }
    }
    public void OnHoverDownButton(GameObject go, bool isOver)
    {
        if (HeroScript.instance != null)
        {
            HeroScript.instance.downButton = isOver;
        }
    }

    public void OnCloseButton(GameObject go)
    {
        PauseScript.Instance.ShowPanel();
    }

    /// <summary>
    /// The clicked slot is found by its GameObject name, "1", "2" or "3". Nothing happens when
    /// heroCurrentM is zero or below, when the slot has no prop mapped, when the hero rejects the
    /// prop, or when BagListPropsUse returns -1.
    /// </summary>
    public void OnClickProps(GameObject go)
    {
        Debug.Log("props usebar onclick!");
        if (BattleMap.instance.heroCurrentM <= 0)
        {
            return;
        }
        if (go.name == "1")
        {
            if (GameDataScript.UseList.ContainsKey(1))
            {
                if (HeroScript.instance.JudgePropsCanUse(GameDataScript.UseList[1]))
                {
                    // The slot number goes in, and the returned prop id is what the attack uses;
                    // -1 means there is nothing to fire.
                    int Id = GameDataScript.BagListPropsUse(1);
                    if (Id != -1)
                    {
                        if (HeroScript.instance != null)
                        {
                            HeroScript.instance.AttackByProps(Id);
                        }
                    }
                }
            }
        }
        else if (go.name == "2")
        {
            if (GameDataScript.UseList.ContainsKey(2))
            {
                if (HeroScript.instance.JudgePropsCanUse(GameDataScript.UseList[2]))
                {
                    int Id = GameDataScript.BagListPropsUse(2);
                    if (Id != -1)
                    {
                        if (HeroScript.instance != null)
                        {
                            HeroScript.instance.AttackByProps(Id);
                        }
                    }
                }
            }
        }
        else if (go.name == "3")
        {
            if (GameDataScript.UseList.ContainsKey(3))
            {
                if (HeroScript.instance.JudgePropsCanUse(GameDataScript.UseList[3]))
                {
                    int Id = GameDataScript.BagListPropsUse(3);
                    if (Id != -1)
                    {
                        if (HeroScript.instance != null)
                        {
                            HeroScript.instance.AttackByProps(Id);
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// A revive costs 100 diamonds: the balance is lowered first, the spend is reported to
    /// analytics under item "10002", then the hero revives; with fewer than 100 diamonds only a
    /// not-enough-diamonds tip appears.
    /// </summary>
    public void OnCLickResurgeButton(GameObject go)
    {
        if (GameDataScript.Daimond >= 100)
        {
            GameDataScript.SetDaimond(GameDataScript.Daimond - 100);
            AnalyseScript.Instance.Cost("10002", 100);
            HeroScript.instance.Resurge();
        }
        else
        {

            BattleMap.ShowTips("钻石不足");
        }

    }

    /// <summary>
    /// Any click on the currency panel opens the recharge screen.
    /// </summary>
    public void OnClickRes(GameObject go)
    {
        RechargeScript.Instance.ShowPanel();
    }

    /// <summary>
    /// The NPC handlers share one pattern: they return early while that NPC still has a task of its
    /// own, otherwise they report a visit to the task system, and most then open that NPC's screen;
    /// this one only reports the visit.
    /// </summary>
    void OnClickCZ(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_CZ))
        {
            return;
        }

        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_CZ, 1);


    }
    void OnClickBag(GameObject go)
    {
        BagScript.Instance.ShowPanel();

    }
    void OnClickUpgrade(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_GJ))
        {
            return;
        }
        // The visit is reported before the growth panel opens.
        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_GJ, 1);


        GrowScript.Instance.ShowPanel();

    }
    void OnClickEndLess(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_MXJ))
        {
            return;
        }

        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_MXJ, 1);

        // The power panel is activated before Init is called, then the main panel is hidden and
        // the rank panel opened.
        powerPanel.gameObject.SetActive(true);
        powerPanel.Init();

        GameControy.instance.HideMainPanel();

        RankScript.Instance.ShowPanel();
    }

    void OnClickBusiness(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_SR))
        {
            return;
        }
        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_SR, 1);

        // The bag opens with argument 2 when the player has any mine entries and with 1 otherwise;
        // once TaskId passes 4 the shop opens as well.
        if (GameDataScript.MineList.Count > 0)
        {
            BagScript.Instance.ShowPanel(2);
        }
        else
        {
            BagScript.Instance.ShowPanel(1);
        }

        if (GameDataScript.TaskId > 4)
        {
            ShopScript.Instance.ShowPanel();
        }

    }
    void OnClickGirl(GameObject go)
    {
        if (TaskScript.Instance.IsNpcHasTask(TaskScript.NPC_NZJ))
        {
            return;
        }
        TaskScript.Instance.TaskTrigger(TaskScript.VISIT_NPC, TaskScript.NPC_NZJ, 1);

        // After the visit is reported the trophy panel opens.
        TrophyScript.Instance.ShowPanel();
    }


    /// <summary>
    /// The tip panel is hidden first, then the quick-use prop is used if one exists, meaning its id
    /// is above zero.
    /// </summary>
    void OnClickUseTipsPanel(GameObject go)
    {
        Debug.Log("use ox props !");
        HideUseTipsPanel();

        int Id = GameDataScript.QuickUsePropsId();
        if (Id > 0)
        {
            // In endless mode, props of type 7 or 8 are refused with a tip, and nothing is taken
            // from the bag.
            if (BattleMap.instance.gameType == GameType.EndlessMode)
            {
                Props per = ConfigData.props[Id];
                if (per.Type == 7 || per.Type == 8)
                {
                    BattleMap.ShowTips("无尽关卡不能使用！");
                    return;
                }
            }



            // Nothing is taken while the cooldown runs; otherwise one unit is taken from the bag,
            // and the attack fires only if that succeeds.
            if (HeroScript.instance.propsCD_temp <= 0 && GameDataScript.BagPropsUse(Id, 1))
            {
                HeroScript.instance.AttackByProps(Id);
            }
        }
    }

    /// <summary>
    /// The panel is shown only when a quick-use prop exists, after its first child's sprite is set
    /// to that prop's icon; with none, the panel keeps its current state.
    /// </summary>
    public void ShowUseTipsPanel()
    {
        int Id = GameDataScript.QuickUsePropsId();
        if (Id > 0)
        {
            Props per = ConfigData.props[Id];
            UseTipsPanel.transform.GetChild(0).GetComponent<UISprite>().spriteName = per.Icon.ToString();
            UseTipsPanel.SetActive(true);
        }
    }
    public void HideUseTipsPanel()
    {
        UseTipsPanel.SetActive(false);
    }


    public void ShowNpcFinger(Vector3 Postion)
    {
        // Places the pointer 168 local units above the given position, keeping x and z.
        Finger.transform.localPosition = new Vector3(Postion.x, Postion.y + 168, Postion.z);
        Finger.SetActive(true);
    }
    public void HideNpcFinger()
    {
        Finger.SetActive(false);
    }

    /// <summary>
    /// The four direction flags start false every frame, so once all touches are released the
    /// hero's flags clear on the next write.
    /// </summary>
    void Update()
    {
        bool leftb = false;
        bool rightB = false;
        bool upB = false;
        bool downB = false;
        // Hit boxes are offsets from each button's world position: left covers x -0.2 to 0.17 and
        // y -0.2 to 0.5, right covers x -0.17 to 0.5 and y -0.2 to 0.5, and up and down are
        // squares of plus or minus 0.16.
        float left_xMax = 0.17f, right_xMin = -0.17f;
        float left_yMin = -0.2f, right_yMin = -0.2f;
        float down_xMax = 0.16f;

        if (Input.touchCount > 0)
        {
            foreach (Touch ct in Input.touches)
            {
                // Each touch is converted to world space with the main camera so it can be
                // compared with the buttons' transform positions.
                Vector3 TouchPosition = Camera.main.ScreenToWorldPoint(ct.position);

                float xDetal_left = TouchPosition.x - left.transform.position.x;
                float yDetal_left = TouchPosition.y - left.transform.position.y;
                float xDetal_right = TouchPosition.x - right.transform.position.x;
                float yDetal_right = TouchPosition.y - right.transform.position.y;
                float xDetal_up = TouchPosition.x - up.transform.position.x;
                float yDetal_up = TouchPosition.y - up.transform.position.y;
                float xDetal_down = TouchPosition.x - down.transform.position.x;
                float yDetal_down = TouchPosition.y - down.transform.position.y;

                // Left is tested before right and down before up, so a touch inside both boxes
                // counts as left or down. A later touch can replace an earlier touch's choice, but
                // a touch that hits neither box leaves it alone. Example: a touch 0.1 right of and
                // 0.1 above the left button falls inside -0.2 to 0.17 and -0.2 to 0.5, so leftb is
                // set.
                if ((xDetal_left >= -0.2f && xDetal_left <= left_xMax) && (yDetal_left >= left_yMin && yDetal_left <= 0.5f))
                {
                    leftb = true;
                    rightB = false;
                }
                else if ((xDetal_right >= right_xMin && xDetal_right <= 0.5f) && (yDetal_right >= right_yMin && yDetal_right <= 0.5f))
                {
                    leftb = false;
                    rightB = true;
                }

                if ((xDetal_down >= down_xMax * -1 && xDetal_down <= down_xMax) && (yDetal_down >= down_xMax * -1 && yDetal_down <= down_xMax))
                {
                    downB = true;
                    upB = false;
                }
                else if ((xDetal_up >= down_xMax * -1 && xDetal_up <= down_xMax) && (yDetal_up >= down_xMax * -1 && yDetal_up <= down_xMax))
                {
                    downB = false;
                    upB = true;
                }

            }
        }

        // Flags are written only while a hero exists and UI1 is active in the hierarchy, so while
        // the controls are hidden the hero's flags keep whatever was last set.
        if (HeroScript.instance != null && GameControy.instance.UI1.gameObject.activeInHierarchy)
        {
            HeroScript.instance.leftButton = leftb;
            HeroScript.instance.rightButton = rightB;
            HeroScript.instance.upButton = upB;
            HeroScript.instance.downButton = downB;
        }
    }


}
