/*
 * Drives a single popup panel through the static Instance. A caller sets ParamInt or ParamStr and
 * calls ShowPanel with one of the ShowType titles. The shop type loads an item from
 * ConfigData.props and keeps its id, price, quantity, currency and total in fields. The quantity
 * buttons update those fields, and OnClickOk reads them to charge the player and fill the bag. The
 * other types only put ParamStr in the message view, and because ShowLessRes zeroes m_ItemId, OK
 * then just closes the panel.
 */
using UnityEngine;

public class PopMsgScript : MonoBehaviour
{
    public const string ShowType1 = "商店购买";
    public const string ShowType2 = "资源不足";
    public const string ShowType3 = "出售";
    public const string ShowType4 = "敬请期待";
    public static PopMsgScript Instance;
	public GameObject UIPop;

    [HideInInspector]
    public int ParamInt;
    [HideInInspector]
    public string ParamStr;

    private PopValueScript m_value;
    private int m_ItemId;
    private int m_ItemSellValue;
    private int m_ItemBuyNum;
    private int m_ItemCostType;
    private int m_ItemCostTotal;


    void Awake()
    {
        // Awake assigns Instance and caches m_value before OnEnable runs, and OnEnable needs
        // m_value to subscribe the buttons.
        Instance = this;
		UIPop.SetActive (false);
        m_value = UIPop.GetComponent<PopValueScript>();
    }

