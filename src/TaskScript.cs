/*
 * Runs the task chain, whose id, status and progress counters live in GameDataScript: a task goes
 * from not accepted to accepted to finished, and FinishTask then picks the next id and resets it
 * to not accepted. UpdataView schedules CheckTaksStatus, which applies the transitions that need
 * no NPC, while IsNpcHasTask handles NPC clicks and TaskTrigger counts gameplay actions. Accepting
 * and finishing open StoryScript dialogues that pause the game. ShowTaskTips writes the task text
 * and points at the NPC to visit, and Update cycles a direction arrow toward the task target.
 */
using UnityEngine;
using System.Collections;

public class TaskScript : MonoBehaviour
{
	public static TaskScript Instance;
	public GameObject UITask;

	/// <summary>
	/// Values of GameDataScript.TaskStatus; a task moves 0, 1, 2, and FinishTask sets 0 again for
	/// the next task id.
	/// </summary>
	public const int NOT_ACCEPT = 0;  	//未接任务
	public const int HAS_ACCEPT = 1;  	//已接
	public const int FINISH = 2;  		//完成

	/// <summary>
	/// NPC ids, used as keys into ConfigData.NPC and compared with a task's Access and Delivery
	/// NPC.
	/// </summary>
	public const int NULL = 0;
	public const int NPC_CZ = 1;
	public const int NPC_EB = 2;
	public const int NPC_SR = 3;
	public const int NPC_GJ = 4;
	public const int NPC_MXJ = 5;
	public const int NPC_NZJ = 6;
	public const int NPC_ZJ = 7;
	public const int NPC_MW = 8;
	public const int NPC_ALL = 9;
	public const int NPC_CM = 10;
	public const int NPC_TZJR = 11;

	/// <summary>
	/// Action types matched against Task.Type; 1, 2, 3 and 5 count toward a target amount, the
	/// others finish on one matching action.
	/// </summary>
	public const int GET_PROPS = 1;
	public const int KILL_MONSTER = 2;
	public const int SAVE_NPC = 3;
	public const int VISIT_NPC = 4;
	public const int SELL_PROPS = 5;
	public const int UPGRADE = 6;
	public const int ENDLESS = 7;

	/// <summary>
	/// Config value for Access, Delivery or Type meaning that step needs no NPC or action.
	/// </summary>
	public const int NO_TASK = -1;

	/// <summary>
	/// Copies of the current task's config set by InitTaskParam; IsNpcHasTask, TaskTrigger and
	/// ShowTaskTips compare against them, so they must match GameDataScript.TaskId.
	/// </summary>
	private int CurrentTid;
	private int AcceptNpcId;
	private int FinishNpcId;
	private int TaskType;
	/// <summary>
	/// Seconds left in the return-to-surface countdown run by DoDelayBackToSurface.
	/// </summary>
	private int DelayTime;
	private TaskValueScript m_value;

	/// <summary>
	/// Plain NPC names cached once by InitNpcName, used to restore labels after a highlight.
	/// </summary>
	private string npcCzName;
	private string npcSrName;
	private string npcGjName;
	private string npcMxjName;
	private string npcNzjName;
	/// <summary>
	/// Countdowns for Update: a hidden arrow is shown after 30 s, a shown arrow is hidden after 3
	/// s.
	/// </summary>
	private float showArrowCd = 30;
	private float hideArrowCd = 3;
	private string tipsStr = "去那边区域看看吧！";
	/// <summary>
	/// Guards the one-time name caching in InitNpcName.
	/// </summary>
	private bool fristInit = true;

	void Awake() {
		Instance = this;
		UITask.SetActive(true);
		m_value = UITask.GetComponent<TaskValueScript>();
	}

