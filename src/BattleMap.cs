/*
 * Runs one grid-based digging map as a singleton component: it restores and saves progress through
 * PlayerPrefs, builds the level grid from tab-separated text, places pooled tiles, goods and
 * monsters, and keeps only the tiles near the camera active. A game starts through
 * FirstBeginLevelGame or FirstBeginEndlessGame, which call BeginGameLevel; that clears old
 * monsters and markers, picks the map text, sets map_width and map_height, then calls LoadMap and
 * LoadHero in that order. While gamePlaying is true and gameStop is false, Update ticks the
 * endless timer and calls JudgeNeedUpdateShowMap, which calls ShowMap whenever the camera enters a
 * new cell. Each cell value carries a soil id in value/1000 and an item id in value%1000, whose
 * hundreds digit chooses goods (2 or 4) or a monster (3). The static size and coordinate members
 * are shared by every caller of the conversion helpers, so they follow whichever level was loaded
 * last.
 */
using UnityEngine;
using System.Collections.Generic;



public class BattleMap : MonoBehaviour
{
	/// <summary>
	/// Start loads a prefab from Resources for each of these that was left unassigned.
	/// </summary>
	public GameObject tipsPrefab;
	public GameObject terrainPrefab;
	public GameObject Bomb1Prefab;
	public GameObject Bomb2Prefab;
	public GameObject Bomb3Prefab;
	public GameObject TNTPrefab;
	public GameObject MapGoodsPrefab;
	public GameObject TargetPrefab;
	
	/// <summary>
	/// Set in Awake; the static ShowTips overloads and other scripts reach the map through it.
	/// </summary>
	public static BattleMap instance;
	
	/// <summary>
	/// Map bounds in local coordinates, computed by LoadMap from the cell centres shifted by half a
	/// tile. For a 60 by 40 map with 84-unit tiles: begin_x_point 42, end_x_point 4998, end_y_point
	/// -42, begin_y_point -3318.
	/// </summary>
	public static float begin_x_point;
	public static float begin_y_point;
	public static float end_x_point;
	public static float end_y_point;
	
	
	public GameType gameType;
	public GameSate gameState;
	
	/// <summary>
	/// In level mode this is read from PlayerPrefs by BeginGameLevel; in endless mode it is the
	/// floor number, raised by one in NextLevel.
	/// </summary>
	public int levelID;
	public Level level;
	
	/// <summary>
	/// Prefabs loaded once per monster ID by LoadMap and kept for later levels.
	/// </summary>
	public Dictionary<int,GameObject> monsterPrefab = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// Indexed [column,row] with row 0 at the top and rows growing downward; replaced with a new
	/// array on every LoadMap.
	/// </summary>
	public int[,] mapData;
	/// <summary>
	/// Tile components, indexed like mapData; pooled objects are rebound into a fresh array on
	/// every LoadMap.
	/// </summary>
	public MapItemBox[,] mapItemArray;
	/// <summary>
	/// One entry per map row; ShowMap activates or hides the whole list of a row together, and
	/// Clear destroys its contents.
	/// </summary>
	public MonsterList[] monsterList;
	/// <summary>
	/// Tile pool reused by index on each LoadMap; EndGameLavel destroys the tiles and empties it.
	/// </summary>
	public List<MapItemBox> cacheMapObject = new List<MapItemBox>();
	/// <summary>
	/// Goods pool reused by index on each LoadMap; goods are parented to tiles, so they are
	/// destroyed together with them.
	/// </summary>
	public List<GameObject> cacheGoodsObject = new List<GameObject>();
	/// <summary>
	/// Target markers made by LoadMap; Clear destroys them so reused goods do not keep an old
	/// marker.
	/// </summary>
	public List<GameObject> cacheTargetObject = new List<GameObject>();
	public HeroScript heroScript;
	
	
	public UISprite heroOxygen;
	public UISprite heroBlood;
	public UILabel heroM ;
	/// <summary>
	/// Depth shown on heroM, recomputed by ShowMap from the camera row.
	/// </summary>
	public int heroCurrentM;
	public GameOver gameOverPanelScript;
	public BossBlood bossBlood ;
	
	public GameObject villageObject;
	public GameObject backGroundObject;
	
	/// <summary>
	/// Update does nothing unless gamePlaying is true and gameStop is false.
	/// </summary>
	public bool gamePlaying;
	public bool beforeGamePlaying;
	public bool gameStop;
	
	public float map_father_x_begin = 24;
	public float map_father_y_begin = - 100;
	
	
	
	/// <summary>
	/// Tolerance used by PositionToCoordinateLeftRightYY and PositionToCoordinateUpDownXX: within
	/// 12 units of a cell centre only that cell is checked.
	/// </summary>
	public static float widthBoxColliderLimit = 12f;//碰撞范围
	public static float heightBoxColliderLimit = 12f;//碰撞范围
	

	/// <summary>
	/// LoadMap resets both sizes to 84 before building a map.
	/// </summary>
	public static float box_width = 84;//地块宽
	public static float box_height = 84 ;//地块高
	/// <summary>
	/// Replaced per level by BeginGameLevel: from the level config in level mode, 16 by 120 in
	/// endless mode.
	/// </summary>
	public static int map_width = 60;//地图宽块数
	public static int map_height = 40;//地图高块数
	
	/// <summary>
	/// Last camera cell handled by ShowMap; -1 makes the next JudgeNeedUpdateShowMap redraw the
	/// window.
	/// </summary>
	public int x_coordinate_old = -1;
	public int y_coordinate_old = -1;
	
	/// <summary>
	/// Half-size of the active window: 12 columns and 10 rows either side of the camera cell, so at
	/// most 25 by 21 tiles are active.
	/// </summary>
	private int show_x_dis = 12;
	private int show_y_dis = 10;
	
	public ChapterLogShow chapterLogShow;
	public HeroHeart heroHeart;
	
	//endless 
	public float endLessTimerMax = 60;
	private float endLessTimerAdd = 40;
	/// <summary>
	/// Counts down by 0.1 every 0.1 seconds in Update, so 60 lasts about a minute;
	/// TimerForEndLessInit sets it when each endless floor begins.
	/// </summary>
	public float endLessTimerCurrent = 60;
	/// <summary>
	/// Time left before the next 0.1 step; Update reloads it to 0.1 instead of carrying overshoot,
	/// so at most one step happens per frame.
	/// </summary>
	private float endLessTimerGap = 1;
	
	/// <summary>
	/// Runs before any Start, so other components' Start methods can already use
	/// BattleMap.instance.
	/// </summary>
	private void Awake()
    {
        instance = this;
    }
    
