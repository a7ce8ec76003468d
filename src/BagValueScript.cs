/*
 * Holds the inspector references that BagScript reads through m_value: the item prefabs, tab and
 * action buttons, the two grids, the price and currency labels, and three quick-use slots.
 */
using UnityEngine;

public class BagValueScript : MonoBehaviour
{
    public GameObject PrefabBagItem;
    public GameObject PrefabMineItem;

    public UIButton Close;
    //---------------背包部分---------------------
    public UIButton TagBag;

    public UIButton TagMine;

    public GameObject Bag;

    public UIGrid Grid;

    public UIButton Del;

    public UIButton Tidy;
    //---------------矿石部分---------------------
    public GameObject Mine;

    public UIGrid MineGrid;

    public UILabel TotalPrice;

    public UIButton Sell;

    public UILabel Gold;

    public UILabel Daimond;

    public GameObject Quick1;

    public GameObject Quick2;

    public GameObject Quick3;
}