	void Update()
	{
		if (HeroScript.instance == null)
			return;
		// While the arrow is hidden, wait 30 s and try to show it, only in level mode;
		// ShowTargetArrow may still keep it hidden when there is no target or it is close.
		if (!HeroScript.instance.TargetArrow.gameObject.activeInHierarchy) 
		{
			if (showArrowCd > 0)
			{
				showArrowCd -= Time.deltaTime;
			}
			else
			{
				showArrowCd = 30f;
				if (BattleMap.instance.gameType == GameType.levelMode)
				{
					ShowTargetArrow(true);
				}
			}
		}
		else
		{
			// While visible, the arrow is hidden again after 3 s and the hidden countdown
			// restarts.
			if (hideArrowCd > 0)
			{
				hideArrowCd -= Time.deltaTime;
			}
			else
			{
				hideArrowCd = 3f;
				ShowTargetArrow(false);
			}
		}
	}

	public void ShowPanel()
	{
		// The task panel exists only in level mode; other modes keep it hidden.
		if(IsLevelMode())
		{
			UITask.gameObject.SetActive(true);
			UpdataView();
		}
		else
		{
			UITask.gameObject.SetActive(false);
		}
	}
	
	public void HidePanel()
	{
		UITask.gameObject.SetActive(false);
	}

	/// <summary>
	/// Refreshes the task state; when GameDataScript.Story is 0, a PlayStory component is added and
	/// started once, and while its IsPlay is true the task check is skipped.
	/// </summary>
	public void UpdataView()
	{
		CurrentTid = GameDataScript.TaskId;
		if(GameDataScript.Story == 0)
		{
			if (!gameObject.GetComponent<PlayStory> ()) 
			{
				PlayStory currStory = gameObject.AddComponent<PlayStory>();
				currStory.BeginStage();
			}

			if(gameObject.GetComponent<PlayStory>().IsPlay)
				return;
		}
		// The check runs 0.1 s later with the id read here.
		StartCoroutine(CheckTaksStatus(CurrentTid));
	}

