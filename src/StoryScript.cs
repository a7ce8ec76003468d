using UnityEngine;

/// <summary>
/// Shows a run of configured dialogue lines one click at a time and pauses the battle map while
/// they are shown.
/// </summary>
public class StoryScript : MonoBehaviour
{
	public static StoryScript Instance;
	public GameObject UIStory;
	private StoryValueScript m_value;

	void Awake(){
		Instance = this;
		UIStory.SetActive(false);
		m_value = UIStory.GetComponent<StoryValueScript>();
	}

	void OnEnable(){
		UIEventListener.Get(m_value.gameObject).onClick += OnClickDialogue;
	}
	void OnDisable(){
		UIEventListener.Get(m_value.gameObject).onClick -= OnClickDialogue;
	}
	void OnDestroy() {
		UIEventListener.Get (m_value.gameObject).onClick -=OnClickDialogue;
	}

	void OnClickDialogue(GameObject go){
		ShowNextDialogue();
	}

	public void ShowPanel(int Begin, int End)
	{
		// Zero or negative bounds mean the task has no dialogue, so nothing is shown and the game
		// keeps running.
		if (Begin > 0 && End > 0)
		{
			GameControy.instance.HideMainPanel();	
			UIStory.gameObject.SetActive(true);
			InitDialogue(Begin, End);
			BattleMap.instance.gameStop = true;
		}
	}

	public void HidePanel()
	{
		// When a PlayStory component is attached, closing the dialogue hands control back to it,
		// and the main panel and gameStop are left as they are.
		if (gameObject.GetComponent<PlayStory> ())
		{
			gameObject.GetComponent<PlayStory> ().IsPlay = true;
			gameObject.GetComponent<PlayStory> ().BeginStage ();
			UIStory.gameObject.SetActive (false);
		}
		else if (!IsShowGuidePanel(GuideScript.MAIN_GUIDE))
		{
			GameControy.instance.ShowMainPanel();	
			UIStory.gameObject.SetActive (false);
			BattleMap.instance.gameStop = false;
		}
	}

	public bool IsShowGuidePanel(int ShowType)
	{
		if (GuideScript.Instance != null)
		{
			if (ShowType == GuideScript.MAIN_GUIDE)
			{
				// Only task 2 in the accepted state opens guide panel 1; this also closes the
				// dialogue and resumes the game, so HidePanel does nothing more.
				if (GameDataScript.TaskId == 2 && GameDataScript.TaskStatus == TaskScript.HAS_ACCEPT)
				{
					GuideScript.Instance.ShowPanel(GuideScript.MAIN_GUIDE);
					UIStory.gameObject.SetActive(false);
					BattleMap.instance.gameStop = false;
					return true;
				}
			}
			else if (ShowType == GuideScript.ENDLESS_GUIDE)
			{
				// Guide panel 2 opens on the task right after the one that unlocks NPC 5; entering
				// endless has already counted for that task, so it may be finished by now.
				if (GameDataScript.TaskId == ConfigData.NPC[TaskScript.NPC_MXJ].OpenTask + 1 && GameDataScript.TaskStatus != TaskScript.NOT_ACCEPT)
				{
					GuideScript.Instance.ShowPanel(GuideScript.ENDLESS_GUIDE);
					return true;
				}
			}
		}
		return false;
	}

	int dialogueEnd;
	int CurrentDialogue;
	void InitDialogue(int B, int E){
		dialogueEnd = E;
		CurrentDialogue = B;
		ShowNextDialogue();
	}
	/// <summary>
	/// Each click shows the line for CurrentDialogue and advances it. Ids missing from the config
	/// still count, so gaps in a range are skipped silently. The click after the last line closes
	/// the panel.
	/// </summary>
	void ShowNextDialogue(){
		if (CurrentDialogue <= dialogueEnd)
		{
			if(ConfigData.Dialogue.ContainsKey (CurrentDialogue))
			{
				Dialogue dialogueCfg = ConfigData.Dialogue[CurrentDialogue];
				// Figure 7 is drawn on the left with the player sprite, and every other figure on
				// the right.
				if (dialogueCfg.Figure == TaskScript.NPC_ZJ)
				{
					m_value.DialogueBgL.gameObject.SetActive(true);
					m_value.DialogueBgR.gameObject.SetActive(false);
					m_value.LbDialoguL.text = ConfigData.NPC[TaskScript.NPC_ZJ].Name;
					m_value.player.spriteName = ConfigData.NPC[TaskScript.NPC_ZJ].DialogueIcon;
				}
				else
				{
					m_value.DialogueBgL.gameObject.SetActive(false);
					m_value.DialogueBgR.gameObject.SetActive(true);
					m_value.LbDialoguR.text = ConfigData.NPC[dialogueCfg.Figure].Name;
					m_value.Npc.spriteName = ConfigData.NPC[dialogueCfg.Figure].DialogueIcon;
				}
				m_value.Dialogue.text = TaskScript.Instance.SetColor(dialogueCfg.Dialogues, Color.white);
			}
			CurrentDialogue++;
		}
		else
		{
			HidePanel();
		}
	}
}
