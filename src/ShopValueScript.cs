/*
 * Row prefab, grid and recharge button for the shop panel.
 */
using UnityEngine;

public class ShopValueScript : MonoBehaviour
{
    public GameObject PrefabShopItem;
    public UIGrid Grid;
    public UIButton Recharge;
}
