/*
 * Keeps a stock of hearts, one per sprite in heart. ResetHeart spends hearts, and one heart
 * returns for every recoverTime seconds of wall-clock time. The count and the time stamp of the
 * current recovery are stored in PlayerPrefs, so recovery goes on while the game is closed. Init
 * credits hearts earned since the stamp, saves the result and redraws the sprites. Update then
 * fills the next sprite by the elapsed fraction and calls Init once a full period has passed.
 * StartData loads the state; Start does nothing.
 */
using UnityEngine;
using System;

public class HeroHeart : MonoBehaviour
{

    ///// <summary>
    ///// 重生倒计时
    ///// </summary>
    public UILabel resurgeLabel;

    ////心
    public UISprite[] heart;

    private int heartNum;//心数

    //最后一次获取心的时间
    private int lastYear;
    /// <summary>
    /// Update measures elapsed time from lastDay to lastSecond only; a change of month or year is
    /// left to Init.
    /// </summary>
    private int lastMonth;
    private int lastDay;
    private int lastHour;
    private int lastMinute;
    private int lastSecond;

    //时间是否从prefab获取过
    private bool hasGotLastTimeFromPrefab;

    //恢复心时间, 秒数
    private int recoverTime = 1800;//1800

    //检测间隔
    private float cdGap = 1.0f;
	// Use this for initialization
	void Start () 
	{
        

	}
    /// <summary>
    /// Loads the stored count and time stamp, then draws the hearts.
    /// </summary>
    public void StartData()
    {
        Init();
    }
    /// <summary>
    /// 扣除心数
    /// </summary>
    /// <param name="heartNumDis">扣除数</param>
    /// <returns></returns> 扣除结果
    public bool ResetHeart(int heartNumDis)
    {
        // Returns false and changes nothing when the cost is larger than the stock.
        if (heartNum - heartNumDis >= 0)
        {
            // Spending from full starts a new recovery stamped now. When hearts are already
            // missing, the existing stamp is kept so the running recovery continues.
            if (heartNum == heart.Length)
            {
                //刚满心后再走，则记录时间
                DateTime date = DateTime.Now;

                PlayerPrefs.SetInt("HeartYear", date.Year);
                PlayerPrefs.SetInt("HeartMonth", date.Month);
                PlayerPrefs.SetInt("HeartDay", date.Day);
                PlayerPrefs.SetInt("HeartHour", date.Hour);
                PlayerPrefs.SetInt("HeartMinute", date.Minute);
                PlayerPrefs.SetInt("HeartSecond", date.Second);

                lastYear = PlayerPrefs.GetInt("HeartYear");
                lastMonth = PlayerPrefs.GetInt("HeartMonth");
                lastDay = PlayerPrefs.GetInt("HeartDay");
                lastHour = PlayerPrefs.GetInt("HeartHour");
                lastMinute = PlayerPrefs.GetInt("HeartMinute");
                lastSecond = PlayerPrefs.GetInt("HeartSecond");
            }

            heartNum -= heartNumDis;
            PlayerPrefs.SetInt("HeartNum", heartNum);
            Init();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 初始化 prefab 中有心数存在，且时间在prefab中 而不是场景中则用之
    /// </summary>
    private void Init()
    {
        // With nothing saved, the stock starts full and the stamp fields read as 0.
        heartNum = PlayerPrefs.GetInt("HeartNum", heart.Length);

        int localYear = PlayerPrefs.GetInt("HeartYear", 0);
        int localMonth = PlayerPrefs.GetInt("HeartMonth", 0);
        int localDay = PlayerPrefs.GetInt("HeartDay", 0);
        int localHour = PlayerPrefs.GetInt("HeartHour", 0);
        int localMinute = PlayerPrefs.GetInt("HeartMinute", 0);
        int localSecond = PlayerPrefs.GetInt("HeartSecond", 0);
        if (heartNum < heart.Length)
        {
            DateTime date = DateTime.Now;
            int curYear = date.Year - localYear;
            int curMonth = date.Month - localMonth;
            int curDay = date.Day - localDay;
            int curHour = date.Hour - localHour;
            int curMinute = date.Minute - localMinute;
            int curSecond = date.Second - localSecond;
            // Differences are taken field by field. From a stamp of 10:50:30 to 11:20:40 on the
            // same day, the total is 3600 - 1800 + 10 = 1810 seconds.
            int totalSecond = curDay * 24 * 3600 + curHour * 3600 + curMinute * 60 + curSecond;

            int recoverHeartNum = 0;
            // If the year or month is greater, or the gap covers every missing heart, the stock
            // refills fully; it is capped at heart.Length below.
            if (curYear > 0 || curMonth > 0 || totalSecond >= (heart.Length - heartNum) * recoverTime)//时间差大则直接充满心
            {
                recoverHeartNum = heart.Length;
            }
            else
            {
                // Integer division drops partial periods: 1810 / 1800 = 1 heart.
                recoverHeartNum = totalSecond / recoverTime;
            }

            // Once any heart is credited, the stamp restarts at the current time.
            if (recoverHeartNum > 0)
            {
                heartNum = heartNum + recoverHeartNum;
                heartNum = heartNum > heart.Length ? heart.Length : heartNum;
                PlayerPrefs.SetInt("HeartNum", heartNum);
                PlayerPrefs.SetInt("HeartYear", date.Year);
                PlayerPrefs.SetInt("HeartMonth", date.Month);
                PlayerPrefs.SetInt("HeartDay", date.Day);
                PlayerPrefs.SetInt("HeartHour", date.Hour);
                PlayerPrefs.SetInt("HeartMinute", date.Minute);
                PlayerPrefs.SetInt("HeartSecond", date.Second);
            }

            for (int i = 0; i < heart.Length; i++)
            {
                if (i < heartNum)
                {
                    heart[i].fillAmount = 1;
                }
                else
                {
                    heart[i].fillAmount = 0;
                }
            }

            // While still short of full, the stamp is copied into the fields Update reads.
            if (heartNum < heart.Length)
            {
                lastDay = PlayerPrefs.GetInt("HeartDay");
                lastHour = PlayerPrefs.GetInt("HeartHour");
                lastMinute = PlayerPrefs.GetInt("HeartMinute");
                lastSecond = PlayerPrefs.GetInt("HeartSecond");
            }
            else
            {
                lastHour = 0;
                lastMinute = 0;
                lastSecond = 0;
            }
        }
        else
        {
            for (int i = 0; i < heart.Length; i++)
            {
                if (i < heartNum)
                {
                    heart[i].fillAmount = 1;
                }
                else
                {
                    heart[i].fillAmount = 0;
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
        // Counts down between checks: the first check comes after one second, then one every two
        // seconds.
        if (cdGap > 0)
        {
            cdGap -= Time.deltaTime;
            return;
        }

        cdGap = 2f;

        if (heartNum < heart.Length)
        {
            DateTime date = DateTime.Now;
            int curDeltaSecond = (date.Day - lastDay) * 24 * 3600 + (date.Hour - lastHour) * 3600 + (date.Minute - lastMinute) * 60 + (date.Second - lastSecond); 

            // A negative gap means the month or year turned; Init counts those.
            if (curDeltaSecond > recoverTime || curDeltaSecond < 0)
            {
                Init();
            }
            else
            {
                // The first empty sprite shows progress toward the next heart; 900 seconds gives
                // 0.5.
                float percent = ((float)curDeltaSecond) / recoverTime;

                heart[heartNum].fillAmount = percent;

                // With no hearts left and the hero dead, the label counts down to the next heart
                // as mm:ss. For example, 1800 - 1735 = 65 seconds shows 01:05.
                if (heartNum <= 0 && HeroScript.instance.isDie)
                {
                    resurgeLabel.gameObject.SetActive(true);

                    int minute = (recoverTime - curDeltaSecond) / 60;
                    int second = (recoverTime - curDeltaSecond) % 60;
                    resurgeLabel.text = (minute >= 10 ? minute + "" : "0" + minute) + ":" + (second >= 10 ? second + "" : "0" + second);
                }
                else
                {
                    resurgeLabel.gameObject.SetActive(false);
                }
            }
        }



	}
}