    void Start()
	{
		if (terrainPrefab == null ) 
		{
			terrainPrefab = (GameObject)Resources.Load("MapItem");
		}
		if (tipsPrefab == null) 
		{
			tipsPrefab = (GameObject)Resources.Load("ShowTips");
		}
		if (Bomb1Prefab == null) 
		{
			Bomb1Prefab = (GameObject)Resources.Load("Effector/Prefab/Bomb1");
		}
		if (Bomb2Prefab == null) 
		{
			Bomb2Prefab = (GameObject)Resources.Load("Effector/Prefab/Bomb2");
		}
		if (Bomb3Prefab == null) 
		{
			Bomb3Prefab = (GameObject)Resources.Load("Effector/Prefab/Bomb3");
		}
		if (TNTPrefab == null) 
		{
			TNTPrefab = (GameObject)Resources.Load("Effector/Prefab/TNTPrefab");
		}
		if (MapGoodsPrefab == null) 
		{
			MapGoodsPrefab = (GameObject)Resources.Load("MapGoods");
		}
		if (TargetPrefab == null) 
		{
			TargetPrefab = (GameObject)Resources.Load("Effector/Prefab/Finger");
		}
	}
	
	
	/// <summary>
	/// Wipes every PlayerPrefs key, including the "die" flag and the saved map, then asks
	/// RankScript to delete its saved records.
	/// </summary>
	public void ClearOldGame()
	{
		PlayerPrefs.DeleteAll ();
		
		PlayerPrefs.DeleteKey ("Money");
		PlayerPrefs.DeleteKey ("Daimond");
		PlayerPrefs.DeleteKey ("BagCellMax");
		PlayerPrefs.DeleteKey ("MineCellMax");
		PlayerPrefs.DeleteKey ("OxygenLv");
		PlayerPrefs.DeleteKey ("DefendLv");
		PlayerPrefs.DeleteKey ("DugLv");
		PlayerPrefs.DeleteKey ("FlyLv");
		PlayerPrefs.DeleteKey ("ShoesLv");
		PlayerPrefs.DeleteKey ("BagLv");
		PlayerPrefs.DeleteKey ("TaskId");
		PlayerPrefs.DeleteKey ("TaskStatus");
		PlayerPrefs.DeleteKey ("TaskTarget");
		PlayerPrefs.DeleteKey ("TaskTargetCur");
		PlayerPrefs.DeleteKey ("TaskTargetMax");
		PlayerPrefs.DeleteKey ("Story");
		PlayerPrefs.DeleteKey ("Version");
		
		PlayerPrefs.DeleteKey ("PropsList");
		PlayerPrefs.DeleteKey ("MineList");
		PlayerPrefs.DeleteKey("UseList");
		
		PlayerPrefs.DeleteKey ("TrophyCurrentValue");
		PlayerPrefs.DeleteKey ("TrophyCurrentLv");
		PlayerPrefs.DeleteKey ("TrophyCurrentLvFinish");
		
		PlayerPrefs.DeleteKey ("FristGetProps");

		
		PlayerPrefs.DeleteKey ("endLess");
		
		PlayerPrefs.DeleteKey ("levelID");
		PlayerPrefs.DeleteKey ("levelMap");
		PlayerPrefs.DeleteKey ("levelMax");

		PlayerPrefs.DeleteKey ("RankGroup");
		RankScript.Instance.DelAllRecordsSave();
		
	}
	
	/// <summary>
	/// Writes GameDataScript state, the level ID and the current map to PlayerPrefs; mapData must
	/// hold a loaded map, since the map is read with the current map_width and map_height.
	/// </summary>
	public void SaveGame()
	{
		
		
		PlayerPrefs.SetInt ("Money",GameDataScript.Money);
		PlayerPrefs.SetInt ("Daimond",GameDataScript.Daimond);
		PlayerPrefs.SetInt ("BagCellMax",GameDataScript.BagCellMax);
		PlayerPrefs.SetInt ("MineCellMax",GameDataScript.MineCellMax);
		PlayerPrefs.SetInt ("OxygenLv",GameDataScript.OxygenLv);
		PlayerPrefs.SetInt ("DefendLv",GameDataScript.DefendLv);
		PlayerPrefs.SetInt ("DugLv",GameDataScript.DugLv);
		PlayerPrefs.SetInt ("FlyLv",GameDataScript.FlyLv);
		PlayerPrefs.SetInt ("ShoesLv",GameDataScript.ShoesLv);
		PlayerPrefs.SetInt ("BagLv",GameDataScript.BagLv);
		PlayerPrefs.SetInt ("TaskId",GameDataScript.TaskId);
		PlayerPrefs.SetInt ("TaskStatus",GameDataScript.TaskStatus);
		PlayerPrefs.SetInt ("TaskTarget",GameDataScript.TaskTarget);
		PlayerPrefs.SetInt ("TaskTargetCur",GameDataScript.TaskTargetCur);
		PlayerPrefs.SetInt ("TaskTargetMax",GameDataScript.TaskTargetMax);
		
		PlayerPrefs.SetInt ("Story",GameDataScript.Story);
		
		PlayerPrefs.SetString("Version", Application.version);
		
		
		// Dictionaries are stored as "key:value;" pairs, so {3:5, 7:1} becomes "3:5;7:1;", the
		// format FirstBeginLevelGame splits back.
		string str_propsList = string.Empty;
		foreach (int key in GameDataScript.PropsList.Keys)
		{
			str_propsList = str_propsList + key + ":" + GameDataScript.PropsList[key] + ";";
		}
		PlayerPrefs.SetString("PropsList", str_propsList);
		
		
		string str_mineList = string.Empty;
		foreach (int key in GameDataScript.MineList.Keys)
		{
			str_mineList = str_mineList + key + ":" + GameDataScript.MineList[key] + ";";
		}
		PlayerPrefs.SetString("MineList", str_mineList);
		
		
		string str_UseList = string.Empty;
		foreach (int key in GameDataScript.UseList.Keys)
		{
			str_UseList = str_UseList + key + ":" + GameDataScript.UseList[key] + ";";
		}
		PlayerPrefs.SetString("UseList", str_UseList);
		
		
		
		//#### trophy
		string trophyCurrentValue = string.Empty;
		foreach (int key in GameDataScript.TrophyCurrentValue.Keys)
		{
			trophyCurrentValue = trophyCurrentValue + key + ":" + GameDataScript.TrophyCurrentValue[key] + ";";
		}
		PlayerPrefs.SetString("TrophyCurrentValue", trophyCurrentValue);
		
		string trophyCurrentLv = string.Empty;
		foreach (int key in GameDataScript.TrophyCurrentLv.Keys)
		{
			trophyCurrentLv = trophyCurrentLv + key + ":" + GameDataScript.TrophyCurrentLv[key] + ";";
		}
		PlayerPrefs.SetString("TrophyCurrentLv", trophyCurrentLv);
		
		string trophyCurrentLvFinish = string.Empty;
		foreach (int key in GameDataScript.TrophyCurrentLvFinish.Keys)
		{
			trophyCurrentLvFinish = trophyCurrentLvFinish + key + ":" + GameDataScript.TrophyCurrentLvFinish[key] + ";";
		}
		PlayerPrefs.SetString("TrophyCurrentLvFinish", trophyCurrentLvFinish);
		
		// Stored as "id;" entries; the trailing empty entry is skipped on load.
		string strFristGetPropsId = string.Empty;
		foreach (int id in GameDataScript.FristGetProps)
		{
			strFristGetPropsId = strFristGetPropsId + id + ";";
		}
		PlayerPrefs.SetString("FristGetProps",strFristGetPropsId );
		
		
		//#####
		
		PlayerPrefs.SetInt ("levelID",levelID);
		
		
		//保存地图数据
		string strLevel = string.Empty;
		// Written row by row with a tab after each value and a newline after each row, the shape
		// LoadMap splits on.
		for(int j = 0;j < map_height;j++)
		{
			for (int i = 0;i<map_width;i++) {
				strLevel = strLevel + mapData[i,j].ToString()+"\t";
			}
			strLevel = strLevel + "\n";
		}
		PlayerPrefs.SetString("levelMap", strLevel);
		
	}
	
	
	/// <summary>
	/// Passes 1; in endless mode the argument is ignored.
	/// </summary>
	public void NextLevel()
	{
		NextLevel (1);
	}
	
