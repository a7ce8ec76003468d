/*
 * Buttons for the three recharge packs and for closing the panel.
 */
using UnityEngine;

public class RechargeValueScript : MonoBehaviour
{
    public UIButton Buy1;
    public UIButton Buy2;
    public UIButton Buy3;
    public UIButton Close;
}
