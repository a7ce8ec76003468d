/*
 * Runs the growth panel, where the player pays gold or diamonds to raise the level of one growth
 * item. ShowPanel builds one row per unlocked entry in ConfigData.grow and selects the DUG row.
 * OnGrowItemSelect reads the selected item's level, takes its cost type and price from that item's
 * upgrade table and keeps them in currentId, costType and costValue. OnClickUpgrad spends from
 * those fields, raises the level, fires task and trophy triggers, then refreshes the row through
 * UpdateView(int). Button listeners are added in OnEnable and removed in OnDisable and OnDestroy.
 */
using UnityEngine;

public class GrowScript : MonoBehaviour
{
	/// <summary>
	/// Levels up to LeftLvMax fill the left bar and the next RightLvMax levels fill the right bar.
	/// OnGrowItemSelect stops offering upgrades once a level reaches their sum, 60. For example,
	/// level 50 shows a full left bar and a right bar of (50 - 40) / 20 = 0.5.
	/// </summary>
	private int RightLvMax=20;
	private int LeftLvMax=40;

    /// <summary>
    /// Growth item IDs, compared with GrowItemScript.ID and Grow.Position. Every switch in this
    /// class sends SHOES and any unlisted ID to its default branch.
    /// </summary>
    public const int OXYGEN=2;
	public const int DEFEND=3;
	public const int DUG=1;
	public const int BAG=4;
	public const int FLY=5;
	public const int SHOES=6;

	public GameObject UIGrow;

    [HideInInspector]
    public UISprite m_Selected;//当前选中成长的Item
    private GrowValueScript m_value;
    /// <summary>
    /// Set in Awake so that other scripts can reach the panel.
    /// </summary>
    public static GrowScript Instance;
	/// <summary>
	/// 1 means gold, 2 means diamonds and -1 means no upgrade. It is written only by
	/// OnGrowItemSelect and read by OnClickUpgrad.
	/// </summary>
	private int costType;
	/// <summary>
	/// Price of the next level for the selected item, set by OnGrowItemSelect while the level is
	/// below the maximum.
	/// </summary>
	private int costValue;
	private int currentId;//当前选中成长的Id
	/// <summary>
	/// Hero preview beside the details; ShowModel destroys it before creating a new one.
	/// </summary>
	private GameObject model;

	/// <summary>
	/// Awake runs before OnEnable, so m_value is ready when OnEnable attaches the button listeners.
	/// </summary>
	void Awake()
	{
		Instance = this;
		UIGrow.SetActive(false);
		m_value = UIGrow.GetComponent<GrowValueScript>();
		m_Selected = null;
   }

    void OnEnable()
    {
        // Handlers are added on every enable and removed in OnDisable, so they do not pile up
        // across enable cycles.
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
        UIEventListener.Get(m_value.Upgrad.gameObject).onClick += OnClickUpgrad;
		UIEventListener.Get(m_value.Recharge.gameObject).onClick += OnClickRecharge;
    }

