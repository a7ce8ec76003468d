/*
 * Drives the move from the title screen into play. At start it hides the six main panels and the
 * NPC container, shows UI7 and runs StartGameConfig, which shows LoadBack, waits 0.2 seconds,
 * builds the config through ConfigData.GenerateConfig and hides LoadBack again. A click on
 * BeginLoadClick starts the first level through BattleMap and swaps UI7 for the main panels and
 * NPCs. The static instance lets other scripts, such as the game-over screen, call ShowMainPanel.
 */
using UnityEngine;
using System.Collections;

public class GameControy : MonoBehaviour {



    public static GameControy instance;
    public GameObject UI1;
    public GameObject UI2;
    public GameObject UI3;
    public GameObject UI4;
    public GameObject UI5;
    public GameObject UI6;
    public GameObject UI7;
    public GameObject NPCContainer;
    public GameObject BeginLoadClick;
    public GameObject LoadBack;

    public UILabel chapter;
	public UILabel Version;

	void Awake () {
        // Writes 5 to the "power" preference each time Awake runs, before any Start.
        PlayerPrefs.SetInt("power",5);
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
        UIEventListener.Get(BeginLoadClick).onClick += ClickBeginLoad;
		Version.text = "v" + Application.version;
        HideMainPanel();
        HideAllNPC();
        UI7.SetActive(true);
        StartCoroutine(StartGameConfig());
	}

    void OnDestroy()
    {
        UIEventListener.Get(BeginLoadClick).onClick -= ClickBeginLoad;
    }

    public void ClickBeginLoad(GameObject go)
    {
        
        // With no BattleMap the click does nothing and UI7 stays up.
        if (BattleMap.instance)
        {
            BattleMap.instance.FirstBeginLevelGame();
            BattleMap.instance.beforeGamePlaying = true;
            ShowMainPanel();
            ShowAllNPC();
            UI7.SetActive(false);
        }
    }

    public void ShowMainPanel()
    {
        // Redraws the quick-use slots before the panels become visible.
        GameDataScript.ShowUseList();
        UI1.SetActive(true);
        UI2.SetActive(true);
        UI3.SetActive(true);
        UI4.SetActive(true);
        UI5.SetActive(true);
        UI6.SetActive(true);
        TaskScript.Instance.ShowPanel();
    }

    public void HideMainPanel()
    {
        UI1.SetActive(false);
        UI2.SetActive(false);
        UI3.SetActive(false);
        UI4.SetActive(false);
        UI5.SetActive(false);
        UI6.SetActive(false);
    }

    public void ShowAllNPC()
    {
        NPCContainer.SetActive(true);
    }

    public void HideAllNPC()
    {
        NPCContainer.SetActive(false);
    }

    public IEnumerator StartGameConfig()
    {
        LoadBack.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        ConfigData.GenerateConfig();
        LoadBack.SetActive(false);
    }
}
