/*
 * Runs the pause menu: ShowPanel hides the main panel, shows UIPause and sets BattleMap.gameStop,
 * and HidePanel undoes all three. Click handlers on the PauseValueScript references restart,
 * reload, or save and quit the game, or switch audio on or off. Handlers are added in OnEnable and
 * removed in OnDisable and OnDestroy.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour 
{
    public static PauseScript Instance;

    public GameObject UIPause;
    PauseValueScript m_value;

    void Awake()
    {
        Instance = this;
        UIPause.SetActive(false);
        // Awake runs before OnEnable, so m_value is set before the handlers are subscribed to its
        // references.
        m_value = UIPause.GetComponent<PauseValueScript>();
        m_value.MainGuide.gameObject.SetActive(true);
        m_value.EndLessGuide.gameObject.SetActive(true);
    }
    void OnEnable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
        UIEventListener.Get(m_value.NewGame.gameObject).onClick += OnClickNewGame;
        UIEventListener.Get(m_value.LoadGame.gameObject).onClick += OnClickLoadGame;
        UIEventListener.Get(m_value.QuitGame.gameObject).onClick += OnClickQuitGame;
        // The MainGuide label turns audio on and EndLessGuide turns it off.
        UIEventListener.Get(m_value.MainGuide.gameObject).onClick += AudioOpenClick;
        UIEventListener.Get(m_value.EndLessGuide.gameObject).onClick += AudioCloseClick;
    }
    void OnDisable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.NewGame.gameObject).onClick -= OnClickNewGame;
        UIEventListener.Get(m_value.LoadGame.gameObject).onClick -= OnClickLoadGame;
        UIEventListener.Get(m_value.QuitGame.gameObject).onClick -= OnClickQuitGame;
        UIEventListener.Get(m_value.MainGuide.gameObject).onClick -= AudioOpenClick;
        UIEventListener.Get(m_value.EndLessGuide.gameObject).onClick -= AudioCloseClick;
    }
    void OnDestroy()
    {
        // Removing a handler that is no longer subscribed has no effect, so repeating OnDisable's
        // removals here changes nothing.
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
        UIEventListener.Get(m_value.NewGame.gameObject).onClick -= OnClickNewGame;
        UIEventListener.Get(m_value.LoadGame.gameObject).onClick -= OnClickLoadGame;
        UIEventListener.Get(m_value.QuitGame.gameObject).onClick -= OnClickQuitGame;
        UIEventListener.Get(m_value.MainGuide.gameObject).onClick -= AudioOpenClick;
        UIEventListener.Get(m_value.EndLessGuide.gameObject).onClick -= AudioCloseClick;
    }

    private void OnClickClose(GameObject go)
    {
        HidePanel();
    }

    private void OnClickNewGame(GameObject go)
    {
        // The diamond count is read before ClearOldGame and written back after the new game
        // starts, so 50 before means SetDaimond(50) after; the restored amount is then reported to
        // AnalyseScript.Gain with 3. A count of 0 is not written back.
        int _Daimond = GameDataScript.Daimond;
        BattleMap.instance.ClearOldGame();
        BattleMap.instance.FirstBeginLevelGame();
        HidePanel();
        if (_Daimond > 0)
        {
            GameDataScript.SetDaimond(_Daimond);
            AnalyseScript.Instance.Gain(_Daimond, 3);
        }
    }

    private void OnClickLoadGame(GameObject go)
    {
        // Starts the level without ClearOldGame, unlike OnClickNewGame.
        BattleMap.instance.FirstBeginLevelGame();
        HidePanel();
    }

    private void OnClickQuitGame(GameObject go)
    {
        // Saves before quitting.
        BattleMap.instance.SaveGame();
        Application.Quit();
    }
    private void AudioCloseClick(GameObject go)
    {
        AudioManager.instance.AudioClose();
    }
    private void AudioOpenClick(GameObject go)
    {
        AudioManager.instance.AudioOpen();
    }
    private void OnClickMainGuide(GameObject go)
    {
        UIPause.gameObject.SetActive(false);
        GuideScript.Instance.ShowPanel(GuideScript.MAIN_GUIDE);
    }
    private void OnClickEndLessGuide(GameObject go)
    {
        UIPause.gameObject.SetActive(false);
        GuideScript.Instance.ShowPanel(GuideScript.ENDLESS_GUIDE);
    }

    public void ShowPanel()
    {
        GameControy.instance.HideMainPanel();
        UIPause.gameObject.SetActive(true);
        // MonsterOneAI.Update returns early while gameStop is set.
        BattleMap.instance.gameStop = true;
    }

    public void HidePanel()
    {
        UIPause.gameObject.SetActive(false);
        GameControy.instance.ShowMainPanel();
        BattleMap.instance.gameStop = false;
    }
}
