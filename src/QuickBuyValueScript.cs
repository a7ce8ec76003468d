/*
 * Holds the quick-buy panel's icon, price label, description label and clickable item.
 */
using UnityEngine;

public class QuickBuyValueScript :MonoBehaviour
{
    public UISprite Icon;
    public UILabel Price;
    public UILabel Des;
    public GameObject Item;
}