	/// <summary>
	/// In level mode an unknown ID falls back to 1, the saved map is emptied so BeginGameLevel
	/// loads the default text, and SaveGame then stores the new map. BeginGameLevel only keeps the
	/// ID if it matches the current task's level, otherwise it loads the task's level. In endless
	/// mode the floor number rises by one.
	/// </summary>
	public void NextLevel(int LevelId)
	{
		if (gameType == GameType.levelMode) 
		{
			if (!ConfigData.level.ContainsKey(LevelId)) 
			{
				LevelId = 1;
			}
			PlayerPrefs.SetInt ("levelID",LevelId);
			//清空版本里面的地图
			PlayerPrefs.SetString("levelMap", string.Empty);
			
			BeginGameLevel();

			SaveGame();
		}
		else if(gameType == GameType.EndlessMode)
		{
			levelID ++;
			BeginGameLevel();
		}
		
	}
	
	
	
	/// <summary>
	/// Restores all saved state, with defaults for a new save (bag and mine cells 12, equipment
	/// levels 1, task 1, task target -1, version "1"), then starts the level, the heart display and
	/// the NPC unlock in that order.
	/// </summary>
	public void FirstBeginLevelGame()
	{
		
		GameDataScript.SetMoney(PlayerPrefs.GetInt ("Money",0));
		GameDataScript.SetDaimond(PlayerPrefs.GetInt ("Daimond",0));
		GameDataScript.SetBagCellMax(PlayerPrefs.GetInt ("BagCellMax",12));
		GameDataScript.SetMineCellMax(PlayerPrefs.GetInt ("MineCellMax",12));
		
		
		
		GameDataScript.SetOxygenLv(PlayerPrefs.GetInt ("OxygenLv",1));
		GameDataScript.SetDefendLv(PlayerPrefs.GetInt ("DefendLv",1));
		GameDataScript.SetDugLv(PlayerPrefs.GetInt ("DugLv",1));
		GameDataScript.SetFlyLv(PlayerPrefs.GetInt ("FlyLv",1));
		GameDataScript.SetShoesLv(PlayerPrefs.GetInt ("ShoesLv",1));
		GameDataScript.SetBagLv(PlayerPrefs.GetInt ("BagLv",1));
		
		GameDataScript.SetTaskId(PlayerPrefs.GetInt ("TaskId",1));
		GameDataScript.SetTaskStatus(PlayerPrefs.GetInt ("TaskStatus",0));
		GameDataScript.SetTaskTarget(PlayerPrefs.GetInt ("TaskTarget",-1));
		GameDataScript.SetTaskTargetCur(PlayerPrefs.GetInt ("TaskTargetCur",0));
		GameDataScript.SetTaskTargetMax(PlayerPrefs.GetInt ("TaskTargetMax",0));
		
		GameDataScript.SetStory(PlayerPrefs.GetInt ("Story",0));
		
		
		GameDataScript.SetVersion(PlayerPrefs.GetString("Version", "1"));
		
		
		GameDataScript.PropsList.Clear();
		string str_PropsList = PlayerPrefs.GetString("PropsList");
		
		// Split leaves an empty last entry after the final ';'; the Contains(":") check skips it.
		// A malformed number makes int.Parse throw, and a repeated key makes Add throw.
		string[] PropsAll = str_PropsList.Split(';');
		
		for (int i = 0; i < PropsAll.Length; i++) 
		{
			if (PropsAll[i].Contains(":")) 
			{
				string[] PropsKeyValue = PropsAll[i].Split(':');
				GameDataScript.PropsList.Add(int.Parse(PropsKeyValue[0]),int.Parse(PropsKeyValue[1]));
			}
		}
		
		GameDataScript.MineList.Clear();
		string str_MineList = PlayerPrefs.GetString("MineList");
		
		string[] MineAll = str_MineList.Split(';');
		
		for (int i = 0; i < MineAll.Length; i++) 
		{
			if (MineAll[i].Contains(":")) 
			{
				string[] MineKeyValue = MineAll[i].Split(':');
				GameDataScript.MineList.Add(int.Parse(MineKeyValue[0]),int.Parse(MineKeyValue[1]));
			}
		}
		
		
		GameDataScript.UseList.Clear();
		string str_UseList = PlayerPrefs.GetString("UseList");
		
		string[] UseAll = str_UseList.Split(';');
		
		for (int i = 0; i < UseAll.Length; i++) 
		{
			if (UseAll[i].Contains(":")) 
			{
				string[] UseKeyValue = UseAll[i].Split(':');
				GameDataScript.UseList.Add(int.Parse(UseKeyValue[0]),int.Parse(UseKeyValue[1]));
			}
		}
		
		//#### trophy
		GameDataScript.TrophyCurrentValue.Clear();
		string str_TrophyCurrentValue = PlayerPrefs.GetString("TrophyCurrentValue");
		
		string[] TrophyCurrentValueAll = str_TrophyCurrentValue.Split(';');
		
		for (int i = 0; i < TrophyCurrentValueAll.Length; i++) 
		{
			if (TrophyCurrentValueAll[i].Contains(":")) 
			{
				string[] trophyValue = TrophyCurrentValueAll[i].Split(':');
				GameDataScript.TrophyCurrentValue.Add(int.Parse(trophyValue[0]),int.Parse(trophyValue[1]));
			}
		}
		
		GameDataScript.TrophyCurrentLv.Clear();
		string str_TrophyCurrentLv = PlayerPrefs.GetString("TrophyCurrentLv");
		
		string[] TrophyCurrentLvAll = str_TrophyCurrentLv.Split(';');
		
		for (int i = 0; i < TrophyCurrentLvAll.Length; i++) 
		{
			if (TrophyCurrentLvAll[i].Contains(":")) 
			{
				string[] trophyLv = TrophyCurrentLvAll[i].Split(':');
				GameDataScript.TrophyCurrentLv.Add(int.Parse(trophyLv[0]),int.Parse(trophyLv[1]));
			}
		}
		
		GameDataScript.TrophyCurrentLvFinish.Clear();
		string str_TrophyCurrentLvFinish = PlayerPrefs.GetString("TrophyCurrentLvFinish");
		
		string[] TrophyCurrentLvFinishAll = str_TrophyCurrentLvFinish.Split(';');
		
		for (int i = 0; i < TrophyCurrentLvFinishAll.Length; i++) 
		{
			if (TrophyCurrentLvFinishAll[i].Contains(":")) 
			{
				string[] trophyLvSuccess = TrophyCurrentLvFinishAll[i].Split(':');
				GameDataScript.TrophyCurrentLvFinish.Add(int.Parse(trophyLvSuccess[0]),int.Parse(trophyLvSuccess[1]));
			}
		}

		
		// Empty entries are turned into 0 and only IDs above 0 are kept.
		GameDataScript.FristGetProps.Clear();
		string str_FristGetProps = PlayerPrefs.GetString("FristGetProps");
		string[] FristGetPropsIds = str_FristGetProps.Split(';');
		foreach (string idstr in FristGetPropsIds) 
		{
			int idvalue;
			if (idstr != string.Empty) 
			{
				idvalue = int.Parse(idstr);
			}
			else
			{
				idvalue = 0;
			}
			if (idvalue > 0) 
			{
				GameDataScript.FristGetProps.Add(idvalue);
			}
		}
		
		
		
		
		
		BeginGameLevel ();
		heroHeart.StartData ();
		TaskScript.Instance.UnLockNpcShow ();
		
	}
	
