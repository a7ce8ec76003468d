/*
 * Holds the icon, count and price widgets of one mined-item row, which AddItemToMineGrid fills.
 */
using UnityEngine;

public class MineItemValueScript : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Num;
    public UILabel Price;

}
