/*
 * Holds a ranking row's widgets. A click passes the row's GameObject to
 * RankScript.Instance.OnClickGetRecords, but only while RankBg1 is active in the hierarchy.
 */
using UnityEngine;

public class RankItemValueScript : MonoBehaviour
{
    public int Guid;
    public UILabel Order;
    public UILabel Name;
    public UILabel Records;
    public UILabel RewardsNum;
    public UISprite RewardsTypeTag;
    public UITexture RankBg1;
    public UITexture RankBg2;
    public UITexture myRankBg;

    void OnClick()
    {
        if (RankBg1.gameObject.activeInHierarchy)
        {
            RankScript.Instance.OnClickGetRecords(this.gameObject);
        }
    }

}