	/// <summary>
	/// Floor 1 makes the 20 carried-over rows at the top of the endless map all -1.
	/// </summary>
	public void FirstBeginEndlessGame()
	{
		gameType = GameType.EndlessMode;
		levelID = 1;

		BeginGameLevel();
	}
	
	
	
	/// <summary>
	/// Resets the state, picks the map text for the mode, sets the map size, loads the map and
	/// hero, and switches the UI for the mode.
	/// </summary>
	public void BeginGameLevel()
	{
		gameState = GameSate.common;
		
		Clear();
		
		string LevelString = string.Empty;
		
		if ( gameType == GameType.levelMode)
		{
			// A missing key gives 0, which goes to the level-1 branch if the config has no such
			// level.
			levelID = PlayerPrefs.GetInt("levelID");
			
			if (ConfigData.level.ContainsKey(levelID)) 
			{
				// The saved map is used only for the level of the current task, and only when it
				// is not empty and was saved by the same application version; otherwise the
				// default text from Resources is used and the version is updated.
				if (levelID == ConfigData.Task[GameDataScript.TaskId].LevelID) 
				{
					level =  ConfigData.level[levelID];
					LevelString = PlayerPrefs.GetString("levelMap");
					if(LevelString == string.Empty || Application.version != GameDataScript.Version)
					{
						//从默认的地图读取
						TextAsset txt = Resources.Load("LevelData/"+level.name) as TextAsset;
						LevelString = txt.text;
						
						GameDataScript.SetVersion(Application.version);
					}
				}
				else
				{
					Debug.Log("error current mapId not the task cfg mapId");
					levelID = ConfigData.Task[GameDataScript.TaskId].LevelID;
					level = ConfigData.level[levelID];
					TextAsset txt = Resources.Load("LevelData/"+level.name) as TextAsset;
					LevelString = txt.text;
				}
			}
			else
			{
				levelID = 1;
				level =  ConfigData.level[levelID];
				TextAsset txt = Resources.Load("LevelData/"+level.name) as TextAsset;
				LevelString = txt.text;
			}
			
			// The text must have at least map_height lines; a short row only logs from LoadMap,
			// but a missing line throws there.
			map_width = level.width;
			map_height = level.height;
			
			GameControy.instance.chapter.text = level.brief;
			
			heroHeart.gameObject.SetActive(true);
		}
		else
		{
			//读取地图数据
			TextAsset txt = Resources.Load(RandomEndLessMapPath()) as TextAsset;
			
			//init timer
			TimerForEndLessInit();
			
			
			LevelString = txt.text;
			
			
			// Builds the top 20 rows from the previous floor: j = 19 copies old row 100 and j = 0
			// copies old row 119, using the old map_height of 120. A value of -1 gives soil id 0
			// and item id -1 under C# truncating division, so no goods or monster is placed there.
			string strLevel = string.Empty;
			for(int j = 19;j >= 0 ;j--)
			{
				for (int i = 0;i < 16;i++) 
				{
					string str = "-1";
					if(levelID == 1)
					{
						str = "-1";
					}
					else
					{
						str = mapData[i,map_height - 1 - j].ToString()+"";
					}
					//last column
					if(i == 15 )
					{
						strLevel = strLevel + str+"\n";
					}
					else
					{
						strLevel = strLevel + str+"\t";
					}
					
				}
				
			}
			// The carried rows come first, so the chunk's first line becomes row 20.
			LevelString = strLevel + LevelString;
			
			map_width = 16;
			map_height = 120;
			
			//clear the chapter description
			GameControy.instance.chapter.text = string.Empty;
			
			heroHeart.gameObject.SetActive(false);
		}
		
		// LoadHero resets the remembered camera cell, so the next Update activates the window
		// around the new start cell.
		LoadMap(LevelString);
		LoadHero ();
		
		gameStop = false;
		
		if (gameType == GameType.levelMode)
		{
			UIEvent.instance.close.gameObject.SetActive(true);
			UIEvent.instance.endLessFloor.gameObject.SetActive(false);
			
			chapterLogShow.gameObject.SetActive (true);
			chapterLogShow.SetLabelShowDelay (level.brief, 2f);
		} 
		else
		{
			chapterLogShow.gameObject.SetActive (true);
			// Both labels are queued with no delay.
			chapterLogShow.SetLabelShowDelay ("无尽关卡", 0f);
			chapterLogShow.SetLabelShowDelay ("Go Go Go！", 0f);
			
			UIEvent.instance.close.gameObject.SetActive(false);
			UIEvent.instance.endLessFloor.gameObject.SetActive(true);
		} 
	}
	
	
	private int LastRand;
	
	/// <summary>
	/// Random.Range with int bounds gives 1 to 3. A repeat of the last draw is shifted 1 to 2, 2 to
	/// 3 and 3 to 1, so the same folder never comes twice in a row; LastRand starts at 0, so the
	/// first draw is kept. The file index is levelID % 20, so floor 20 uses file 0 and floor 21
	/// uses file 1.
	/// </summary>
	private string RandomEndLessMapPath()
	{
		int rand = Random.Range (1,4);
		
		if(rand == LastRand)
		{
			rand = (rand + 1) % 3;
			if(rand == 0)
			{
				rand = 3;
			}
		}
		
		LastRand = rand;
		
		switch (rand) 
		{
		case 1:
			return  ("LevelData/endless/a/" + levelID % 20);
		case 2:
			return ("LevelData/endless/b/" + levelID % 20);
		case 3:
			return  ("LevelData/endless/c/" + levelID % 20);
		default:
			return  ("LevelData/endless/a/" + levelID % 20);
		}
	}
	
