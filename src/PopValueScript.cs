/*
 * Holds the popup's widget references, which PopMsgScript reads through GetComponent on UIPop to
 * fill labels and hook up buttons.
 */
using UnityEngine;

public class PopValueScript : MonoBehaviour
{
    public UIButton BtnOk;
    public UIButton Close;
    public UILabel Title;
    public GameObject ShopContainer;
    public GameObject LessResContainer;
    public UISprite Icon;
    public UILabel Name;
    public UIButton Max;
    public UIButton Add;
    public UIButton Sub;
    public UILabel BuyNum;
    public UILabel TotalCost;
    public UISprite CostType;
    public UILabel Msg;
}
