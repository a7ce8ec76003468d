/*
 * References to the ranking panel's grid, labels and row prefab.
 */
using UnityEngine;

public class RankValueScript : MonoBehaviour 
{
    public UIGrid Grid;
    public UILabel myRank;
    public UILabel MoneyNum;
    public UILabel DiamondNum;
    public GameObject PrefabItem;

}
