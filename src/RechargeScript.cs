/*
 * Sells three diamond packs. A button click asks the Android activity to start payment for pack 1,
 * 2 or 3 and closes the panel. Diamonds are granted only in RechargeCallBack, which takes the pack
 * number as a string. Showing the panel sets BattleMap's gameStop, and hiding it clears the flag.
 */
using UnityEngine;

public class RechargeScript : MonoBehaviour
{
    public static RechargeScript Instance;
    public GameObject UIRecharge;
    private RechargeValueScript m_value;
    /// <summary>
    /// Diamonds granted per pack.
    /// </summary>
    public const int PRODUCT_ONE_DAIMOND = 20;
    public const int PRODUCT_TWO_DAIMOND = 125;
    public const int PRODUCT_THREE_DAIMOND = 300;
    private int rechargeGainDaimondNum = 0;

    void Awake()
    {
        Instance =this;
        UIRecharge.SetActive(false);
        m_value = UIRecharge.GetComponent<RechargeValueScript>();
    }

    void OnEnable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
        UIEventListener.Get(m_value.Buy1.gameObject).onClick +=OnClickOk1;
        UIEventListener.Get(m_value.Buy2.gameObject).onClick += OnClickOk2;
        UIEventListener.Get(m_value.Buy3.gameObject).onClick += OnClickOk3;
    }

    void OnDisable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.Buy1.gameObject).onClick -= OnClickOk1;
        UIEventListener.Get(m_value.Buy2.gameObject).onClick -= OnClickOk2;
        UIEventListener.Get(m_value.Buy3.gameObject).onClick -= OnClickOk3;
    }

    void OnDestroy()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.Buy1.gameObject).onClick -= OnClickOk1;
        UIEventListener.Get(m_value.Buy2.gameObject).onClick -= OnClickOk2;
        UIEventListener.Get(m_value.Buy3.gameObject).onClick -= OnClickOk3;
    }
    void OnClickClose(GameObject go)
    {
        HidePanel();
    }


    void OnClickOk1(GameObject go)
    {
        rechargeGainDaimondNum = PRODUCT_ONE_DAIMOND;
        DoBuyProduct(1);
    }
    void OnClickOk2(GameObject go)
    {
        rechargeGainDaimondNum = PRODUCT_TWO_DAIMOND;
        DoBuyProduct(2);
    }
    void OnClickOk3(GameObject go)
    {
        rechargeGainDaimondNum = PRODUCT_THREE_DAIMOND;
        DoBuyProduct(3);
    }

    void DoBuyProduct(int BuyType)
    {

        // Calls StartPayActivity on Unity's current activity with the pack number as text.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("StartPayActivity", BuyType.ToString());
        }

       
        // The panel closes without waiting for the payment result.
        HidePanel();
    }

    void RechargeCallBack(string payType)
    {
        // int.Parse throws on text that is not a number.
        int type = int.Parse(payType);
        int gainNum = 0;
        int cost = 0;

        // Maps pack to diamonds and cost: 1 gives 20 for 2, 2 gives 125 for 10, 3 gives 300 for
        // 20. Any other number leaves gainNum at 0, so nothing is granted.
        switch (type)
        {
            case 1:
                gainNum = PRODUCT_ONE_DAIMOND;
                cost = 2;
                break;
            case 2:
                gainNum = PRODUCT_TWO_DAIMOND;
                cost = 10;
                break;
            case 3:
                gainNum = PRODUCT_THREE_DAIMOND;
                cost = 20;
                break;
        }

        

        if (gainNum > 0)
        {
            GameDataScript.SetDaimond(GameDataScript.Daimond + gainNum);
            // Records the payment with the cost, a count of 1 and the diamonds gained.
            Umeng.GA.Pay(cost, 1, gainNum);
            BattleMap.ShowTips("钻石 * " + gainNum);
        }

    }

    public void ShowPanel()
    {
        UIRecharge.gameObject.SetActive(true);
        // gameStop pauses the QuickBuyScript timers and the Status countdowns until HidePanel
        // clears it.
        BattleMap.instance.gameStop=true;
    }
    public void HidePanel()
    {
        UIRecharge.gameObject.SetActive(false);
        BattleMap.instance.gameStop = false;
    }
}
