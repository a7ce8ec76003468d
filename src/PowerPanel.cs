/*
 * Shows and spends stamina points, capped at 5, for entering BattleMap's endless game. The point
 * count and the time regeneration started are kept in PlayerPrefs under power and Year through
 * Second. Init adds points for the whole hours that have passed, redraws the icons and caches the
 * count and the start time. Update recomputes the countdown to the next point once a second and
 * calls Init again when it runs out. EnterClick spends one point.
 */
using UnityEngine;

public class PowerPanel : MonoBehaviour
{
    public UISprite power1;
    public UISprite power2;
    public UISprite power3;
    public UISprite power4;
    public UISprite power5;
    public UILabel historyLabel;
    public UILabel timeLabel;
    public UIButton enterButton;
    public UIButton closeButton;
    public const string ENDLESS = "endLess";
    private int power_current;
    private int lastHour;
    private int lastMinute;
    private int lastSecond;
    /// <summary>
    /// Seconds until Update's next refresh: the first refresh comes after 2 seconds, then one every
    /// second.
    /// </summary>
    private float cdGap = 2f;

    void Awake()
    {
        // Handlers are added once in Awake, so calling Init repeatedly doesn't stack them.
        UIEventListener.Get(closeButton.gameObject).onClick += CloseClick;
        UIEventListener.Get(enterButton.gameObject).onClick += EnterClick;
    }