    void OnDisable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.Upgrad.gameObject).onClick -= OnClickUpgrad;
		UIEventListener.Get(m_value.Recharge.gameObject).onClick -= OnClickRecharge;
    }

    void OnDestroy()
    {
        // Removing a handler that OnDisable already removed leaves the delegate list unchanged.
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
		UIEventListener.Get(m_value.Upgrad.gameObject).onClick -= OnClickUpgrad;
		UIEventListener.Get(m_value.Recharge.gameObject).onClick -= OnClickRecharge;
    }

    /// <summary>
    /// 关闭成长界面
    /// </summary>
    void OnClickClose(GameObject go)
    {
        HidePanel();
    }

    /// <summary>
    /// 成长项升级
    /// </summary>
    void OnClickUpgrad(GameObject go)
    {
        Debug.Log("ok click upgrad!");
		// A costType of 0 or below ignores the click. The balance is checked and debited before
		// the level rises; on a shortage a tip is shown and nothing changes.
		if (costType >0)
		{
			//消耗划算
			if (costType == 1)
			{
				//消耗金币
				if (GameDataScript.Money >= costValue )
				{
					GameDataScript.SetMoney(GameDataScript.Money -costValue);
				}
				else
				{
					BattleMap.ShowTips("金币不足");
					return;
				}
			}
			else
			{
				//消耗钻石
				if (GameDataScript.Daimond >= costValue )
				{
					GameDataScript.SetDaimond(GameDataScript.Daimond-costValue);
					// Only diamond spending is reported to AnalyseScript; gold spending is not.
					AnalyseScript.Instance.Cost("10001",costValue);
				}
				else
				{
					BattleMap.ShowTips("钻石不足");
					return;
				}
			}
			// The compound assignment raises the stored level by one and passes the result to the
			// matching setter. The default branch covers SHOES.
			switch (currentId)
			{
			case OXYGEN:
				GameDataScript.SetOxygenLv(GameDataScript.OxygenLv+=1);

				break;
			case DEFEND:
				GameDataScript.SetDefendLv(GameDataScript.DefendLv+=1);

				break;
			case DUG:
				GameDataScript.SetDugLv(GameDataScript.DugLv+=1);

				break;
			case BAG:
				GameDataScript.SetBagLv(GameDataScript.BagLv+=1);

				break;
			case FLY:
				GameDataScript.SetFlyLv(GameDataScript.FlyLv+=1);

				break;
			default:
				GameDataScript.SetShoesLv(GameDataScript.ShoesLv+=1);

				break;
			}

            
            //任务触发

            BattleMap.ShowTips (ConfigData.grow [currentId].Name+"等级提升!");

			TaskScript.Instance.TaskTrigger(TaskScript.UPGRADE,1,1);

			// Lowest of the six levels, so the all-skills trophy tracks the weakest item. Levels
			// 5, 3, 7, 4, 6 and 8 give 3.
			int minLv = Mathf.Min (GameDataScript.OxygenLv, Mathf.Min (GameDataScript.DefendLv, Mathf.Min (GameDataScript.DugLv, Mathf.Min(GameDataScript.BagLv,Mathf.Min(GameDataScript.FlyLv, GameDataScript.ShoesLv))))); 
			TrophyScript.Instance.TrophyTrigger (TrophyScript.ALL_SKILL_LV, minLv);
			// While TaskId is 4 the panel closes after an upgrade; otherwise the row is refreshed
			// in place.
			if (GameDataScript.TaskId !=4)
			{
				// Refreshes only the upgraded row and reselects it, which reads the price for the
				// new level.
				UpdateView (currentId);
			}
			else
			{
				HidePanel();
			}
		}

    }

	/// <summary>
	/// 充值
	/// </summary>
	void OnClickRecharge(GameObject go)
	{
		//关闭成长界面
		HidePanel();
		//显示充值界面
		ShopScript.Instance.ShowPanel(true);
		//显示背包购买界面
		BagScript.Instance.ShowPanel(1);
	}

    /// <summary>
    /// 显示成长界面
    /// </summary>
    public void ShowPanel()
    {
		// The main panel stays hidden until HidePanel shows it again.
		GameControy.instance.HideMainPanel ();
		UIGrow.SetActive(true);
        //默认选中挖掘
		currentId = DUG;
		// Full rebuild. Because currentId is DUG at this point, the DUG row is selected if it is
		// unlocked.
		UpdateView ();

    }

    /// <summary>
    /// Redraws the bars of the row whose ID is cid and reselects it, leaving the other rows as they
    /// are. If no row has that ID, nothing changes.
    /// </summary>
    private void UpdateView(int cid)
    {
        
        if (m_value.Grid.transform.childCount > 0)
        {
            int chcount = m_value.Grid.transform.childCount;
            for (int i = 0; i < chcount; i++)
            {
                if (cid == m_value.Grid.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().ID)
                {

                    int lv = GetGrowLvById(cid);
                    // Same split as the full rebuild: level 10 gives a left bar of 10 / 40 = 0.25
                    // and an empty right bar.
                    if (lv <= LeftLvMax)
                    {
                        m_value.Grid.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().SliderLeft.value = ((float)lv) / LeftLvMax;
                        m_value.Grid.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().SliderRight.value = 0;
                    }
                    else
                    {
                        m_value.Grid.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().SliderLeft.value = 1f;
                        m_value.Grid.transform.GetChild(i).gameObject.GetComponent<GrowItemScript>().SliderRight.value = ((float)(lv - LeftLvMax)) / RightLvMax;
                    }
                    OnGrowItemSelect(m_value.Grid.transform.GetChild(i).gameObject);
					// Money labels are redrawn because an upgrade has just changed the balance.
					FlushMoneyData();
                    m_value.Grid.repositionNow = true;
                    break;
                }
            }

        }
    }

    /// <summary>
    /// Removes the old rows, then adds one row per unlocked Grow entry and highlights the row that
    /// matches currentId.
    /// </summary>
    private void UpdateView()
    {
		if (m_value.Grid.transform.childCount > 0)
		{
			int chcount = m_value.Grid.transform.childCount;
			for (int i = 0; i<chcount;i++)
			{
                // Unity's Destroy removes each row at the end of the frame.
                Destroy(m_value.Grid.transform.GetChild(i).gameObject);
            }
		}
		foreach(Grow w in ConfigData.grow.Values) 
		{
			// An entry is listed only once TaskId is above its UnlockTask. With UnlockTask 3, the
			// entry appears from TaskId 4.
			if (GameDataScript.TaskId <= w.UnlockTask)
				continue;
			GameObject go = Instantiate(m_value.PrefabGrowItem) as GameObject;
			GrowItemScript gi = go.GetComponent<GrowItemScript>();

			// Position is the value compared with the OXYGEN to SHOES IDs and with currentId.
			gi.ID = w.Position;
            gi.Icon.spriteName = w.IconSmall.ToString();
			if (gi.ID==currentId)
			{					
				// Selecting here fills the detail area, the model and the price. Every other row
				// has its highlight hidden.
				OnGrowItemSelect(go);					
			}
			else
			{
				gi.Selected.gameObject.SetActive(false);
			}
			int lv = GetGrowLvById(gi.ID);
			if (lv <= LeftLvMax)
			{
				gi.SliderLeft.value = ((float)lv)/LeftLvMax;
				gi.SliderRight.value = 0;
			}
			else
			{
				gi.SliderLeft.value = 1f;
				gi.SliderRight.value = ((float)(lv- LeftLvMax))/RightLvMax;
			}

			m_value.Grid.AddChild (go.transform);
			go.transform.localPosition = Vector3.one;
			go.transform.localScale = Vector3.one;
		}
		FlushMoneyData ();
        m_value.Grid.repositionNow = true;
    }
	/// <summary>
	/// 根据成长项ID获取等级
	/// </summary>
	private int GetGrowLvById(int Id)
	{
		// Returns the saved level of an item; SHOES and any unknown ID return ShoesLv.
		switch (Id)
		{
		case OXYGEN:
            
                return GameDataScript.OxygenLv;
		case DEFEND:

            return GameDataScript.DefendLv;
        case DUG:
            
                return GameDataScript.DugLv;
		case BAG:
		    
                return GameDataScript.BagLv;
        case FLY:
            
                return GameDataScript.FlyLv;
               

                
		default:
			   
                return GameDataScript.ShoesLv;
		}

	}

	/// <summary>
	/// 根据成长项ID、Lv获取消耗类型 
	/// </summary>
	private int GetGrowCostTypeById(int Id, int Lv)
	{
		// Each table is keyed by the current level, so the row read describes the upgrade from
		// that level to the next.
		switch (Id)
		{
		case OXYGEN:
			OxygenUpgrade oup = ConfigData.oxygenUpgrade[ Lv];
				return oup.UpgradeType;
		case DEFEND:
			DefendUpgrade dut = ConfigData.defendUpgrade[Lv];
				return dut.UpgradeType;
			
		case DUG:
			DugUpgrade dug = ConfigData.dugUpgrade[Lv];
				return dug.UpgradeType;
		case BAG:
			BackpackCapacity bac = ConfigData.backpackCapacity[Lv];
				return bac.UpgradeType;
		case FLY:
			FlyUpgrade flu = ConfigData.flyUpgrade[Lv];
				return flu.UpgradeType;
		default:
			return ConfigData.shoeUpgrade[Lv].UpgradeType;
		}
	}

	/// <summary>
	/// 刷新钱
	/// </summary>
	private void FlushMoneyData()
	{
		m_value.Gold.text = GameDataScript.Money.ToString();
		m_value.Daimond.text = GameDataScript.Daimond.ToString();
	}


	/// <summary>
	/// 显示模型
	/// </summary>
	private void ShowModel()
	{
		// Loads the hero prefab on every call and keeps a single preview under the Model anchor.
		// The animation played is chosen from currentId.
		GameObject prefab= Resources.Load("Effector/Prefab/HeroPrfeab")as GameObject;
			
		if (model !=null)
		{
			Destroy(model);
		}
		model = Instantiate(prefab)as GameObject;
		model.transform.parent = m_value.Model.transform;
		model.transform.position = m_value.Model.transform.position;
		model.transform.localScale = new Vector3 (1f, 1f, 0);

		model.transform.GetComponent<Animator>().speed = 0.8f;

		switch (currentId)
		{
		case OXYGEN:
			model.transform.GetComponent<Animator>().Play("Victory");
			break;
		case DEFEND:
			model.transform.GetComponent<Animator>().Play("Idle");
			break;
		case DUG:
			model.transform.GetComponent<Animator>().Play("DugR");
			break;
		case BAG:
			model.transform.GetComponent<Animator>().Play("Idle");
			break;
		case FLY:
			model.transform.GetComponent<Animator>().Play("FlyR");
			break;
		default:
			model.transform.GetComponent<Animator>().Play("Right");
			break;
		}
	}

    /// <summary>
    /// 选中成长项
    /// </summary>
    public void OnGrowItemSelect(GameObject go)
    {
		// Both UpdateView overloads call this for the selected row. currentId is stored before
		// ShowModel because ShowModel picks its animation from it.
		GrowItemScript gi = go.GetComponent<GrowItemScript>();
		Grow glw = ConfigData.grow[gi.ID];
		
		gi.Selected.gameObject.SetActive (true);
		m_value.Icon.spriteName = glw.IconBig.ToString ();
		m_value.Dec.text = glw.Description;
		m_value.GrowName.text = glw.Name;
		//设置模型
		
		currentId = gi.ID;
		ShowModel ();

		int id = gi.ID;
		int lv = GetGrowLvById(id);
		
		
		//获取消耗类型
		costType = GetGrowCostTypeById (id, lv);

		
		string tips =string.Empty;
		// Types 1 and 2 show the cost icon and the upgrade area, with the matching shortage tip.
		// Any other type becomes -1, which makes OnClickUpgrad ignore clicks.
		if (costType == 1)
		{
			m_value.CostIcon.spriteName = "200";
			m_value.CanUpgrade.SetActive(true);
			m_value.MaxUpgrade.SetActive(false);
			costType = 1;
			tips = "金币不足";
		}
		else if (costType == 2)
		{
			m_value.CostIcon.spriteName = "201";
			m_value.CanUpgrade.SetActive(true);
			m_value.MaxUpgrade.SetActive(false);
			costType = 2;
			tips = "钻石不足";
            
		}
		else
		{
			costType = -1;
            tips = string.Empty;
			//无法继续升级
        }
        
		// Below level 60, the price comes from the same table row as the cost type. At 60, the
		// upgrade area is swapped for the maximum-level notice.
		if (lv < RightLvMax + LeftLvMax)
		{

			//获取消耗值
			switch (id)
			{
			case OXYGEN:
				OxygenUpgrade oup = ConfigData.oxygenUpgrade[lv];
					costValue =  oup.UpgradeCost;
				
				break;
			case DEFEND:
				DefendUpgrade dfu = ConfigData.defendUpgrade[lv];
					costValue = dfu.UpgradeCost;
				
				break;
			case DUG:
				DugUpgrade dug = ConfigData.dugUpgrade[lv];
					costValue = dug.UpgradeCost;
				
				break;
			case BAG:
				BackpackCapacity bac = ConfigData.backpackCapacity[lv];
					costValue =  bac.UpgradeCost;
				
				break;
			case FLY:
				FlyUpgrade flu = ConfigData.flyUpgrade[lv];
					costValue = flu.UpgradeCost;
				
				break;
			default:
					costValue = ConfigData.shoeUpgrade[lv].UpgradeCost;				
				
				break;
			}
			m_value.CostValue.text = costValue.ToString ();
		}
		else
		{	
			m_value.CanUpgrade.SetActive(false);
			m_value.MaxUpgrade.SetActive(true);
		}

		

		// When the balance is short, for example 30 diamonds against a price of 50, the button is
		// disabled, relabelled with the tip and loses its collider, and the recharge button
		// appears. Otherwise all of these are restored.
		if (m_value.CanUpgrade.activeInHierarchy )
		{
			if ((costType == 1 && GameDataScript.Money < costValue) || (costType == 2 && GameDataScript.Daimond < costValue))
			{
				m_value.Upgrad.isEnabled = false;
				m_value.Upgrad.transform.GetComponentInChildren<UILabel>().text = tips;
                m_value.Upgrad.transform.GetComponent<BoxCollider>().enabled = false;
                //显示充值界面
                m_value.Recharge.SetActive(true);
			}
			else
			{
				m_value.Upgrad.isEnabled = true;
				m_value.Upgrad.transform.GetComponentInChildren<UILabel>().text = "升级";
                m_value.Upgrad.transform.GetComponent<BoxCollider>().enabled = true;
                //关闭充值界面
                m_value.Recharge.SetActive(false);
			}
		}

						
        // Hides the previous row's highlight, unless it is this row; the new row's highlight was
        // already switched on above.
        if (m_Selected != null && m_Selected != gi.Selected && m_Selected.gameObject.activeInHierarchy)
        {
            m_Selected.gameObject.SetActive(false);
        }
        m_Selected = gi.Selected;
    }

    public void HidePanel()
    {
		HidePanel (true);
    }

	/// <summary>
	/// b chooses whether the main panel comes back; the parameterless overload passes true. Every
	/// close clears GjHint and asks TaskScript to recheck its hints.
	/// </summary>
	public void HidePanel(bool b)
	{
		UIGrow.SetActive(false);
		if (b)
		{
			GameControy.instance.ShowMainPanel();
		}
		GameDataScript.GjHint = false;
		TaskScript.Instance.CheckHintShow();
	}

}