	/// <summary>
	/// Floor 1 starts full. Later floors add 60 / (floor - 1)^0.2 to what is left, capped at
	/// endLessTimerMax: floor 2 adds 60, floor 33 adds 60 / 2 = 30.
	/// </summary>
	private void TimerForEndLessInit()
	{
		HeroScript.instance.AttackByProps (219, true);

		if (levelID == 1) 
		{
			endLessTimerCurrent = endLessTimerMax;
		} 
		else 
		{
			float radio = Mathf.Pow (levelID - 1, 0.2f);
			float timerTemp = 60 / radio;
			endLessTimerCurrent = Mathf.Min(endLessTimerMax,timerTemp + endLessTimerCurrent);

		}
	}
	
	
	/// <summary>
	/// Puts the hero back at the level start cell (18, 7), marks the death in PlayerPrefs under
	/// "die" and on the hero, and clears the remembered camera cell so the map window is redrawn.
	/// </summary>
	public void DieToTop()
	{
		x_coordinate_old = -1;
		y_coordinate_old = -1;
		
		Vector3 v3 = SetPosition (18, 7);
		heroScript.gameObject.transform.localPosition = v3;
		heroScript.gameObject.SetActive (true);

		
		heroHeart.gameObject.SetActive(true);
		
		PlayerPrefs.SetInt("die",1);
		
		heroScript.isDie = true;
	}
	
	/// <summary>
	/// Clears the "die" flag and places the hero again; in level mode LoadHero also calls
	/// heroScript.Init.
	/// </summary>
	public void GoOnGame()
	{
		PlayerPrefs.SetInt("die",0);
		
		LoadHero ();
		gameStop = false;
		gameState = GameSate.common;
	}
	
	/// <summary>
	/// The loops use the current map_width and map_height, so this must run before the next level
	/// changes them.
	/// </summary>
	public void EndGameLavel()
	{
		mapData = null;
		
		
		
		for (int i = 0; i < map_width; i++) 
		{
			for (int j = 0; j < map_height; j++) 
			{
				if(mapItemArray[i,j] != null)
				Destroy(mapItemArray[i,j].gameObject);
			}
		}
		// The tiles and the goods under them are gone, so LoadMap must not reuse them.
		cacheMapObject.Clear();
		cacheGoodsObject.Clear();
		gamePlaying = false;
	}
	
	// Update is called once per frame
	float calGap;
	/// <summary>
	/// The timer ticks in both modes, clamps at 0 and sets the endless bar to current/max; the map
	/// window and the oxygen and blood bars are refreshed on every active frame.
	/// </summary>
	void Update()
	{
		if (gamePlaying && !gameStop) 
		{
			//计时器
			if (endLessTimerGap <= 0) 
			{
				endLessTimerCurrent -= 0.1f;
				if(endLessTimerCurrent < 0)
				{
					endLessTimerCurrent = 0;
				}
				UIEvent.instance.endLessFloor.value = endLessTimerCurrent / endLessTimerMax;
				endLessTimerGap = 0.1f;
			}
			else
			{
				endLessTimerGap -= Time.deltaTime;
			}
			//		update map
			JudgeNeedUpdateShowMap();
			
			
			//		update ui
			heroOxygen.fillAmount = heroScript.GetOxygenPercent();
			heroBlood.fillAmount = heroScript.GetBloodPercent();
		}
	}
	
	
	
	
	/// <summary>
	/// Level mode starts at cell (18, 7), resets the hero and moves the village to the hero's x;
	/// endless mode starts at (8, 14), hides the village and background, and resets the run totals.
	/// endLessOldHistory is -1 when no endless record was saved.
	/// </summary>
	public void LoadHero()
	{
		x_coordinate_old = -1;
		y_coordinate_old = -1;
		Vector3 v3;
		if(gameType == GameType.levelMode)
		{
			v3 = SetPosition(18 ,7);
			heroScript.animator.Play ("Idle");
		}
		else
		{
			v3 = SetPosition (8 ,14 );
		}
		
		heroScript.transform.localPosition = v3;
		heroScript.gameObject.SetActive(true);
		
		//初始化主角数据
		if(gameType == GameType.levelMode)
		{
			heroScript.Init();
			backGroundObject.SetActive(true);
			villageObject.SetActive(true);
			
			villageObject.transform.localPosition = new Vector3(v3.x,villageObject.transform.localPosition.y,0);
		}
		else
		{
			backGroundObject.SetActive(false);
			villageObject.SetActive(false);
			
			heroScript.endLessM = 0;
			heroScript.endLessDiamond = 0;
			heroScript.endLessGold = 0;
			heroScript.endlessExceedHistoric = true;
			heroScript.endLessOldHistory = PlayerPrefs.GetInt("endLess",-1);
		}
	}
	
	/// <summary>
	/// Destroys the monsters held in each row list and every target marker before a map is rebuilt.
	/// </summary>
	public void Clear()
	{
		if (monsterList != null) 
		{
			for (int i = 0; i < monsterList.Length; i++) 
			{
				if(monsterList[i].monsterList != null)
				{
					for (int k = 0;k < monsterList[i].monsterList.Count; k ++) 
					{
						if(monsterList[i].monsterList[k] != null)
						Destroy(monsterList[i].monsterList[k]);
					}
				}
				monsterList[i].monsterList.Clear();
			}
		}
		
		
		if (cacheTargetObject != null) 
		{
			foreach (GameObject go in cacheTargetObject) 
			{
				Destroy(go);
			}
			cacheTargetObject.Clear();
		}
	}
	
