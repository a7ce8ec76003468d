using UnityEngine;

/// <summary>
/// Holds the widgets of one bag cell or quick slot.
/// </summary>
public class BagItemValueScript : MonoBehaviour
{
    public int ID;
    public UISprite Icon;
    public bool IsInBag;
    public UISprite Selected;
}
