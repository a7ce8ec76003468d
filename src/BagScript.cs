/*
 * Runs a two-tab inventory panel. The props tab fills a grid with one cell per unit held, plus
 * empty cells for free space. The mined tab lists each mined item with its count and price and can
 * sell them all for money. Awake hides the panel and builds the props tab, and the button handlers
 * added in OnEnable switch tabs, sell or close. CurrentTag (1 = props, any other value = mined)
 * and MineTotalPrice are shared, and OnClickSell spends the total that FlushMineTag last computed.
 * Showing the panel sets BattleMap's gameStop, and hiding clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagScript : MonoBehaviour
{
    private int CurrentTag;
    private int MineTotalPrice;
    /// <summary>
    /// Set in Awake, so it is null until this component has woken.
    /// </summary>
    public static BagScript Instance;
    public GameObject UIBag;

    [HideInInspector]
    public int BagCellLeft = 0;
    [HideInInspector]
    public int MineCellLeft = 0;
    [HideInInspector]
    public int SelectId;
    [HideInInspector]
    public UISprite SelectItemSprite;
    [HideInInspector]
    public BagValueScript m_value;
    void Awake()
    {
        Instance = this;
        UIBag.SetActive(false);
        // m_value must be fetched before ShowBagContainer, which reads its widgets; GetComponent
        // works even though UIBag was just deactivated.
        m_value = UIBag.GetComponent<BagValueScript>();
        CurrentTag = 1;
        ShowBagContainer();
    }
    void OnEnable()
    {
        // Unity calls OnEnable after Awake, so m_value is ready; adding here and removing in
        // OnDisable keeps one subscription per handler.
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
        UIEventListener.Get(m_value.TagBag.gameObject).onClick += OnClickBag;
        UIEventListener.Get(m_value.TagMine.gameObject).onClick += OnClickMine;
        UIEventListener.Get(m_value.Sell.gameObject).onClick += OnClickSell;
        UIEventListener.Get(m_value.Tidy.gameObject).onClick += OnClickTidy;
    }
    void OnDisable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.TagBag.gameObject).onClick -= OnClickBag;
        UIEventListener.Get(m_value.TagMine.gameObject).onClick -= OnClickMine;
        UIEventListener.Get(m_value.Sell.gameObject).onClick -= OnClickSell;
        UIEventListener.Get(m_value.Tidy.gameObject).onClick -= OnClickTidy;
    }
    void OnDestroy()
    {
        // Removing a delegate that is not attached does nothing, so repeating the OnDisable
        // removals here is harmless.
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.TagBag.gameObject).onClick -= OnClickBag;
        UIEventListener.Get(m_value.TagMine.gameObject).onClick -= OnClickMine;
        UIEventListener.Get(m_value.Sell.gameObject).onClick -= OnClickSell;
        UIEventListener.Get(m_value.Tidy.gameObject).onClick -= OnClickTidy;
    }

    void OnClickClose(GameObject go)
    {
        HidePanel();
    }

    void OnClickBag(GameObject go)
    {
        CurrentTag = 1;
        ShowBagContainer();
    }

    void OnClickMine(GameObject go)
    {
        CurrentTag = 2;
        ShowMineContainer();
    }

    void OnClickSell(GameObject go)
    {
        Debug.Log("ok sell all mine!");
        // The total comes from the last FlushMineTag, so nothing is sold unless the mined list
        // priced above zero.
        if (MineTotalPrice > 0)
        {
            // Task triggers fire before BagMineSell runs, while MineList still holds every mined
            // id and count.
            foreach (KeyValuePair<int, int> kv in GameDataScript.MineList)
            {
                TaskScript.Instance.TaskTrigger(TaskScript.SELL_PROPS, kv.Key, kv.Value);
            }
            GameDataScript.BagMineSell();
            // For example, Money 100 and a total of 45 give 145.
            GameDataScript.SetMoney(GameDataScript.Money + MineTotalPrice);
            TrophyScript.Instance.TrophyTrigger(TrophyScript.GAIN_MONEY, MineTotalPrice);
            MineTotalPrice = 0;
            m_value.TotalPrice.text = "0";
            // Rebuilds the current tab; on the mined tab this recomputes MineTotalPrice from the
            // updated MineList.
            FlushBagData();
            BattleMap.instance.SaveGame();
            // While TaskId is 3 the panel closes instead of showing the success tip.
            if (GameDataScript.TaskId != 3)
            {
                BattleMap.ShowTips("出售成功！");
            }
            else
            {
                HidePanel();
            }
        }
    }

    void OnClickTidy(GameObject go)
    {
        Debug.Log("Tidy page!");
    }
    /// <summary>
    /// 显示面板,并显示当前页面
    /// </summary>
    public void ShowPanel()
    {
        // Reopens on whichever tab was last shown.
        ShowPanel(CurrentTag);
        BattleMap.instance.gameStop = true;
    }
    /// <summary>
    /// 显示面板 
    /// </summary>
    /// <param name="Ctag">显示页面Tag</param>
    public void ShowPanel(int Ctag)
    {
        //收到自动购买新增，原主面板需要隐藏
        GameControy.instance.HideMainPanel();

        CurrentTag = Ctag;
        UIBag.SetActive(true);
        BattleMap.instance.gameStop = true;
        if (CurrentTag == 1)
        {
            ShowBagContainer();
        }
        else
        {
            ShowMineContainer();
        }
    }

    void FlushMoneyData()
    {
        m_value.Gold.text = GameDataScript.Money.ToString();
        m_value.Daimond.text = GameDataScript.Daimond.ToString();
    }

    public void FlushPropsBagData()
    {
        if (CurrentTag == 1)
        {
            FlushBagData();
        }
        else
        {
            // OnClickBag sets CurrentTag to 1 and rebuilds through ShowBagContainer, so the props
            // grid is still refreshed.
            OnClickBag(null);   //如果不是Bag页重置为Bag页
        }
    }

    /// <summary>
    /// 刷新Bag 与 Mine数据
    /// </summary>
    public void FlushBagData()
    {
        FlushMoneyData();
        if (CurrentTag == 1)
        {
            FlushBagTag();
        }
        else
        {
            FlushMineTag();
        }
    }
    /// <summary>
    /// 刷新Bag数据
    /// </summary>
    void FlushBagTag()
    {
        // The public field is stored for other scripts, and the local copy bounds the empty-cell
        // loop below.
        BagCellLeft = GameDataScript.BagCellLeft();
        int TmpBagCellLeft = GameDataScript.BagCellLeft();
        // Unity destroys the old cells at the end of the frame, and repositionNow asks the grid to
        // lay out the new ones.
        GridClear(m_value.Grid.transform);
        foreach (KeyValuePair<int, int> kv in GameDataScript.PropsList)
        {
            AddItemToGrid(kv.Key, kv.Value);
        }
        // For example, PropsList {5: 2} with 3 free cells gives two cells of item 5 followed by
        // three empty cells.
        for (int i = 0; i < TmpBagCellLeft; i++)
        {
            AddItemToGrid(0, 0);
        }
        m_value.Grid.repositionNow = true;
        FlushQuickUse();
    }

    /// <summary>
    /// 刷新快速使用数据
    /// </summary>
    public void FlushQuickUse()
    {
        // Clearing all three slots first leaves any slot with no UseList entry showing empty.
        ResetQuickBar();
        if (GameDataScript.UseList.ContainsKey(1))
        {
            DoInitQuickData(m_value.Quick1, GameDataScript.UseList[1]);
        }
        if (GameDataScript.UseList.ContainsKey(2))
        {
            DoInitQuickData(m_value.Quick2, GameDataScript.UseList[2]);
        }
        if (GameDataScript.UseList.ContainsKey(3))
        {
            DoInitQuickData(m_value.Quick3, GameDataScript.UseList[3]);
        }
    }
    void ResetQuickBar()
    {
        DoInitQuickData(m_value.Quick1, 0);
        DoInitQuickData(m_value.Quick2, 0);
        DoInitQuickData(m_value.Quick3, 0);
    }

    /// <summary>
    /// Id 0 hides the icon, and a positive Id looks up its icon in ConfigData.props; IsInBag false
    /// marks the cell as a quick slot rather than a bag cell.
    /// </summary>
    void DoInitQuickData(GameObject go, int Id)
    {
        BagItemValueScript bis = go.GetComponent<BagItemValueScript>();
        bis.ID = Id;
        if (Id > 0)
        {
            Props p0 = ConfigData.props[Id];
            bis.Icon.spriteName = p0.Icon.ToString();
            bis.Icon.gameObject.SetActive(true);
        }
        else
        {
            bis.Icon.gameObject.SetActive(false);
        }
        bis.IsInBag = false;
        bis.Selected.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新Mine数据
    /// </summary>
    void FlushMineTag()
    {
        MineCellLeft = GameDataScript.MineCellLeft();
        GridClear(m_value.MineGrid.transform);
        // Reset here because AddItemToMineGrid adds each row's price to this total.
        MineTotalPrice = 0;
        foreach (KeyValuePair<int, int> kv in GameDataScript.MineList)
        {
            AddItemToMineGrid(kv.Key, kv.Value);
        }
        //只能在顶层冰面，才能出售
        if (BattleMap.instance.y_coordinate_old <= 7)
        {
            m_value.Sell.gameObject.SetActive(true);
            if (MineTotalPrice <= 0)
            {
                m_value.Sell.gameObject.SetActive(false);
            }
        }
        else
        {
            m_value.Sell.gameObject.SetActive(false);
        }

        m_value.TotalPrice.text = MineTotalPrice.ToString();
        m_value.MineGrid.repositionNow = true;
    }

    void GridClear(Transform GridTra)
    {
        // The count is read once before the loop starts.
        int Count = GridTra.childCount;
        for (int i = 0; i < Count; i++)
        {
            Destroy(GridTra.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// If k and v are both positive, one cell is added and the method recurses with v - 1 until v
    /// reaches 0. If k is positive and v is not, nothing is added. If k is 0 or less, one empty
    /// cell is added.
    /// </summary>
    void AddItemToGrid(int k, int v)
    {
        if (k > 0)  //道具ID
        {
            if (v > 0)  //有数量，递归调用加入数量ID
            {
                GameObject BagItem = Instantiate(m_value.PrefabBagItem) as GameObject;
                BagItemValueScript bis = BagItem.GetComponent<BagItemValueScript>();
                bis.ID = k;
                Props p0 = ConfigData.props[k];
                bis.Icon.spriteName = p0.Icon.ToString();
                bis.IsInBag = true;   //属于背包内容
                m_value.Grid.AddChild(BagItem.transform);    //加入Grid自动布局
                BagItem.transform.localPosition = Vector3.one;
                BagItem.transform.localScale = Vector3.one;
                AddItemToGrid(k, v - 1);
            }
        }
        else   //值为0
        {
            GameObject BagItem = Instantiate(m_value.PrefabBagItem) as GameObject;
            BagItemValueScript bis = BagItem.GetComponent<BagItemValueScript>();
            bis.ID = 0;
            bis.Icon.spriteName = string.Empty;
            m_value.Grid.AddChild(BagItem.transform);    //加入Grid自动布局
            BagItem.transform.localPosition = Vector3.one;
            BagItem.transform.localScale = Vector3.one;
        }
    }

    void AddItemToMineGrid(int k, int v)
    {
        // Ids that are 0 or less, or missing from ConfigData.props, add no row and no price.
        if (k > 0 &&ConfigData.props.ContainsKey(k))  //道具ID
        {
            // For example, a Value of 15 and v = 3 add 45 to the total.
            int LocalPrice = ConfigData.props[k].Value * v;
            MineTotalPrice += LocalPrice;
            GameObject BagItem = Instantiate(m_value.PrefabMineItem) as GameObject;
            MineItemValueScript bis = BagItem.GetComponent<MineItemValueScript>();
            bis.Num.text = v.ToString();
            bis.Price.text = LocalPrice.ToString();
            Props p0 = ConfigData.props[k];
            bis.Icon.spriteName = p0.Icon.ToString();
            m_value.MineGrid.AddChild(BagItem.transform);    //加入Grid自动布局
            BagItem.transform.localPosition = Vector3.one;
            BagItem.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void HidePanel()
    {
        // Passing true brings the main panel back.
        HidePanel(true);
        BattleMap.instance.gameStop = false;
    }
    /// <summary>
    /// 特殊情况下是否显示主面板
    ///当购买成功时，vip领取成功时会重新显示主面板，其他情况(取消)是不会显示主面板的
    /// </summary>
    public void HidePanel(bool b)
    {
        UIBag.SetActive(false);
        BattleMap.instance.gameStop = false;
        // An open shop is closed too, with false so the shop does not show the main panel itself.
        if (ShopScript.Instance.UIShop.gameObject.activeInHierarchy)
        {
            ShopScript.Instance.HidePanel(false);
        }
        if (b)
        {
            GameControy.instance.ShowMainPanel();
        }
    }

    /// <summary>
    /// The active tab is disabled so it cannot be clicked again, and it gets the "Selected" sprite
    /// at depth 11 so it draws above the other tab at 10.
    /// </summary>
    public void ShowBagContainer()
    {
        m_value.Mine.SetActive(false);
        m_value.Bag.SetActive(true);
        m_value.TagBag.enabled = false;
        m_value.TagBag.normalSprite = "Selected";
        m_value.TagBag.transform.GetComponent<UISprite>().depth = 11;
        m_value.TagMine.enabled = true;
        m_value.TagMine.normalSprite = "UnSelected";
        m_value.TagMine.transform.GetComponent<UISprite>().depth = 10;
        // FlushBagData picks the tab by CurrentTag, which this method does not set, so callers
        // must set it first.
        FlushBagData();
    }

    public void ShowMineContainer()
    {
        m_value.Bag.SetActive(false);
        m_value.Mine.SetActive(true);
        m_value.TagBag.enabled = true;
        m_value.TagBag.normalSprite = "UnSelected";
        m_value.TagBag.transform.GetComponent<UISprite>().depth = 10;
        m_value.TagMine.enabled = false;
        m_value.TagMine.normalSprite = "Selected";
        m_value.TagMine.transform.GetComponent<UISprite>().depth = 11;
        FlushBagData();
    }
}