	/// <summary>
	/// Parses the text into mapData, binds pooled tiles to cells, places goods and monsters, hides
	/// every tile until ShowMap, and then sets corner sprites.
	/// </summary>
	public void LoadMap(string mapStr)
	{
		box_width = 84;
		box_height = 84;
		
		Vector3 beginPoint = SetPosition (0, 0);
		begin_x_point = beginPoint.x + box_width / 2;;
		end_y_point = beginPoint.y - box_height / 2;
		
		
		Vector3 endPoint = SetPosition (map_width, map_height);
		end_x_point = endPoint.x -  box_width/2;
		begin_y_point = endPoint.y + box_height/2;
		
		mapData = new int[map_width,map_height];
		mapItemArray = new MapItemBox[map_width,map_height];
		
		monsterList = new MonsterList[map_height];
		
		for (int i = 0; i < monsterList.Length; i ++) 
		{
			monsterList[i].monsterList = new List<GameObject>();
		}
		
		// Lines past map_height and fields past map_width are ignored, including the empty field
		// after the saved map's trailing tab.
		string[] lines = mapStr.Split('\n');
		
		for(int j = 0;j < map_height;j++)
		{
			string[] line= lines[j].Split('\t');
			for (int i = 0;i<map_width;i++) {
				try {
					// A value that does not parse is logged as (row, column) and left at 0.
					mapData[i,j] = int.Parse(line[i]);
				}catch{
					Debug.Log("map data i,j:("+j+","+i+")");
				}
			}
		}
		
		int soilGameObjectIndex = 0;
		int goodsGameObejctIndex = 0;
		
		bool hasTarget = false;
		int targetX = -1;
		int targetY = -1;
		// For a task of target type 1, TargetXY holds a 1-based "x,y" string, so "5,12" marks cell
		// (4, 11).
		if (ConfigData.Task [GameDataScript.TaskId].Target == 1) 
		{
			if(ConfigData.Task[GameDataScript.TaskId].TargetXY.Length > 2)
			{
				hasTarget = true;
				string[] xy = ConfigData.Task[GameDataScript.TaskId].TargetXY.Split(',');
				targetX = int.Parse(xy[0]) - 1;
				targetY = int.Parse(xy[1]) - 1;
			}
		}
		
		
		// Tiles are taken from the pool in column-major order; new ones are created and pooled
		// once the pool runs out.
		for (int i = 0; i < map_width; i++) 
		{
			for (int j = 0; j < map_height; j++) 
			{
				if(mapItemArray[i,j] == null)
				{
					if(soilGameObjectIndex < cacheMapObject.Count)
					{
						mapItemArray[i,j] = cacheMapObject[soilGameObjectIndex];
					}
					else
					{
						GameObject mapIteGameObject = (GameObject) Instantiate (terrainPrefab);
						mapItemArray[i,j] = mapIteGameObject.GetComponent<MapItemBox> ();
						cacheMapObject.Add(mapItemArray[i,j]);
					}
					
					
					mapItemArray[i,j].transform.parent = this.gameObject.transform;
					mapItemArray[i,j].transform.localPosition = SetPosition (i, j); 
					mapItemArray[i,j].transform.localScale = Vector3.one;
					
					soilGameObjectIndex ++;
					
				}
				// For a value 101205 the soil id is 101 and the item id 205, whose hundreds digit
				// 2 places goods. Soil missing from the config stays a default with ID -1.
				int soilId = mapData[i,j]/1000;
				Soil soil = new Soil();
				soil.ID = -1;
				if (ConfigData.soil.ContainsKey(soilId)) 
				{
					soil = ConfigData.soil[soilId];
				}
				
				//处理道具怪物
				int propsId = mapData[i,j]%1000;
				if(propsId/100 == 2  || propsId/100 == 4)
				{
					Props props = new Props();
					props.ID = -1;
					props = ConfigData.props[propsId];
					if(props.ID != -1)
					{
						GameObject goodsTemp;
						if(goodsGameObejctIndex < cacheGoodsObject.Count)
						{
							goodsTemp = cacheGoodsObject[goodsGameObejctIndex];
							// A reused goods object may have been retagged while in play, so its
							// tag is reset.
							goodsTemp.gameObject.tag = "Untagged";
						}
						else
						{
							goodsTemp = (GameObject) Instantiate (MapGoodsPrefab);
							cacheGoodsObject.Add(goodsTemp);
						}
						
						// Type 13 goods and the task's target cell get a pointing marker 50 units
						// above the goods.
						if(props.Type == 13 || (hasTarget && i == targetX && j == targetY))
						{
							GameObject targetGameObject = (GameObject) Instantiate (TargetPrefab);
							targetGameObject.transform.parent = goodsTemp.transform;
							targetGameObject.transform.localPosition = new Vector3(0,50,0);
							targetGameObject.transform.localScale = Vector3.one;
							SpriteRenderer sp = targetGameObject.GetComponent<SpriteRenderer>();
							// Copying the material lets each marker change its own material
							// without touching the others.
							sp.material = Instantiate(sp.material) as Material;
							cacheTargetObject.Add(targetGameObject);
						}
						goodsTemp.SetActive(true);
						goodsGameObejctIndex ++;
						
						goodsTemp.transform.parent = mapItemArray[i,j].gameObject.transform;
						goodsTemp.transform.localScale = Vector3.one;
						goodsTemp.transform.localPosition = Vector3.zero;
						
						// Reused goods may still carry the behaviour of an earlier item, so all
						// three are removed before the one for this item is added: type 14 gets
						// FunctionProps, 15 WeaponsItemScript, others GoodItem.
						if(goodsTemp.GetComponent<FunctionProps>())
							Destroy(goodsTemp.GetComponent<FunctionProps>());
						
						if(goodsTemp.GetComponent<WeaponsItemScript>())
							Destroy(goodsTemp.GetComponent<WeaponsItemScript>());
						
						if(goodsTemp.GetComponent<GoodItem>())
							Destroy(goodsTemp.GetComponent<GoodItem>());
						
						
						if(props.Type == 14)
						{
							goodsTemp.AddComponent<FunctionProps>().SetData(props);
						}
						else if(props.Type == 15)
						{
							goodsTemp.AddComponent<WeaponsItemScript>().SetData(props);
						}
						else
						{
							goodsTemp.AddComponent<GoodItem>().SetData(props);
						}
					}
				}
				else if(propsId/100 == 3)
				{
					Monster monsterTemp = new Monster();
					monsterTemp.ID = -1;
					monsterTemp = ConfigData.monster[propsId];
					if(monsterTemp.ID != -1)
					{
						GameObject monsterGameObject;
						// Each prefab is loaded from "Effector/Prefab/" the first time its monster
						// ID appears.
						if(!monsterPrefab.ContainsKey(monsterTemp.ID))
						{
							monsterPrefab.Add(monsterTemp.ID,(GameObject)Resources.Load("Effector/Prefab/"+monsterTemp.prefab));
						}
						monsterGameObject = (GameObject) Instantiate (monsterPrefab[monsterTemp.ID]);
						
						monsterGameObject.transform.parent = this.gameObject.transform;
						monsterGameObject.transform.localPosition = SetPosition (i, j);
						monsterGameObject.transform.localScale = Vector3.one;
						// Named "column:row" after its spawn cell.
						monsterGameObject.name = i+":"+j;
						// All AI values add MonsterOneAI with the same data and spawn cell.
						switch(monsterTemp.AI)
						{
						case 3:
							MonsterOneAI mutiAI = monsterGameObject.AddComponent<MonsterOneAI>();
							mutiAI.SetMonster(monsterTemp,i,j);
							break;
						case 2:
							MonsterOneAI trace = monsterGameObject.AddComponent<MonsterOneAI>();
							trace.SetMonster(monsterTemp,i,j);
							break;
						default:
							MonsterOneAI measure = monsterGameObject.AddComponent<MonsterOneAI>();
							measure.SetMonster(monsterTemp,i,j);
							break;
						}
					}
				}
				
				// Tiles stay inactive until ShowMap turns on those inside the window.
				mapItemArray[i,j].SetSprite(soil);
				
				mapItemArray[i,j].gameObject.SetActive (false);
			}
		}
		
		// Pooled tiles and goods not used by this map are hidden.
		for (; soilGameObjectIndex < cacheMapObject.Count; soilGameObjectIndex ++) 
		{
			cacheMapObject[soilGameObjectIndex].gameObject.SetActive(false);
		}
		
		for(;goodsGameObejctIndex < cacheGoodsObject.Count; goodsGameObejctIndex ++) 
		{
			cacheGoodsObject[goodsGameObejctIndex].SetActive(false);
		}
		
		// Corners are set in a second pass because UpdateConner reads the neighbours' values,
		// which are only all parsed now.
		for (int i = 0; i < map_width; i++) 
		{
			for (int j = 0; j < map_height; j++) 
			{
				if (mapData [i, j] / 1000 == 100)//如果地块是土壤地块，则更新角落
				{
					//对角态修改地图规则
					UpdateConner(i,j);
				}
			}
		}
	}
	
