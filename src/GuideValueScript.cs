using UnityEngine;

public class GuideValueScript : MonoBehaviour
{
    /// <summary>
    /// 主引导显示
    /// </summary>
    public GameObject MainGuide;
    /// <summary>
    /// 关闭
    /// </summary>
    public UIButton Close;
    /// <summary>
    /// A second close control; both close the guide the same way.
    /// </summary>
    public UIButton WordClose;

   
}