    public void Init()
    {
        System.DateTime now = System.DateTime.Now;
        // The best endless record is read from the ENDLESS key, or 0 if it was never saved.
        historyLabel.text = PlayerPrefs.GetInt(ENDLESS, 0).ToString();
        //初始化体力
        //本地存储没有体力，全满
        if (!PlayerPrefs.HasKey("power"))
        {
            PlayerPrefs.SetInt("power", 5);
        }

        // Time keys that are missing are set to now, so on a first run regeneration starts from
        // this moment.
        if (!PlayerPrefs.HasKey("Year"))
        {
            PlayerPrefs.SetInt("Year", now.Year);
        }

        if (!PlayerPrefs.HasKey("Month"))
        {
            PlayerPrefs.SetInt("Month", now.Month);
        }

        if (!PlayerPrefs.HasKey("Day"))
        {
            PlayerPrefs.SetInt("Day", now.Day);
        }

        if (!PlayerPrefs.HasKey("Hour"))
        {
            PlayerPrefs.SetInt("Hour", now.Hour);
        }

        if (!PlayerPrefs.HasKey("Minute"))
        {
            PlayerPrefs.SetInt("Minute", now.Minute);
        }

        if (!PlayerPrefs.HasKey("Second"))
        {
            PlayerPrefs.SetInt("Second", now.Second);
        }

        int power_his = PlayerPrefs.GetInt("power");
        int year = PlayerPrefs.GetInt("Year");
        int month = PlayerPrefs.GetInt("Month");
        int day = PlayerPrefs.GetInt("Day");
        int hour = PlayerPrefs.GetInt("Hour");
        int minute = PlayerPrefs.GetInt("Minute");
        int second = PlayerPrefs.GetInt("Second");

        if (power_his < 5)
        {
            int flytime = -1;
            // A full refill happens when the saved year, month or day is lower than the current
            // one, or the hour is more than 5 past the saved hour. Since 5 is the cap, this
            // restores every missing point.
            if ((now.Year > year) || (now.Month > month) || (now.Day > day) || (now.Hour > hour + 5))
            {
                flytime = 5;
                PlayerPrefs.SetInt("Year", now.Year);
                PlayerPrefs.SetInt("Month", now.Month);
                PlayerPrefs.SetInt("Day", now.Day);
                PlayerPrefs.SetInt("Hour", now.Hour);
                PlayerPrefs.SetInt("Minute", now.Minute);
                PlayerPrefs.SetInt("Second", now.Second);
            }
            else
            {
                // Otherwise the elapsed seconds are cut down to whole hours. For example, saved
                // 10:20:00 and now 12:50:30 give 9030 seconds, which is 2 points.
                flytime = (now.Hour - hour) * 3600 + (now.Minute - minute) * 60 + (now.Second - second);
                flytime /= 3600;
                // The saved hour moves on by the hours turned into points, so the leftover minutes
                // and seconds still count toward the next point.
                PlayerPrefs.SetInt("Hour", hour + flytime);
            }

            if (flytime > 0)
            {
                power_his += flytime;
                if (power_his > 5)
                    power_his = 5;
                PlayerPrefs.SetInt("power", power_his);
                PlayerPrefs.SetInt("Year", now.Year);
                PlayerPrefs.SetInt("Month", now.Month);
                PlayerPrefs.SetInt("Day", now.Day);
            }

        }


        // Shows one icon per point starting from power1 and places timeLabel on the first empty
        // slot. The default case covers 0 and any other value, hiding every icon.
        switch (power_his)
        {
            case 5:
                power1.gameObject.SetActive(true);
                power2.gameObject.SetActive(true);
                power3.gameObject.SetActive(true);
                power4.gameObject.SetActive(true);
                power5.gameObject.SetActive(true);
                timeLabel.gameObject.SetActive(false);
                break;
            case 4:
                power1.gameObject.SetActive(true);
                power2.gameObject.SetActive(true);
                power3.gameObject.SetActive(true);
                power4.gameObject.SetActive(true);
                power5.gameObject.SetActive(false);
                timeLabel.gameObject.SetActive(true);
                timeLabel.transform.position = power5.gameObject.transform.position;
                break;
            case 3:
                power1.gameObject.SetActive(true);
                power2.gameObject.SetActive(true);
                power3.gameObject.SetActive(true);
                power4.gameObject.SetActive(false);
                power5.gameObject.SetActive(false);
                timeLabel.gameObject.SetActive(true);
                timeLabel.transform.position = power4.gameObject.transform.position;
                break;
            case 2:
                power1.gameObject.SetActive(true);
                power2.gameObject.SetActive(true);
                power3.gameObject.SetActive(false);
                power4.gameObject.SetActive(false);
                power5.gameObject.SetActive(false);
                timeLabel.gameObject.SetActive(true);
                timeLabel.transform.position = power3.gameObject.transform.position;
                break;
            case 1:
                power1.gameObject.SetActive(true);
                power2.gameObject.SetActive(false);
                power3.gameObject.SetActive(false);
                power4.gameObject.SetActive(false);
                power5.gameObject.SetActive(false);
                timeLabel.gameObject.SetActive(true);
                timeLabel.transform.position = power2.gameObject.transform.position;
                break;
            default:
                power1.gameObject.SetActive(false);
                power2.gameObject.SetActive(false);
                power3.gameObject.SetActive(false);
                power4.gameObject.SetActive(false);
                power5.gameObject.SetActive(false);
                timeLabel.gameObject.SetActive(true);
                timeLabel.transform.position = power1.gameObject.transform.position;
                break;
        }

        power_current = power_his;
        // The countdown start is cached only while below the cap. At 5, Update just shows 00:00.
        if (power_current < 5)
        {
            lastHour = PlayerPrefs.GetInt("Hour");
            lastMinute = PlayerPrefs.GetInt("Minute");
            lastSecond = PlayerPrefs.GetInt("Second");
        }
        else
        {
            lastHour = 0;
            lastMinute = 0;
            lastSecond = 0;
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (cdGap > 0)
        {
            cdGap -= Time.deltaTime;
            return;
        }
        cdGap = 1;
        if (power_current < 5)
        {
            System.DateTime now = System.DateTime.Now;
            // Seconds left until one hour after the cached start. For example, start 12:20:00 and
            // now 12:45:10 give 3600 - 1500 - 10 = 2090, shown as 34:50.
            int flytime = (lastHour + 1 - now.Hour) * 3600 + (lastMinute - now.Minute) * 60 + (lastSecond - now.Second);
            if (flytime <= 0 || flytime > 3600)
            {
                // When the hour is up, or the day has turned (more than an hour left), Init adds
                // the points and resets the display.
                Init();
            }
            else
            {
                int minute = flytime / 60;
                int second = flytime % 60;
                // Pads minutes and seconds to two digits.
                timeLabel.text = (minute >= 10 ? minute + "" : "0" + minute) + ":" + (second >= 10 ? second + "" : "0" + second);
            }
        }
        else
        {
            timeLabel.text = "00:00";
        }
    }

    public void CloseClick(GameObject go)
    {
        this.gameObject.SetActive(false);
        GameControy.instance.ShowMainPanel();
        // MxjHint is cleared before TaskScript rechecks which hints to show.
        GameDataScript.MxjHint = false;
        TaskScript.Instance.CheckHintShow();
    }

    public void EnterClick(GameObject go)
    {
        // The point is spent before the game starts. At 0, only the tip is shown.
        if (power_current > 0)
        {
            // 只有从5体满，才记录attack时间
            if (power_current >= 5)
            {
                // Below the cap the earlier start time is kept, so the hour already counting down
                // is not restarted.
                System.DateTime now = System.DateTime.Now;
                PlayerPrefs.SetInt("Year", now.Year);
                PlayerPrefs.SetInt("Month", now.Month);
                PlayerPrefs.SetInt("Day", now.Day);
                PlayerPrefs.SetInt("Hour", now.Hour);
                PlayerPrefs.SetInt("Minute", now.Minute);
                PlayerPrefs.SetInt("Second", now.Second);
            }
            power_current--;
            // Only the count is saved here. The icons are not redrawn, because the panel is hidden
            // just after.
            PlayerPrefs.SetInt("power", power_current);

            // 开始挑战关卡
            TaskScript.Instance.TaskTrigger((int)P.ChallControl.EndlessTime, 1, 1);

            BattleMap.instance.FirstBeginEndlessGame();
            this.gameObject.SetActive(false);
            GameDataScript.MxjHint = false;
            TaskScript.Instance.CheckHintShow();
            // When IsShowGuidePanel returns true, showing the main panel and sending the
            // endless_level_in analytics event are both skipped here.
            if (StoryScript.Instance.IsShowGuidePanel(GuideScript.ENDLESS_GUIDE))
            {
                
            }
            else
            {
                GameControy.instance.ShowMainPanel();
                AnalyseScript.Instance.AnalyseTrigger("endless_level_in");
            }
        }
        else
        {
            BattleMap.ShowTips("体力不足");
        }
    }

}
