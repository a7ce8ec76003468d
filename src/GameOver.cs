/*
 * Runs the end-of-run screen. SetData picks a sprite by result type (0 or 1). In endless mode it
 * rolls a reward, credits it, records the best depth and enables only the confirm button; in level
 * mode only the levelModel collider is enabled. Either click starts StarLoad once, guarded by
 * hasClick. StarLoad reloads through BattleMap according to mode and result, then hides this
 * screen and shows the main panels.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {

    public GameObject levelModel;
    public UISprite gameOverType;
    int type;
    public UILabel isloading;

    public GameObject endLess;
    public UILabel reach;
    public UILabel diamond;
    public UILabel god;
    public UIButton confirm;

    /// <summary>
    /// SetData resets this, so each showing accepts a single click.
    /// </summary>
    private bool hasClick;

    void Awake()
    {
        UIEventListener.Get(levelModel.gameObject).onClick += this.OnClickOver;
        UIEventListener.Get(confirm.gameObject).onClick += this.OnClickOver;

    }

    public void SetData(int type)
    {
        hasClick = false;
        isloading.gameObject.SetActive(false);
        this.type = type;
        if(type == 0)
        {
            gameOverType.spriteName = "Gameover";
        }
        else if (type == 1)
        {
            gameOverType.spriteName = "Success";
        }

        if (BattleMap.instance.gameType == GameType.EndlessMode)
        {
            // Uses the nearest table row at or below the depth reached, down to 50. With no such
            // row the pickups collected during the run, already in the wallet, are shown as they are.
            for (int i = HeroScript.instance.endLessM; i >= 50; i--)
            {
                if (ConfigData.endlessProduce.ContainsKey(i))
                {
                    EndlessProduce endlessProduce = ConfigData.endlessProduce[i];
                    // Integer Random.Range excludes the max, so each roll lies from Min up to Max
                    // minus one. These rolls overwrite the run's totals, and only the rolled
                    // amounts are credited here.
                    HeroScript.instance.endLessDiamond = Random.Range(endlessProduce.DiamondsMin, endlessProduce.DiamondsMax);
                    HeroScript.instance.endLessGold = Random.Range(endlessProduce.GoldMin, endlessProduce.GoldMax);
                    GameDataScript.BagPropsAdd(201, HeroScript.instance.endLessDiamond);
                    GameDataScript.BagPropsAdd(200, HeroScript.instance.endLessGold);
                    break;
                }
            }

            endLess.gameObject.SetActive(true);
            levelModel.gameObject.GetComponent<Collider>().enabled = false;
            confirm.gameObject.GetComponent<Collider>().enabled = true;

            reach.text = HeroScript.instance.endLessM.ToString();
            diamond.text = HeroScript.instance.endLessDiamond.ToString();
            god.text = HeroScript.instance.endLessGold.ToString();

            // Only a deeper run replaces the stored best, and a missing key reads as 0.
            if (PlayerPrefs.GetInt("endLess", 0) < HeroScript.instance.endLessM)
            {
                PlayerPrefs.SetInt("endLess", HeroScript.instance.endLessM);
            }
        }
        else if (BattleMap.instance.gameType == GameType.levelMode)
        {
            endLess.gameObject.SetActive(false);
            levelModel.gameObject.GetComponent<Collider>().enabled = true;
            confirm.gameObject.GetComponent<Collider>().enabled = false;
        }
    }

    void OnClickOver(GameObject go)
    {
        if (!hasClick)
        {
            hasClick = true;
            StartCoroutine(StarLoad());
        }
    }

    IEnumerator StarLoad()
    {
        // A zero wait still defers the rest of the coroutine to a later frame.
        yield return new WaitForSeconds(0f);

        if(BattleMap.instance.gameType == GameType.EndlessMode)
        {
            // Switching back to levelMode before BeginGameLevel makes the next game over take the
            // level-mode branch.
            BattleMap.instance.gameType = GameType.levelMode;
            isloading.gameObject.SetActive(true);
            isloading.text = "正在重新加载上次存档......";
            yield return new WaitForSeconds(0.1f);
            BattleMap.instance.BeginGameLevel();
            AnalyseScript.Instance.AnalyseTrigger("endless_level_out");
        }
        else if (BattleMap.instance.gameType == GameType.levelMode)
        {
            // Type 0 sends the hero back to the top through DieToTop and shows the death guide,
            // and type 1 loads the next level. Any other type only hides the screen.
            if (type == 0)
            {
                isloading.gameObject.SetActive(true);
                isloading.text = "正在重新加载上次存档......";
                yield return new WaitForSeconds(0.1f);
                BattleMap.instance.DieToTop();
                GuideScript.Instance.ShowPanel(GuideScript.DEAD_GUIDE);
                gameObject.SetActive(false);
                yield return null;
            }
            else if (type == 1)
            {
                isloading.gameObject.SetActive(true);
                isloading.text = "正在加载下一关......";
                yield return new WaitForSeconds(0.1f);
                BattleMap.instance.NextLevel();
            }
        }
        // Every branch ends here, hiding this screen and showing the main panels.
        gameObject.SetActive(false);
        GameControy.instance.ShowMainPanel();
    }
}