	/// <summary>
	/// Applies the automatic transitions in order: task 1 is accepted at once; a task with no
	/// accepting NPC is accepted; a finished task with no delivery NPC is finished; an accepted
	/// task with neither delivery NPC nor action is marked finished and finished; an action task
	/// whose counter equals its maximum, such as 5 of 5, is finished. Unknown ids only log and
	/// clear the task text.
	/// </summary>
	private IEnumerator CheckTaksStatus(int CurrentTid)
	{
		yield return new WaitForSeconds(0.1f);
		if(CurrentTid == 1 && GameDataScript.TaskStatus == NOT_ACCEPT)
		{
			AcceptTask();
		}
		else
		{
			if(ConfigData.Task.ContainsKey(CurrentTid))
			{
				Task TaskCfg = ConfigData.Task[CurrentTid];
				InitTaskParam(TaskCfg);
				if(GameDataScript.TaskStatus == NOT_ACCEPT && TaskCfg.Access == NO_TASK)
				{
					AcceptTask();
				}
				else if(GameDataScript.TaskStatus == FINISH && TaskCfg.Delivery == NO_TASK)
				{
					FinishTask();
				}
				else if(GameDataScript.TaskStatus == HAS_ACCEPT && FinishNpcId == NO_TASK && TaskType == NO_TASK)
				{
					GameDataScript.SetTaskStatus(FINISH);
					FinishTask();
				}
				else if(GameDataScript.TaskStatus == HAS_ACCEPT && TaskType != NO_TASK)
				{
					if(GameDataScript.TaskTargetCur == GameDataScript.TaskTargetMax)
					{
						GameDataScript.SetTaskStatus(FINISH);
						FinishTask();
					}
				}
				// Tips use the status as left by any transition above, so a just-accepted task
				// shows its progress text.
				ShowTaskTips(TaskCfg);
			}
			else
			{
				Debug.Log("not exist taskid " + CurrentTid);
				m_value.TaskDec.text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Loads the accepting NPC, delivery NPC and action type of a config entry into the cached
	/// fields.
	/// </summary>
	private void InitTaskParam(Task TaskCfg)
	{
		AcceptNpcId = TaskCfg.Access;
		FinishNpcId = TaskCfg.Delivery;
		TaskType = TaskCfg.Type;
	}

	bool IsLevelMode()
	{
		return BattleMap.instance.gameType == GameType.levelMode;
	}

	/// <summary>
	/// Only accepts in level mode from not-accepted status: sets the status, target id, counter 0
	/// and maximum from ParaNum, then opens the accept dialogue, which StoryScript ignores unless
	/// both dialogue ids are above 0.
	/// </summary>
	public void AcceptTask()
	{
		CurrentTid = GameDataScript.TaskId;
		if(IsLevelMode() && GameDataScript.TaskStatus == NOT_ACCEPT)
		{
			Task TaskCfg = ConfigData.Task[CurrentTid];
			Debug.Log("accept task :" + CurrentTid);
			AnalyseScript.Instance.AnalyseTrigger ("accept_task");
			GameDataScript.SetTaskStatus(HAS_ACCEPT);
			GameDataScript.SetTaskTarget(TaskCfg.Para);
			GameDataScript.SetTaskTargetCur(0);
			GameDataScript.SetTaskTargetMax(TaskCfg.ParaNum);
			
			InitTaskParam(TaskCfg);
			StoryScript.Instance.ShowPanel (TaskCfg.AccessDialogueBegin, TaskCfg.AccessDialogueEnd);				

			// A chapter change shows the loading panel, loads LevelID and counts a chapter trophy;
			// AfterLoading hides the panel 2 s later.
			if(TaskCfg.ChangeChapter == 1)
			{

				ShowLoadingPanel (true);
				BattleMap.instance.NextLevel(TaskCfg.LevelID);
				TrophyScript.Instance.TrophyTrigger (TrophyScript.CHAPTER_FINISH, 1);

				StartCoroutine(AfterLoading ());
			}
		}
	}

	private IEnumerator AfterLoading()
	{
		// Hides the loading panel and unpauses the game two seconds after a chapter change.
		yield return new WaitForSeconds(2);
		ShowLoadingPanel (false);
	}

	public void ShowLoadingPanel(bool flag)
	{
		if (flag)
		{
						// Random.Range with ints excludes the upper bound, so r runs from 1 to
						// Count minus 1.
						int r = UnityEngine.Random.Range (1, ConfigData.Tips.Count);

			UIEvent.instance.LoadingTxt.text = ConfigData.Tips  [r].Description;
						// Showing the loading panel pauses the battle map; hiding it resumes it.
						BattleMap.instance.gameStop = true;
				} 
		else
		{
						BattleMap.instance.gameStop = false;
				}
		UIEvent.instance.Loading.gameObject.SetActive (flag);
	}

	public void FinishTask()
	{
		// Only a finished task in level mode is delivered; other calls do nothing.
		if(IsLevelMode() && GameDataScript.TaskStatus == FINISH)
		{
			CurrentTid = GameDataScript.TaskId;
			Task TaskCfg = ConfigData.Task[CurrentTid];
			Debug.Log("finish task :" + CurrentTid);
			AnalyseScript.Instance.AnalyseTrigger ("finish_task");
			// A positive NextTask continues the chain directly.
			if (TaskCfg.NextTask > 0)
			{
				GameDataScript.SetTaskId(TaskCfg.NextTask);
			}
			else if(CurrentTid < 900)
			{
				PlayerPrefs.SetInt("levelMax",CurrentTid);
				int r = UnityEngine.Random.Range (900,915);
				if (r == PlayerPrefs.GetInt ("levelID")) {
					r = r + 1> 914 ?  r - 1 : r + 1;
				}
				GameDataScript.SetTaskId(r);
			}
			else 
			{
				// Inside the 900 range, the chain resumes from levelMax's NextTask when it has
				// one, else another random task is picked the same way.
				int nextTaskId = ConfigData.Task[PlayerPrefs.GetInt("levelMax")].NextTask;
				if (nextTaskId > 0)
				{
					GameDataScript.SetTaskId(nextTaskId);
				}
				else
				{
					int r = UnityEngine.Random.Range (900,915);
					if (r == PlayerPrefs.GetInt ("levelID")) {
						r = r + 1> 914 ?  r - 1 : r + 1;
					}
					
					GameDataScript.SetTaskId(r);

				}
			}
			GameDataScript.SetTaskStatus(NOT_ACCEPT);

			if (TaskCfg.Reward > 0 && TaskCfg.RewardNum > 0)
			{
				GameDataScript.BagPropsAdd(TaskCfg.Reward, TaskCfg.RewardNum);
				string msg = ConfigData.props[TaskCfg.Reward].Name + " * " + TaskCfg.RewardNum;
				BattleMap.ShowTips(msg);
			}
			// Loading the next task's NPCs and type here lets IsNpcHasTask match its accepting NPC
			// before any later check.
			if(ConfigData.Task.ContainsKey(GameDataScript.TaskId))
			{
				Task nextTaskCfg = ConfigData.Task[GameDataScript.TaskId];
				InitTaskParam(nextTaskCfg);
			}
			StoryScript.Instance.ShowPanel(TaskCfg.DeliveryDialogueBegin, TaskCfg.DeliveryDialogueEnd);	
			// When no delivery dialogue opened, none will close to check the next task, so it is checked here.
			if (!StoryScript.Instance.UIStory.activeSelf)
				UpdataView();
			// Passing the finished id makes every NPC or upgrade whose unlock task equals it
			// announce itself.
			UnLockNpcShow(CurrentTid);
		}
	}

	public void ShowTargetArrow(bool show)
	{
		// The arrow shows only for an accepted task whose config Target is 1; every other case
		// hides it and returns.
		if (show)
		{
			if (GameDataScript.TaskStatus == HAS_ACCEPT)
			{
				if (ConfigData.Task[GameDataScript.TaskId].Target == 1)
				{
					string[] str = ConfigData.Task[GameDataScript.TaskId].TargetXY.Split(',');
					// TargetXY holds "x,y"; the offsets are taken from the hero's current cell.
					int x = int.Parse(str[0]) - BattleMap.instance.x_coordinate_old;
					int y = int.Parse(str[1]) - BattleMap.instance.y_coordinate_old;
					float x_abs = Mathf.Abs(x);
					float y_abs = Mathf.Abs(y);
					// A target within 4 columns and 7 rows counts as near, and the arrow is
					// hidden.
					if (x_abs > 4 || y_abs > 7)
					{
						// The larger offset picks the axis: dx -6, dy 2 points left; dx 3, dy -9
						// points up through upGo, since negative dy uses upGo. With dx 0 the
						// vertical case is always taken.
						if (x <= 0)
						{
							if (x_abs > y_abs)
							{
								tipsStr = "我应该去左边看看！";
								// Each direction sets a rotation (left -90, right 90, up 180, down
								// 0) and moves the arrow under the matching anchor at its origin.
								HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0,0,-90));
								HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.leftGo.transform;
								HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
							}
							else
							{
								if (y < 0)
								{
									tipsStr = "我应该去上面看看！";
									HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0,0,180));
									HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.upGo.transform;
									HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
								}
								else
								{
									tipsStr = "我应该去下面看看！";
									HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
									HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.downGo.transform;
									HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
								}
							}
						}
						else
						{
							if (x_abs > y_abs)
							{
								tipsStr = "我应该去右边看看！";
								HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0,0,90));
								HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.rightGo.transform;
								HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
							}
							else
							{
								if (y < 0)
								{
									tipsStr = "我应该去上面看看！";
									HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0,0,180));
									HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.upGo.transform;
									HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
								}
								else
								{
									tipsStr = "我应该去下面看看！";
									HeroScript.instance.TargetArrow.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
									HeroScript.instance.TargetArrow.transform.parent = HeroScript.instance.downGo.transform;
									HeroScript.instance.TargetArrow.transform.localPosition = Vector3.zero;
								}
							}
						}
						// The chosen direction message is also shown in the chapter log.
						BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
						BattleMap.instance.chapterLogShow.SetLabelShow(tipsStr);
					}
					else
					{
						HeroScript.instance.TargetArrow.SetActive(false);
						return;
					}
				}
				else
				{
					HeroScript.instance.TargetArrow.SetActive(false);
					return;
				}
			}
			else
			{
				HeroScript.instance.TargetArrow.SetActive(false);
				return;
			}
		}
		// Reached when hiding, or after a direction was chosen for showing.
		HeroScript.instance.TargetArrow.gameObject.SetActive(show);
	}

	/// <summary>
	/// Handles a click on an NPC and returns true when it accepted or delivered a task there.
	/// </summary>
	public bool IsNpcHasTask(int NpcId)
	{
		if(IsLevelMode())
		{
			// The visit counts first, so a visit task aimed at this NPC can turn finished and be
			// delivered in the same click when this NPC is also its delivery NPC.
			TaskTrigger(VISIT_NPC, NpcId, 1);
			if(GameDataScript.TaskStatus != HAS_ACCEPT)
			{
				if(NpcId == AcceptNpcId && GameDataScript.TaskStatus == NOT_ACCEPT)
				{
					AcceptTask();
					return true;
				}
				else if(NpcId == FinishNpcId)
				{
					FinishTask();
					return true;
				}
			}
		}
		return false;
	}

	public void TaskTrigger(int OpType, int Target, int Num)
	{
		if(IsLevelMode())
		{
			// Only the accepted task's own action type counts; other actions and statuses are
			// ignored.
			if(GameDataScript.TaskStatus == HAS_ACCEPT && OpType == TaskType)
			{
				// Counting types need a matching target and accumulate up to the maximum. The
				// other types complete on the first matching action, a visit only at the target NPC.
				if (OpType == GET_PROPS || OpType == KILL_MONSTER || OpType == SAVE_NPC || OpType == SELL_PROPS)
				{
					// The counter only grows for the configured target: target 3, max 5, count 4,
					// Num 2 gives 6, which finishes the task.
					if(GameDataScript.TaskTarget == Target)
					{
						GameDataScript.SetTaskTargetCur(GameDataScript.TaskTargetCur + Num);
						if(GameDataScript.TaskTargetCur >= GameDataScript.TaskTargetMax)
						{
							GameDataScript.SetTaskStatus(FINISH);
							BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
							BattleMap.instance.chapterLogShow.SetShow("complete");
						}
					}
				}
				else if (OpType != VISIT_NPC || GameDataScript.TaskTarget == Target)
				{
					GameDataScript.SetTaskStatus(FINISH);
					BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
					BattleMap.instance.chapterLogShow.SetShow("complete");
				}
				// For collect, kill and save tasks, a finished task with Backtoground above 0
				// starts the countdown and returns; otherwise the view refreshes when UI1 is
				// active.
				if (OpType == GET_PROPS || OpType == KILL_MONSTER || OpType == SAVE_NPC)
				{
					if(GameDataScript.TaskStatus == FINISH && ConfigData.Task[GameDataScript.TaskId].Backtoground > 0)
					{
						DelayTime = ConfigData.Task[GameDataScript.TaskId].Backtoground;
						ShowTaskTips(ConfigData.Task[GameDataScript.TaskId]);
						StartCoroutine(DoDelayBackToSurface());
						return;
					}
					if(GameControy.instance.UI1.activeInHierarchy)
						UpdataView();
				}
			}
		}
	}
	
	/// <summary>
	/// Runs once per second, rescheduling itself: while time is left and heroCurrentM is above 0,
	/// it shows the seconds left, with the full message on multiples of 5, and counts down. For
	/// Backtoground 6 it shows 6, then 5 with the full message, then 4 down to 1.
	/// </summary>
	private IEnumerator DoDelayBackToSurface()
	{
		yield return new WaitForSeconds(1);
		if(DelayTime > 0)
		{
			if(BattleMap.instance.heroCurrentM > 0)
			{
				if(DelayTime % 5 == 0)
				{
					BattleMap.ShowTips(DelayTime.ToString() + " 秒后回到地面！");
				}
				else
				{
					BattleMap.ShowTips(DelayTime.ToString());
				}
				
				DelayTime -= 1;
				StartCoroutine(DoDelayBackToSurface());
			}
			else
			{
				UpdataView();
			}
		}
		else
		{
			// At zero the game continues only if heroCurrentM is still above 0.
			if(BattleMap.instance.heroCurrentM > 0)
			{
					BattleMap.instance.GoOnGame();
			}
			if(GameControy.instance.UI1.activeInHierarchy)
				UpdataView();
		}
	}
	
	private void ShowTaskTips(Task taskCfg)
	{
		// "-1" marks an unknown status; nothing is written then, and SetColor passes "-1" through
		// unchanged.
		string msg = "-1";
		switch(GameDataScript.TaskStatus)
		{
			case NOT_ACCEPT:
				msg = SetColor(taskCfg.DescriptionBefore, Color.yellow);
				break;
			case HAS_ACCEPT:
				// Tasks with a maximum above 1 show progress, such as "(2/5)".
				if(GameDataScript.TaskTargetMax > 1)
				{
					msg = SetColor(taskCfg.Description + "(" + GameDataScript.TaskTargetCur + "/" + GameDataScript.TaskTargetMax + ")", Color.yellow);
				}
				else
				{
					msg = SetColor(taskCfg.Description, Color.yellow);
				}
				break;
			case FINISH:
				msg = SetColor(taskCfg.DescriptionAfter, Color.green);
				break;
		}
		
		if(msg != "-1")
		{
			m_value.TaskDec.text = msg;
			// All names are reset and the finger hidden first, so only one NPC stays highlighted.
			InitNpcName();
			// Before acceptance the accepting NPC is pointed at, after finishing the delivery NPC,
			// otherwise the NPC the action type needs.
			if(GameDataScript.TaskStatus == NOT_ACCEPT && AcceptNpcId > 0)
			{
				LightNpcColor(AcceptNpcId);
			}
			else if(GameDataScript.TaskStatus == FINISH && FinishNpcId > 0)
			{
				LightNpcColor(FinishNpcId);
			}
			else
			{
				switch (TaskType)
				{
				case VISIT_NPC:
					LightNpcColor(GameDataScript.TaskTarget);
					break;
				case SELL_PROPS:
					LightNpcColor(NPC_SR);
					break;
				case UPGRADE:
					LightNpcColor(NPC_GJ);
					break;
				case ENDLESS:
					LightNpcColor(NPC_MXJ);
					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// Moves the finger pointer to the NPC's button and colours its name yellow; ids without a
	/// case, such as NPC_EB or NPC_ZJ, change nothing.
	/// </summary>
	private void LightNpcColor(int NpcId)
	{
		switch (NpcId)
		{
			case NPC_CZ:
				UIEvent.instance.ShowNpcFinger(UIEvent.instance.cunZhang.transform.localPosition);
				// This NPC's name label is child 0; the others use child 1, matching InitNpcName.
				UIEvent.instance.cunZhang.transform.GetChild(0).GetComponent<UILabel>().text = SetColor(npcCzName, Color.yellow);
				break;
			case NPC_SR:
				UIEvent.instance.ShowNpcFinger(UIEvent.instance.businessman.transform.localPosition);
				UIEvent.instance.businessman.transform.GetChild(1).GetComponent<UILabel>().text = SetColor(npcSrName, Color.yellow);
				break;
			case NPC_GJ:
				UIEvent.instance.ShowNpcFinger(UIEvent.instance.Upgrade.transform.localPosition);
				UIEvent.instance.Upgrade.transform.GetChild(1).GetComponent<UILabel>().text = SetColor(npcGjName, Color.yellow);
				break;
			case NPC_MXJ:
				UIEvent.instance.ShowNpcFinger(UIEvent.instance.EndLess.transform.localPosition);
				UIEvent.instance.EndLess.transform.GetChild(1).GetComponent<UILabel>().text = SetColor(npcMxjName, Color.yellow);
				break;
			case NPC_NZJ:
				UIEvent.instance.ShowNpcFinger(UIEvent.instance.girl.transform.localPosition);
				UIEvent.instance.girl.transform.GetChild(1).GetComponent<UILabel>().text = SetColor(npcNzjName, Color.yellow);
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Caches the config names on first use, then writes plain names back to all five NPC labels
	/// and hides the finger.
	/// </summary>
	private void InitNpcName()
	{
		if (fristInit)
		{
			npcCzName = ConfigData.NPC[NPC_CZ].Name;
			npcSrName = ConfigData.NPC[NPC_SR].Name;
			npcGjName = ConfigData.NPC[NPC_GJ].Name;
			npcMxjName = ConfigData.NPC[NPC_MXJ].Name;
			npcNzjName = ConfigData.NPC[NPC_NZJ].Name;
			fristInit = false;
		}

		UIEvent.instance.cunZhang.transform.GetChild(0).GetComponent<UILabel>().text = npcCzName;
		UIEvent.instance.Upgrade.transform.GetChild(1).GetComponent<UILabel>().text = npcGjName;
		UIEvent.instance.EndLess.transform.GetChild(1).GetComponent<UILabel>().text = npcMxjName;
		UIEvent.instance.businessman.transform.GetChild(1).GetComponent<UILabel>().text = npcSrName;
		UIEvent.instance.girl.transform.GetChild(1).GetComponent<UILabel>().text = npcNzjName;
		UIEvent.instance.HideNpcFinger();
	}

	/// <summary>
	/// Refreshes NPC visibility with -1 as the id compared against the unlock ids.
	/// </summary>
	public void UnLockNpcShow()
	{
		UnLockNpcShow (-1);
	}

	public void UnLockNpcShow(int Opentask)
	{
		// An NPC is shown only once the task id is past its OpenTask: OpenTask 5 shows it from
		// task 6, and hides it at task 5.
		if(ConfigData.NPC[NPC_CZ].OpenTask < GameDataScript.TaskId)
		{
			UIEvent.instance.cunZhang.SetActive(true);
			if(ConfigData.NPC[NPC_CZ].OpenTask == Opentask)
			{
				BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
				BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.NPC[NPC_CZ].Name + " 解锁");
			}
		}
		else
		{
			UIEvent.instance.cunZhang.SetActive(false);
		}
		if(ConfigData.NPC[NPC_SR].OpenTask < GameDataScript.TaskId)
		{
			UIEvent.instance.businessman.SetActive(true);
			if(ConfigData.NPC[NPC_SR].OpenTask == Opentask)
			{
				BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
				BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.NPC[NPC_SR].Name + " 解锁");
			}
		}
		else
		{
			UIEvent.instance.businessman.SetActive(false);
		}
		if(ConfigData.NPC[NPC_GJ].OpenTask < GameDataScript.TaskId)
		{
			UIEvent.instance.Upgrade.SetActive(true);
			if(ConfigData.NPC[NPC_GJ].OpenTask == Opentask)
			{
				BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
				BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.NPC[NPC_GJ].Name + " 解锁");
			}
		}
		else
		{
			UIEvent.instance.Upgrade.SetActive(false);
		}
		if(ConfigData.NPC[NPC_MXJ].OpenTask < GameDataScript.TaskId)
		{
			UIEvent.instance.EndLess.SetActive(true);
			if(ConfigData.NPC[NPC_MXJ].OpenTask == Opentask)
			{
				BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
				BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.NPC[NPC_MXJ].Name + " 解锁");
				// Unlocking this NPC also raises its hint flag, shown by CheckHintShow.
				GameDataScript.MxjHint = true;
			}
		}
		else
		{
			UIEvent.instance.EndLess.SetActive(false);
		}
		if(ConfigData.NPC[NPC_NZJ].OpenTask < GameDataScript.TaskId)
		{
			UIEvent.instance.girl.SetActive(true);
			if(ConfigData.NPC[NPC_NZJ].OpenTask == Opentask)
			{
				BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
				BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.NPC[NPC_NZJ].Name + " 解锁");
			}
		}
		else
		{
			UIEvent.instance.girl.SetActive(false);
		}
		// Upgrade entries are only announced here; each unlock raises GjHint.
		if(ConfigData.grow[GrowScript.OXYGEN].UnlockTask == Opentask)
		{
			BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
			BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.grow[GrowScript.OXYGEN].Name + " 解锁");
			GameDataScript.GjHint = true;
		}
		if(ConfigData.grow[GrowScript.DEFEND].UnlockTask == Opentask)
		{
			BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
			BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.grow[GrowScript.DEFEND].Name + " 解锁");
			GameDataScript.GjHint = true;
		}
		if(ConfigData.grow[GrowScript.DUG].UnlockTask == Opentask)
		{
			BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
			BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.grow[GrowScript.DUG].Name + " 解锁");
			GameDataScript.GjHint = true;
		}
		if(ConfigData.grow[GrowScript.BAG].UnlockTask == Opentask)
		{
			BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
			BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.grow[GrowScript.BAG].Name + " 解锁");
			GameDataScript.GjHint = true;
		}
		if(ConfigData.grow[GrowScript.FLY].UnlockTask == Opentask)
		{
			BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
			BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.grow[GrowScript.FLY].Name + " 解锁");
			GameDataScript.GjHint = true;
		}
		if(ConfigData.grow[GrowScript.SHOES].UnlockTask == Opentask)
		{
			BattleMap.instance.chapterLogShow.gameObject.SetActive(true);
			BattleMap.instance.chapterLogShow.SetLabelShow(ConfigData.grow[GrowScript.SHOES].Name + " 解锁");
			GameDataScript.GjHint = true;
		}
		
		// The hint badges depend on the visibility set above, so this runs last.
		CheckHintShow();
	}
	
	/// <summary>
	/// Toggles the badge at child 2 of each visible NPC: the trader's while MineList has items, the
	/// others from their hint flags.
	/// </summary>
	public void CheckHintShow()
	{
		if(UIEvent.instance.businessman.activeInHierarchy)
		{
			bool isShow = GameDataScript.MineList.Count > 0 ? true : false;
			UIEvent.instance.businessman.transform.GetChild(2).gameObject.SetActive(isShow);
		}
		if(UIEvent.instance.Upgrade.activeInHierarchy)
		{
			UIEvent.instance.Upgrade.transform.GetChild(2).gameObject.SetActive(GameDataScript.GjHint);
		}
		if(UIEvent.instance.EndLess.activeInHierarchy)
		{
			UIEvent.instance.EndLess.transform.GetChild(2).gameObject.SetActive(GameDataScript.MxjHint);
		}
		if(UIEvent.instance.girl.activeInHierarchy)
		{
			UIEvent.instance.girl.transform.GetChild(2).gameObject.SetActive(GameDataScript.NzjHint);
		}
	}
	
	/// <summary>
	/// Wraps the text in colour markup of the form "[hex]text[-]" for UILabel; "-1" is returned
	/// unchanged so ShowTaskTips can still detect it.
	/// </summary>
	public string SetColor(string inStr, Color c)
	{
		if (inStr != "-1")
		{
			return "[" + c.ToHexStringRGB() + "]" + inStr + "[-]";
		}
		return inStr;
	}
}