    void OnEnable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
        UIEventListener.Get(m_value.BtnOk.gameObject).onClick += OnClickOk;
        UIEventListener.Get(m_value.Max.gameObject).onClick += OnClickMax;
        UIEventListener.Get(m_value.Add.gameObject).onClick += OnClickAdd;
        UIEventListener.Get(m_value.Sub.gameObject).onClick += OnClickSub;
    }

    void OnDisable()
    {
		UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.BtnOk.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(m_value.Max.gameObject).onClick -= OnClickMax;
		UIEventListener.Get(m_value.Add.gameObject).onClick -= OnClickAdd;
		UIEventListener.Get(m_value.Sub.gameObject).onClick -= OnClickSub;
    }

    void OnDestroy()
    {
		// Removing handlers that OnDisable already removed has no effect, because removing a
		// delegate that isn't subscribed does nothing.
		UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.BtnOk.gameObject).onClick -= OnClickOk;
		UIEventListener.Get(m_value.Max.gameObject).onClick -= OnClickMax;
		UIEventListener.Get(m_value.Add.gameObject).onClick -= OnClickAdd;
		UIEventListener.Get(m_value.Sub.gameObject).onClick -= OnClickSub;
    }

    void OnClickClose(GameObject go)
    {
        HidePanel();
    }

    void OnClickOk(GameObject go)
    {
        
        // Charging and adding happen only in shop mode. A currency of 1 is paid from Money and any
        // other value from Daimond.
        if (m_ItemId > 0)
        {
            if(m_ItemCostType == 1)
            {
                if (GameDataScript.Money >= m_ItemCostTotal)
                {
                    GameDataScript.SetMoney(GameDataScript.Money - m_ItemCostTotal);
                }
                else
                {
                    // On a shortage the panel switches to the message view and stays open, and the
                    // item is not added.
                    m_value.Msg.text = "钱不够哦，快去挖矿吧！";
                    ShowLessRes();
                    return;
                }
            }
            else
            {
                if (GameDataScript.Daimond >= m_ItemCostTotal)
                {
                    GameDataScript.SetDaimond(GameDataScript.Daimond - m_ItemCostTotal);
                }
                else
                {
                    m_value.Msg.text = "钻石不够哦！";
                    ShowLessRes();
                    return;
                }
            }
            GameDataScript.BagPropsAdd(m_ItemId, m_ItemBuyNum);
            BagScript.Instance.FlushPropsBagData();
        }
        HidePanel();
    }

    void OnClickMax(GameObject go)
    {
        // The quantity buttons only request a value, and ChangeItemNumToBuy clamps it and
        // recomputes the total.
        m_ItemBuyNum = GameDataScript.BagCellLeft();
        ChangeItemNumToBuy(m_ItemBuyNum, m_ItemSellValue);
    }

    void OnClickAdd(GameObject go)
    {
        m_ItemBuyNum = Mathf.Min(m_ItemBuyNum + 1, GameDataScript.BagCellLeft());
        ChangeItemNumToBuy(m_ItemBuyNum, m_ItemSellValue);
    }

    void OnClickSub(GameObject go)
    {
        m_ItemBuyNum = Mathf.Max(m_ItemBuyNum - 1, 1);
        ChangeItemNumToBuy(m_ItemBuyNum, m_ItemSellValue);
    }

    void ShowShopBuyTip()
    {
        UIPop.transform.localPosition = new Vector3(-295, -31, 0);
        Props thisProps = ConfigData.props[ParamInt];
        m_value.Icon.spriteName = thisProps.Icon.ToString();
        m_value.Name.text = thisProps.Name;
        if (thisProps.Currency == 1)
        {
            m_value.CostType.spriteName = "200";
        }
        else
        {
            m_value.CostType.spriteName = "201";
        }
        m_ItemCostType = thisProps.Currency;
        m_ItemSellValue = thisProps.Value;
        m_ItemBuyNum = 1;
        m_ItemId = thisProps.ID;
        // The one-argument overload resets the quantity to 1.
        ChangeItemNumToBuy(m_ItemSellValue);
        
        m_value.LessResContainer.SetActive(false);
        m_value.ShopContainer.SetActive(true);
    }

    void ChangeItemNumToBuy(int price)
    {
        ChangeItemNumToBuy(1, price);
    }

    /// <summary>
    /// Clamps the quantity to between 1 and the number of free bag cells, then stores the quantity
    /// and total. For example, price 50, num 3 and 10 free cells show 3/10 and cost 150. With 0
    /// free cells the quantity and cost become 0.
    /// </summary>
    void ChangeItemNumToBuy(int num, int price)
    {
        int maxbuynum = GameDataScript.BagCellLeft();
        int buynum = num;
        if (num > maxbuynum)
        {
            buynum = maxbuynum;
        }else if(num < 1)
        {
            buynum = 1;
        }
        // A Para item whose Para2 is 0 is fixed at 1/1, whatever the bag holds.
        if (ConfigData.props[m_ItemId].Type == (int)P.ItemType.Para)
        {
            if (ConfigData.props[m_ItemId].Para2 == 0)
            {
                buynum = maxbuynum = 1;
            }
        }
        m_ItemBuyNum = buynum;
        m_value.BuyNum.text = buynum.ToString() + "/" + maxbuynum.ToString();
        m_value.TotalCost.text = (buynum * price).ToString();
        m_ItemCostTotal = buynum * price;
    }

    void ShowLessRes()
    {
        m_ItemId = 0;
        m_value.LessResContainer.SetActive(true);
        m_value.ShopContainer.SetActive(false);
    }

    public void ShowPanel()
    {
        ShowPanel(ShowType1);
    }

    public void ShowPanel(string ShowType)
    {
        // The title is the type string itself. An unknown type still shows the panel with whatever
        // content was filled in last.
        m_value.Title.text = ShowType;
        switch (ShowType)
        {
            case ShowType1:
                ShowShopBuyTip();
                break;
            case ShowType2:
                m_value.Msg.text = ParamStr;
                ShowLessRes();
                break;
            case ShowType3:
                m_value.Msg.text = ParamStr;
                ShowLessRes();
                break;
            case ShowType4:
                m_value.Msg.text = ParamStr;
                ShowLessRes();
                break;
            default:
                break;
        }
		UIPop.SetActive (true);
    }

    public void HidePanel()
    {
		UIPop.SetActive(false);
    }
}
