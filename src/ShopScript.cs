/*
 * Shows the shop as a grid of clickable prop rows. ShowPanel hides the main panel and rebuilds the
 * grid from ConfigData.store filtered by FristGetProps, with IDs 225 to 227 handled according to
 * IsUp. A row click checks whether healing is needed and whether bag space is free, then passes
 * the prop id to PopMsgScript. The Recharge button swaps this panel for the recharge panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopScript : MonoBehaviour
{
    public static ShopScript Instance;
    public GameObject UIShop;
    private ShopValueScript m_value;

    void Awake()
    {
        Instance = this;
        UIShop.SetActive(false);
        m_value = UIShop.GetComponent<ShopValueScript>();
    }

    void OnEnable()
    {
        UIEventListener.Get(m_value.Recharge.gameObject).onClick += OnClickRecharge;
    }

    void OnDisable()
    {
        UIEventListener.Get(m_value.Recharge.gameObject).onClick -= OnClickRecharge;
    }

    void OnDestroy()
    {
        UIEventListener.Get(m_value.Recharge.gameObject).onClick -= OnClickRecharge;
        // Detaches the click handler from every row still in the grid.
        for (int i = 0; i < m_value.Grid.transform.childCount; i++)
        {
            UIEventListener.Get(m_value.Grid.transform.GetChild(i).gameObject).onClick -= OnClickBuy;
        }
    }

    void OnClickRecharge(GameObject go)
    {
        // HidePanel() also restores the main panel before the recharge panel opens.
        HidePanel();
        RechargeScript.Instance.ShowPanel();
    }
    void OnClickBuy(GameObject go)
    {
        ShopItemValueScript sis = go.GetComponent<ShopItemValueScript>();
        // A Type 2 prop with Para2 of 0 is refused at full blood, when the percent is 1 or more;
        // other props skip this check.
        if(ConfigData.props[sis.ID].Type==2)
        {
            if (ConfigData.props[sis.ID].Para2==0 && HeroScript.instance.GetBloodPercent() >= 1)
            {
                PopMsgScript.Instance.ParamStr = "你不需要治疗！";
                PopMsgScript.Instance.ShowPanel("资源不足");

                return;
            }
         
        }
        if (GameDataScript.BagCellLeft() > 0)
        {
            // The prop id travels through ParamInt, set before ShowPanel is called.
            PopMsgScript.Instance.ParamInt = sis.ID;
            PopMsgScript.Instance.ShowPanel();
        }
        else
        {
            PopMsgScript.Instance.ParamStr = "背包空间不够！";
            PopMsgScript.Instance.ShowPanel("资源不足");
        }

    }

    public void ShowPanel()
    {
        // The default listing uses IsUp false.
        ShowPanel(false);
    }
    public void ShowPanel(bool IsUp) 
    {
        GameControy.instance.HideMainPanel(); 
		UIShop.SetActive(true);
        UpdateView(IsUp);
	}



    private void UpdateView(bool IsUp)
    {
        if (m_value.Grid.transform.childCount > 0)
        {
            for (int i = 0; i < m_value.Grid.transform.childCount; i++)
            {
                Destroy(m_value.Grid.transform.GetChild(i).gameObject);
            }
        }
        // IsUp places IDs 225, 226 and 227 at the top, in that order.
        if (IsUp)
        {
            List<int> upList = new List<int>();
            upList.Add(225);
            upList.Add(226);
            upList.Add(227);
            foreach (var cfg in upList)
            {
                GameObject go = GameObject.Instantiate(m_value.PrefabShopItem) as GameObject;
                ShopItemValueScript gs = go.GetComponent<ShopItemValueScript>();
                gs.ID = cfg;
                Props prop;
                // TryGetValue leaves prop at its default when the id is absent.
                ConfigData.props.TryGetValue(cfg, out prop);
                gs.Icon.spriteName = prop.Icon.ToString();
                gs.ItemName.text = prop.Name;
                gs.Des.text = prop.Description;
                gs.Cost.text = prop.Value.ToString();
                // Currency 1 uses sprite "200", and any other currency uses "201".
                if (prop.Currency == 1)
                {
                    gs.CostType.spriteName = "200";
                }
                else
                {
                    gs.CostType.spriteName = "201";
                }
                m_value.Grid.AddChild(go.transform);
                go.transform.localPosition = Vector3.one;
                go.transform.localScale = Vector3.one;
                // Each row gets its own handler, which OnDestroy removes.
                UIEventListener.Get(go).onClick += OnClickBuy;
               
            }
        }
        foreach(var cfg in ConfigData.store.Values)
        {
            // A store entry is shown when its ID is in FristGetProps, and IDs 225 to 227 are also
            // shown when IsUp is false. With IsUp true they appear again here only if they are in
            // FristGetProps.
            if (GameDataScript.FristGetProps.Contains(cfg.ID)||(cfg.ID>=225 && cfg.ID<=227 && !IsUp))
            {
                GameObject go = GameObject.Instantiate(m_value.PrefabShopItem) as GameObject;
                ShopItemValueScript gs = go.GetComponent<ShopItemValueScript>();
                gs.ID = cfg.ID;
                Props prop;
                ConfigData.props.TryGetValue(cfg.ID, out prop);
                gs.Icon.spriteName = prop.Icon.ToString();
                gs.Des.text = prop.Description;
                gs.ItemName.text = prop.Name;
				gs.Cost.text = prop.Value.ToString();
                if (prop.Currency == 1)
                {
                    gs.CostType.spriteName = "200";
                }
                else
                {
                    gs.CostType.spriteName = "201";
                }
                m_value.Grid.AddChild(go.transform);
                go.transform.localPosition = Vector3.one;
                go.transform.localScale = Vector3.one;
                UIEventListener.Get(go).onClick += OnClickBuy;
            }
        }
        m_value.Grid.repositionNow = true;
    }




    public void HidePanel()
	{ 
		// The default hide restores the main panel.
		HidePanel(true);
	}

	public void HidePanel(bool b)
	{
		UIShop.SetActive(false); 
		// An open bag is closed too, with HidePanel(false).
		if (BagScript.Instance.UIBag.gameObject.activeInHierarchy)
		{
			BagScript.Instance.HidePanel(false);
		}
        if(b)
		    GameControy.instance.ShowMainPanel(); 
        // Runs whether or not the main panel was restored.
        TaskScript.Instance.CheckHintShow();
	}

}