	/// <summary>
	/// Terrain numbers 0 to 6 and 10 have fixed sprites, -1 gives an empty name, and any other
	/// number gives "MapTerrain".
	/// </summary>
	public string GetMapTerrainSpriteName(int mapTerrainNum)
	{
		string spriteName = string.Empty;
		switch (mapTerrainNum) {
		case -1:
			spriteName = string.Empty;
			break;
		case 0:
			spriteName = "MapBg";
			break;
		case 1:
			spriteName = "MapTerrain5";
			break;
		case 2:
			spriteName = "MapTerrain4";
			break;
		case 3:
			spriteName = "MapTerrain3";
			break;
		case 4:
			spriteName = "MapTerrain2";
			break;
		case 5:
			spriteName = "MapTerrain1";
			break;
		case 6:
			spriteName = "MapTerrain";
			break;
		case 10:
			spriteName = "MapTerrainBarrier";
			break;
		default:
			spriteName = "MapTerrain";
			break;
		}
		
		return spriteName;
	}
	
	/// <summary>
	/// Each flag is true when that neighbour is solid. All four give "Conner3" unrotated; two
	/// adjacent sides give "Conner1" and three sides give "Conner2", each rotated by a multiple of
	/// 90 degrees, such as left and down at -90. No sides, opposite sides or a single side all give
	/// "1001" at 0 degrees. The rotation is set in world space.
	/// </summary>
	public void GetMapConnerSpriteName(UISprite uiSprite,bool left,bool down,bool right,bool up)
	{
		string spriteName = "1001";
		float alpha = 0;
		if (left && down && right && up) 
		{
			spriteName = "Conner3";
		}
		else if(!left && !down && !right && !up)
		{//1001
			spriteName = "1001";
		}
		else if(left && down && !right && !up)
		{
			//conner1
			alpha = -90;
			spriteName = "Conner1";
		}
		else if(!left && down && right && !up)
		{
			//conner1
			alpha = 0;
			spriteName = "Conner1";
		}
		else if(!left && !down && right && up)
		{
			//conner1
			alpha = 90;
			spriteName = "Conner1";
		}
		else if(left && !down && !right && up)
		{
			//conner1
			alpha = 180;
			spriteName = "Conner1";
		}
		else if(left && down && right && !up)
		{
			//conner2
			alpha = -90;
			spriteName = "Conner2";
		}
		else if(!left && down && right && up)
		{
			//conner2
			alpha = 0;
			spriteName = "Conner2";
		}
		else if(left && !down && right && up)
		{
			//conner2
			alpha = 90;
			spriteName = "Conner2";
		}
		else if(left && down && !right && up)
		{
			//conner2
			alpha = 180;
			spriteName = "Conner2";
		}
		uiSprite.spriteName = spriteName;
		uiSprite.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,alpha));
	}
	
	/// <summary>
	/// A neighbour counts as a wall only when it is inside the map and its soil id is above 100; up
	/// is the row above, y - 1, because rows grow downward.
	/// </summary>
	public void UpdateConner(int x_array,int y_array)
	{
		bool left = false,up = false, right = false, down = false;//四个方向地块是否是墙壁
		if(x_array - 1 < 0)
		{
			left = false;
		}
		else if(mapData[x_array - 1 , y_array]/1000 <= 100)
		{
			left = false;
		}
		else
		{
			left = true;
		}
		
		if(y_array - 1 < 0)
		{
			up = false;
		}
		else if(mapData[x_array , y_array - 1]/1000 <= 100)
		{
			up = false;
		}
		else
		{
			up = true;
		}
		
		if(x_array + 1 >= map_width)
		{
			right = false;
		}
		else if(mapData[x_array + 1 , y_array ]/1000 <= 100)
		{
			right = false;
		}
		else
		{
			right = true;
		}
		
		if(y_array + 1 >= map_height)
		{
			down = false;
		}
		else if(mapData[x_array , y_array + 1]/1000 <= 100)
		{
			down = false;
		}
		else
		{
			down = true;
		}
		
		GetMapConnerSpriteName(mapItemArray[x_array, y_array].uiSprite,left,down,right,up);
		
	}
	
	/// <summary>
	/// Reads the camera's local position as a cell and redraws only when that cell differs from the
	/// last one drawn.
	/// </summary>
	public void JudgeNeedUpdateShowMap()
	{
		int x_update_now = PositionToCoordinateX(Camera.main.transform.localPosition.x);//――――――参考点转化成坐标，从而得到当前主角的正确的坐标
		int y_update_now = PositionToCoordinateY(Camera.main.transform.localPosition.y);
		
		if( x_update_now != x_coordinate_old || y_update_now != y_coordinate_old)
		{
			//地图更新区域
			ShowMap(x_coordinate_old,y_coordinate_old,x_update_now,y_update_now);
			x_coordinate_old = x_update_now;
			y_coordinate_old = y_update_now;
		}
	}
	
	/// <summary>
	/// Out-of-range cells return false, so the map edge is never empty. A soil id of 100 or less is
	/// empty: 100205 is empty, 101000 is not.
	/// </summary>
	public bool JudgeMapPointIsEmpty(int x_array,int y_array)
	{
		if(x_array < 0 || x_array >= map_width || y_array < 0 || y_array >= map_height)
		{
			return false;
		}
		
		if(mapData[x_array,y_array]/1000 <= 100)
		{
			return true;
		}
		return false;
	}
	
	//显示地图
	public void ShowMap(int x_old,int y_old,int x_new,int y_new)
	{
		if(gameType == GameType.levelMode)
		{
			heroCurrentM = y_new >=7? y_new - 7 : 0;
			heroM.text = heroCurrentM + " M";
		}
		else
		{
			int localM = (levelID - 1) * 100 + y_new - 19;
			
			if(heroCurrentM > HeroScript.instance.endLessM)
			{
				HeroScript.instance.endLessM = heroCurrentM;
			}
			heroCurrentM = localM >= 0? localM : 0;
			
			heroM.text = HeroScript.instance.endLessM + " M";
			
			// The new-record tip is shown once per run, and only when a positive record already
			// exists; the trophy check runs whenever the run is deeper than the old record.
			if (heroScript.endlessExceedHistoric && heroScript.endLessOldHistory > 0 && heroScript.endLessM > heroScript.endLessOldHistory) 
			{
				heroScript.endlessExceedHistoric = false;
				ShowTips("新记录："+heroScript.endLessM);
				
				BattleMap.instance.chapterLogShow.gameObject.SetActive (true);
				BattleMap.instance.chapterLogShow.SetShow ("NewRecord");

			}
			
			if(heroScript.endLessM > heroScript.endLessOldHistory)
			{
				TrophyScript.Instance.TrophyTrigger(TrophyScript.DEPTH_OF_DUG,heroScript.endLessM);
			}
		}
		
		// The loops cover both the old and the new window so cells that fell out of view can be
		// hidden. With old row 20 and new row 21, rows 10 to 31 are visited: row 10 is hidden and
		// rows 11 to 31 are shown.
		int x_begin = x_old < x_new ? (x_old - show_x_dis) : (x_new - show_x_dis);
		int x_end = x_old > x_new ? (x_old + show_x_dis) : (x_new + show_x_dis);
		int y_begin = y_old < y_new ? (y_old - show_y_dis) : (y_new - show_y_dis);
		int y_end   = y_old > y_new ? (y_old + show_y_dis) : (y_new + show_y_dis);
		
		for (int i = x_begin; i <= x_end; i++) 
		{
			if(i >= 0 && i < map_width)
			{
				for (int j = y_begin; j <= y_end; j++) 
				{
					if(j >= 0 && j < map_height)
					{
						if( j >= y_new - show_y_dis && j <= y_new + show_y_dis && i >= x_new - show_x_dis && i <= x_new + show_x_dis)
						{
							if(mapItemArray[i,j] != null)
								mapItemArray[i,j].gameObject.SetActive (true);
						}
						else
						{
							if(mapItemArray[i,j] != null)
								mapItemArray[i,j].gameObject.SetActive (false);
						}
						
						// Monsters are toggled by whole rows and only when the camera row changed.
						if(y_old != y_new)
						{
							if( j >= y_new - show_y_dis && j <= y_new + show_y_dis)
							{
								for (int k = 0; k < monsterList[j].monsterList.Count; k ++) 
								{
									if(monsterList[j].monsterList[k] != null)
										monsterList[j].monsterList[k].SetActive(true);
								}
								
							}
							else
							{
								for (int k = 0; k < monsterList[j].monsterList.Count; k ++) 
								{
									if(monsterList[j].monsterList[k] != null)
										monsterList[j].monsterList[k].SetActive(false);
								}
							}
						}
					}
					
				}
			}
			
		}
		
	}
	
	//生成在tag下面控制滚动的提示
	public static void ShowTips(GameObject go , string str)
	{
		GameObject tipsGameObject = NGUITools.AddChild(go,instance.tipsPrefab);
		tipsGameObject.transform.localPosition = Vector3.zero;
		tipsGameObject.transform.localScale = Vector3.one;
		tipsGameObject.AddComponent<ShowTips>().SetData(str);
		
	}
	
	/// <summary>
	/// Parents the tip under the main camera.
	/// </summary>
	public static void ShowTips(string str)
	{
		GameObject tipsGameObject = NGUITools.AddChild (Camera.main.gameObject, instance.tipsPrefab);
		tipsGameObject.transform.localPosition = Vector3.zero;
		tipsGameObject.transform.localScale = Vector3.one;
		tipsGameObject.AddComponent<ShowTips> ().SetData (str);
	}
	
	
	
	/// <summary>
	/// Cell to local position with x to the right and y downward as negative values: cell (2, 3)
	/// gives (168, -252).
	/// </summary>
	public static Vector3 SetPosition(int x,int y)
	{
		float v3_x = box_width * x ;
		float v3_y = box_height * y * -1;
		return new Vector3(v3_x,v3_y,0);
	}
	
	
	/// <summary>
	/// Rounds to the nearest cell centre: x = 130 gives 1 with 46 left over, and 46 is at least 42,
	/// so the result is 2.
	/// </summary>
	public static int PositionToCoordinateX(float x)
	{
		int i_temp = (int)(x/box_width);
		float f_temp = x - i_temp*box_width;
		return i_temp + (f_temp >= box_width*0.50? 1:0);
	}

	
	/// <summary>
	/// Same rounding on the negated y: y = -130 gives row 2.
	/// </summary>
	public static int PositionToCoordinateY(float y)
	{
		int i_temp = (int)(y*-1/box_height);
		float f_temp = y*-1 - i_temp*box_height;
		return i_temp + (f_temp >= box_height*0.50? 1:0);
	}

	/// <summary>
	/// Returns the cell whose centre is at or left of x, so x = 100 gives 1; x at or below 0
	/// returns -1.
	/// </summary>
	public static int PositionToCoordinateLeftX(float x)
	{
		if(x <= 0)
			return -1;
		
		return (int)(x/box_width);
	}
	
	/// <summary>
	/// One cell right of the truncated cell: x = 100 gives 2.
	/// </summary>
	public static int PositionToCoordinateRightX(float x)
	{
		return (int)(x/box_width) + 1;
	}
	
	
	/// <summary>
	/// y1 is the nearest row. y2 is the next row when y lies more than 12 units from that row's
	/// centre: y = -100 gives y1 = 1 with centre -84, and -16 is below -12, so y2 = 2.
	/// </summary>
	public static YY PositionToCoordinateLeftRightYY(float y)
	{
		YY yy = new YY();
		
		yy.y1 = PositionToCoordinateY (y);//y_array the  higest box
		
		float y_temp = yy.y1 * box_height * -1;
		
		if(y - y_temp < -1 * heightBoxColliderLimit)
		{
			yy.y2 = yy.y1 + 1;
		}
		else if(y - y_temp > 1 * heightBoxColliderLimit)
		{
			yy.y2 = yy.y1 - 1;
		}
		else
		{
			yy.y2 = yy.y1;
		}
		return yy;
	}
	
	/// <summary>
	/// Returns the row whose centre is at or above y, so y = -100 gives 1; y at or above 0 returns
	/// -1.
	/// </summary>
	public static int PositionToCoordinateUpY(float y)
	{
		if(y >= 0)
			return -1;
		
		return (int)(y*-1/box_height);
	}
	
	/// <summary>
	/// One row below the truncated row: y = -100 gives 2.
	/// </summary>
	public static int PositionToCoordinateDownY(float y)
	{
		return (int)(y*-1/box_height) + 1;
	}
	//得到的x1是第一个x坐标，x2是根据设定需要判断碰撞的第二个x坐标
	public static XX PositionToCoordinateUpDownXX(float x)
	{
		XX xx = new XX();
		
		xx.x1 = PositionToCoordinateX (x);
		
		float x_temp = xx.x1 * box_width;
		
		if(x - x_temp < -1 * widthBoxColliderLimit)
		{
			xx.x2 = xx.x1 - 1;
		}
		else if(x - x_temp > 1*widthBoxColliderLimit)
		{
			xx.x2 = xx.x1 + 1;
		}
		else
		{
			xx.x2 = xx.x1;
		}
		return xx;
	}
}
