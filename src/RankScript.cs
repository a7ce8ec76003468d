/*
 * Builds the endless-mode reward ladder, showing rank configs in pages of 19 IDs with the player's
 * saved endless score slotted in as its own row. UpdateView rebuilds the grid for the page stored
 * under RANKGROUP. ShowRankItem fills each row and raises HasUnGetRewards for unclaimed rows. When
 * the player row comes first and nothing on the page is unclaimed, the page index advances and the
 * grid is rebuilt. OnClickGetRecords grants a row's gold or diamonds, stores a claimed flag under
 * RANKPRE plus the ID, and redraws only that row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankScript : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the 1-based page index.
    /// </summary>
    public const string RANKGROUP = "RankGroup";
    public static RankScript Instance;
    /// <summary>
    /// Prefix of each rank ID's claimed-flag key; a value of 1 means claimed.
    /// </summary>
    public const string RANKPRE = "rankguid";
    public GameObject UIRank;
    private RankValueScript m_value;
    /// <summary>
    /// Reset at every rebuild and set by ShowRankItem, so it tells whether the current page still
    /// has an unclaimed row.
    /// </summary>
    private bool HasUnGetRewards;
    /// <summary>
    /// Order number of the player row; 20 means the loop did not place it.
    /// </summary>
    private int my20RankOrder = 0;
    /// <summary>
    /// Rank IDs per page.
    /// </summary>
    private int PageNum = 19;

    void Awake()
    {
        Instance = this;
        m_value = UIRank.GetComponent<RankValueScript>();
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void OnDestroy()
    {

    }

    public void ShowPanel()
    {
        UpdateView();
    }

    /// <summary>
    /// Clears only the claim flags for every configured rank ID; RANKGROUP is left as it is.
    /// </summary>
    public void DelAllRecordsSave()
    {
        foreach (var cfg in ConfigData.rank)
        {
            PlayerPrefs.DeleteKey(RANKPRE + cfg.Key.ToString());
        }
    }

    /// <summary>
    /// Redraws the single row whose Guid matches and stops at the first match; the player row
    /// carries Guid 0.
    /// </summary>
    void UpdateView(int guid)
    {
        int count = m_value.Grid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            if (guid == m_value.Grid.transform.GetChild(i).gameObject.GetComponent<RankItemValueScript>().Guid)
            {
                ShowRankItem(ConfigData.rank[guid], m_value.Grid.transform.GetChild(i).gameObject.GetComponent<RankItemValueScript>());
                m_value.Grid.repositionNow = true;
                return;
            }
        }
    }
    void UpdateView()
    {

        // Old rows are removed before the page is rebuilt.
        if (m_value.Grid.transform.childCount > 0)
        {
            for (int i = 0; i < m_value.Grid.transform.childCount; i++)
            {
                Destroy(m_value.Grid.transform.GetChild(i).gameObject);
            }
        }
        HasUnGetRewards = false;
        print("update view!");
        int endLess = PlayerPrefs.GetInt("endLess", 0);
        int rankGroup = PlayerPrefs.GetInt(RANKGROUP, 1);
        // Page bounds. Example: group 2 gives IDs 20 to 38.
        int begin = PageNum * (rankGroup - 1) + 1;
        int end = PageNum * (rankGroup);
        int order = 1;
        bool isHadMyRank = false;//是否含有我的排名结果;
        my20RankOrder = 20;
        // Walks the IDs from high to low and skips IDs missing from the config; order numbers
        // follow this walk.
        for (int i = end; i >= begin; i--)
        {
            if (ConfigData.rank.ContainsKey(i))
            {
                EndLessRank cfg = ConfigData.rank[i];
                // Entries whose Rank is at least the player's score are placed before the player
                // row.
                if (cfg.Rank >= endLess)
                {
                    GameObject go = GameObject.Instantiate(m_value.PrefabItem) as GameObject;
                    RankItemValueScript gs = go.GetComponent<RankItemValueScript>();
                    insertOrder(gs, order);
                    order++;
                    ShowRankItem(cfg, gs);
                    m_value.Grid.AddChild(go.transform);
                    go.transform.localPosition = Vector3.one;
                    go.transform.localScale = Vector3.one;

                }
                else if (isHadMyRank)
                {
                    // Once the player row is placed, every remaining entry is shown normally.
                    GameObject go = GameObject.Instantiate(m_value.PrefabItem) as GameObject;
                    RankItemValueScript gs = go.GetComponent<RankItemValueScript>();
                    insertOrder(gs, order);
                    order++;
                    ShowRankItem(cfg, gs);
                    m_value.Grid.AddChild(go.transform);
                    go.transform.localPosition = Vector3.one;
                    go.transform.localScale = Vector3.one;
                }
                else
                {

                    // This is the first entry whose Rank is below the player's score, so the
                    // player row takes this order and the entry follows it. Example: Ranks 500,
                    // 300 and 100 with endLess 350 give 1. 500, 2. your score, 3. 300, 4. 100.
                    GameObject go = GameObject.Instantiate(m_value.PrefabItem) as GameObject;
                    RankItemValueScript gs = go.GetComponent<RankItemValueScript>();
                    insertOrder(gs, order);
                    my20RankOrder = order;
                    order++;
                    gs.Guid = 0;//--您的成绩--
                    gs.Name.text = "--您的成绩--";
                    gs.Records.text = endLess.ToString();
                    gs.RewardsTypeTag.gameObject.SetActive(false);
                    gs.RewardsNum.gameObject.SetActive(false);
                    gs.myRankBg.gameObject.SetActive(true);
                    gs.RankBg1.gameObject.SetActive(false);
                    gs.RankBg2.gameObject.SetActive(false);
                    m_value.Grid.AddChild(go.transform);
                    go.transform.localPosition = Vector3.one;
                    go.transform.localScale = Vector3.one;
                    isHadMyRank = true;

                    // myRank shows the WorldRank of the first entry the player beats.
                    m_value.myRank.text = cfg.WorldRank.ToString();

                    GameObject go1 = GameObject.Instantiate(m_value.PrefabItem) as GameObject;
                    RankItemValueScript gs1 = go1.GetComponent<RankItemValueScript>();
                    m_value.Grid.AddChild(go1.transform);
                    go1.transform.localPosition = Vector3.one;
                    go1.transform.localScale = Vector3.one;
                    insertOrder(gs1, order);
                    order++;
                    ShowRankItem(cfg, gs1);

                }
            }
        }
        print("my20RankOrder" + my20RankOrder);
        print("begin" + begin);
        print("end" + end);
        print("rankgroup" + rankGroup);
        print("HasUnGetRewards" + HasUnGetRewards);
        // A player row in first place means the player beats every entry on the page. If none is
        // left unclaimed, the page advances and is rebuilt after 0.2 seconds.
        if (my20RankOrder == 1)
        {
            if (!HasUnGetRewards)
            {
                PlayerPrefs.SetInt(RANKGROUP, rankGroup + 1);
                StartCoroutine(DoUpdateViewAgian());
            }
        }
        else if (my20RankOrder == 20)
        {

            // No entry on the page has a Rank below the player's score, so the player row is
            // appended last with order 20.
            GameObject go = GameObject.Instantiate(m_value.PrefabItem) as GameObject;
            RankItemValueScript gs = go.GetComponent<RankItemValueScript>();
            insertOrder(gs, my20RankOrder);
            gs.Guid = 0;//--您的成绩--
            gs.Name.text = "--您的成绩--";
            gs.Records.text = endLess.ToString();
            gs.RewardsTypeTag.gameObject.SetActive(false);
            gs.RewardsNum.gameObject.SetActive(false);
            gs.myRankBg.gameObject.SetActive(true);
            gs.RankBg1.gameObject.SetActive(false);
            gs.RankBg2.gameObject.SetActive(false);
            m_value.Grid.AddChild(go.transform);
            go.transform.localPosition = Vector3.one;
            go.transform.localScale = Vector3.one;
        }

        FlushMoneyData();
        
        m_value.Grid.repositionNow = true;
    }

    IEnumerator DoUpdateViewAgian()
    {
        // Waits 0.2 seconds, then rebuilds for the RANKGROUP just saved.
        yield return new WaitForSeconds(0.2f);
        UpdateView();
    }

    void insertOrder(RankItemValueScript rs, int order)
    {
        // The first three places are coloured yellow, grey and green; later places are plain text.
        switch (order)
        {
            case 1:
                rs.Order.text = TaskScript.Instance.SetColor(order.ToString() + ".", Color.yellow);
                break;
            case 2:
                rs.Order.text = TaskScript.Instance.SetColor(order.ToString() + ".", Color.grey);
                break;
            case 3:
                rs.Order.text = TaskScript.Instance.SetColor(order.ToString() + ".", Color.green);
                break;
            default:
                rs.Order.text = order.ToString() + ".";
                break;
        }
    }

    void ShowRankItem(EndLessRank rankCfg, RankItemValueScript rs)
    {
        rs.Guid = rankCfg.ID;
        rs.Name.text = rankCfg.Name;
        rs.Records.text = rankCfg.Rank.ToString();
        rs.RewardsTypeTag.spriteName = rankCfg.Reward.ToString();
        rs.RewardsNum.text = rankCfg.Num.ToString();
        // A missing key reads as 0, so every row counts as unclaimed until its flag is set.
        if (PlayerPrefs.GetInt(RANKPRE + rankCfg.ID.ToString()) == 1)
        {
            rs.RankBg1.gameObject.SetActive(false);
            rs.RankBg2.gameObject.SetActive(true);
            rs.RewardsTypeTag.spriteName = string.Empty;
            rs.RewardsNum.text = "已领";
        }
        else
        {
            rs.RankBg1.gameObject.SetActive(true);
            rs.RankBg2.gameObject.SetActive(false);
            HasUnGetRewards = true;
        }
    }
    void FlushMoneyData()
    {
        m_value.MoneyNum.text = GameDataScript.Money.ToString();
        m_value.DiamondNum.text = GameDataScript.Daimond.ToString();
    }
    /// <summary>
    /// Expects a clicked object carrying RankItemValueScript; Guid 0, the player row, is ignored.
    /// </summary>
    public void OnClickGetRecords(GameObject go)
    {
        int endLess = PlayerPrefs.GetInt("endLess", 0);
        int guid = go.GetComponent<RankItemValueScript>().Guid;
        if (guid > 0)
        {
            if (ConfigData.rank.ContainsKey(guid))
            {
                EndLessRank rankCfg = ConfigData.rank[guid];
                // The check is strictly greater. Example: Rank 300 with endLess 300 shows a tip
                // and grants nothing.
                if (endLess > rankCfg.Rank)
                {
                    // Reward 201 grants diamonds and logs a gain with code 4; any other Reward
                    // value grants gold.
                    if (rankCfg.Reward == 201)
                    {
                        GameDataScript.SetDaimond(GameDataScript.Daimond + rankCfg.Num);
                        AnalyseScript.Instance.Gain(rankCfg.Num, 4);
                        BattleMap.ShowTips("钻石 * " + rankCfg.Num.ToString());
                    }
                    else
                    {
                        GameDataScript.SetMoney(GameDataScript.Money + rankCfg.Num);
                        BattleMap.ShowTips("金币 * " + rankCfg.Num.ToString());
                    }
                    // The flag is stored before the single row is redrawn, so the redraw shows the
                    // claimed state.
                    PlayerPrefs.SetInt(RANKPRE + guid.ToString(), 1);
                    UpdateView(guid);
                    FlushMoneyData();
                }
                else
                {
                    BattleMap.ShowTips("排名超过才能领取");
                }

            }
        }

    }
}
