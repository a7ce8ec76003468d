using UnityEngine;

/// <summary>
/// Holds the grow panel's widget references, wired in the editor.
/// </summary>
public class GrowValueScript : MonoBehaviour
{

    /// <summary>
    /// 钱显示
    /// </summary>
    public UILabel Gold;
    public UILabel Daimond;
    /// <summary>
    /// 成长项Item
    /// </summary>
    public GameObject PrefabGrowItem;
    /// <summary>
    /// 成长项目录
    /// </summary>
    public UIGrid Grid;
    /// <summary>
    /// 关闭
    /// </summary>
    public UIButton Close;
    /// <summary>
    /// 升级
    /// </summary>
    public UIButton Upgrad;
    /// <summary>
    /// 选中图
    /// </summary>
    public UISprite Icon;
    /// <summary>
    /// 成长描述
    /// </summary>
    public UILabel Dec;
    /// <summary>
    /// 成长姓名
    /// </summary>
    public UILabel GrowName;
    /// <summary>
    /// 消耗类型
    /// </summary>
    public UISprite CostIcon;
    /// <summary>
    /// 消耗值
    /// </summary>
    public UILabel CostValue;
    /// <summary>
    /// 能升级
    /// </summary>
    public GameObject CanUpgrade;
    /// <summary>
    /// 充值钻石
    /// </summary>
    public GameObject Recharge;
    /// <summary>
    /// 已达到最高级
    /// </summary>
    public GameObject MaxUpgrade;
	/// <summary>
	/// 模型
	/// </summary>
	public GameObject Model;
}
