/*
 * Drives the player hero of a grid-based digging game: each frame Update reads four direction
 * flags (leftButton, rightButton, upButton, downButton), tests the map cells around the hero
 * through BattleMap, and then flies, falls, walks or digs, while LateUpdate moves the main camera
 * to follow. Vertical motion uses one signed speed, currentUpDownSpeed: AddUpDownSpeed raises it,
 * ReduceUpDownSpeed lowers it, and ZeroUpDownSpeed clears it, which is also where a fast landing
 * becomes fall damage through BeFaillAttack and BeAttack. Oxygen, blood, movement speeds and dig
 * settings come from the upgrade rows picked by the Reset*Upgrade methods, which must run before
 * Init or the percent getters read them. Props go through JudgePropsCanUse and AttackByProps, and
 * Dead and Victory end a run by changing the shared BattleMap state flags.
 */
using UnityEngine;
using System.Collections;

public class HeroScript : MonoBehaviour {
	public const string Idle = "Idle";
	public const string Left = "Left";
	public const string Right = "Right";
	public const string Fly = "Fly";
	public const string Fall = "Fall";
	public const string DugL = "DugL";
	public const string DugR = "DugR";
	public const string DugD = "DugD";
	public const string FlyL = "FlyL";
	public const string FlyR = "FlyR";
	public const string Die = "Die";
	public const string VictoryP = "Victory";
	public const string noneEffector = "none";
	public const string RocketFireUpEffector = "RocketFireUp";
	public const string DugEffector = "Dugeffect";
	public const string Smoke = "Smoke";
	public const string flash = "flash";
	/// <summary>
	/// While true, Update only runs the heart-reset and revive sequence and skips all movement.
	/// Awake overwrites this from the "die" PlayerPrefs key.
	/// </summary>
	public bool isDie = true;
	public Animator animator;
	public SpriteRenderer spriteRender;

	/// <summary>
	/// Singleton set in Awake. Other scripts reach the hero through it, so only one HeroScript
	/// should be live at a time.
	/// </summary>
	public static HeroScript instance;
	public Animator RocketFireAnimator;
	
	public Status status;
	public GameObject queyang;
	public GameObject TargetArrow;
	public GameObject upGo;
	public GameObject downGo;
	public GameObject leftGo;
	public GameObject rightGo;

	/// <summary>
	/// Fall speed lost per ReduceUpDownSpeed call and the fall-speed cap. Reaching the cap, for
	/// example after 50 calls from rest (50 × 20 = 1000), makes the next ZeroUpDownSpeed count as a
	/// damaging fall. downAddSpeed is also reused as a small offset in the camera's lower bound.
	/// </summary>
	float downAddSpeed = 20f;
	float currentDownMaxSpeed = 1000f;
	/// <summary>
	/// Combo tier currently shown by comboEffector. The value -1 matches no tier, so the next
	/// Update with an active combo always redraws the effect.
	/// </summary>
	int ComboEffectorLevel = -1;
	public Animator zuantouAnimator;
	public Animator comboEffector;
	public SpriteRenderer comboEffectorSpriteRenderer;
	public Animator InvincibleEffector;
	public float oxygen = 100;
	float blood = 100;
	
	//  升级项目数据
	OxygenUpgrade oxygenUpgrade;
	DefendUpgrade defendUpgrade;
	DugUpgrade dugUpgrade;
	FlyUpgrade flyUpgrade;
	ShoeUpgrade shoeUpgrade;
	//升级项目数据
	float addSpeed = 50f;
	float currentUpDownSpeed = 0f;
	float currentUpDownMaxSpeed = 1000f;
	float LeftRightSpeed = 500f;
	/// <summary>
	/// Minimum seconds between two digs. grubTimeTemp counts up to it each frame and is set to 0 on
	/// every dig, so starting at 0.2 the first dig waits another 0.3 s.
	/// </summary>
	float grubTimeLimit = 0.5f;
	float grubTimeTemp = 0.2f;
	/// <summary>
	/// Seconds since the combo window opened. While comboTime is below comboTimeLimit the combo
	/// effect is kept; once it passes, comboNumber is cleared unless a burn effect is active.
	/// </summary>
	float comboTime = 0;
	float comboNumber = 0;
	float comboTimeLimit = 3f;
	public UILabel comboShowText;
	public Animator comboAnimator;
	public Animator firestarPrefab;
	public Animator pullPrefab;

	[HideInInspector]
	public int endLessM, endLessDiamond, endLessGold, endLessOldHistory;
	[HideInInspector]
	public bool endlessExceedHistoric = false;
	[HideInInspector]
	public bool leftButton, rightButton, upButton, downButton;
	[HideInInspector]
	public bool just_is_up_down = false;
	
	void Awake(){
		// Any stored value other than 1 starts the hero alive.
		isDie = PlayerPrefs.GetInt("die",0) == 1 ? true : false;
		PlayerPrefs.SetInt("story", 0);
		instance = this;
	}
	/// <summary>
	/// In level mode the dig interval is fixed at 0.5 s. Elsewhere it shrinks by 0.05 s per 0.1 of
	/// combo speed bonus: a combo of 30 gives speed 1.5, so 0.5 - 0.5 × 0.05 = 0.475 s, and 99 or
	/// more gives 0.45 s. The parameter is not read.
	/// </summary>
	public void SetGrubTimeLimit(float slow){
		if( BattleMap.instance.gameType == GameType.levelMode ){
			grubTimeLimit = 0.5f;
		}else{
			grubTimeLimit = 0.5f - (ComboToGrubSpeed(comboNumber)-1)*0.05f;
		}
	}

	/// <summary>
	/// Base sprite scale. Update flips the sign of X to face right and keeps it positive to face
	/// left.
	/// </summary>
	float HeroScalX = 0.85f;
	float HeroScalY = 0.80f;
	/// <summary>
	/// Maps a combo count to a step multiplier. Thresholds are checked from the top down, so a
	/// count of 60 matches "&gt;= 50" and returns 1.7.
	/// </summary>
	float ComboToGrubSpeed(float comboNum){
		if (comboNum >= 99)
			return 2f;
		else if (comboNum >= 50)
			return 1.7f;
		else if (comboNum >= 25)
			return 1.5f;
		else if (comboNum >= 10)
			return 1.3f;
		else if (comboNum >= 5)
			return 1.1f;
		else
			return 1f;
	}
	/// <summary>
	/// Returns the threshold tier the count has reached (1, 5, 10, 25, 50 or 99). Update compares
	/// this with ComboEffectorLevel to redraw the effect only when the tier changes.
	/// </summary>
	int ComboToGrubLevel(float comboNum){
		if (comboNum >= 99)
			return 99;
		else if (comboNum >= 50)
			return 50;
		else if (comboNum >= 25)
			return 25;
		else if (comboNum >= 10)
			return 10;
		else if (comboNum >= 5)
			return 5;
		else
			return 1;
	}
	/// <summary>
	/// Scale for the combo effect. Below 5 combos it is 0, which hides the effect.
	/// </summary>
	float ComboToGrubEffectorSize(float comboNum){
		if (comboNum >= 99)
			return 1.8f;
		else if (comboNum >= 50)
			return 1.6f;
		else if (comboNum >= 25)
			return 1.4f;
		else if (comboNum >= 10)
			return 1.2f;
		else if (comboNum >= 5)
			return 1;
		else
			return 0;
	}
	/// <summary>
	/// Every tier currently returns Color.white, so the effect colour never changes with the combo.
	/// </summary>
	Color ComboToGrubEffectorColor(float comboNum){
		if (comboNum >= 99)
			return Color.white;
		else if (comboNum >= 50)
			return Color.white;
		else if (comboNum >= 25)
			return Color.white;
		else if (comboNum >= 10)
			return Color.white;
		else if (comboNum >= 5)
			return Color.white;
		else
			return Color.white;
	}
	/// <summary>
	/// Called every frame from Update with the hero's current depth value. In level mode, being at
	/// or above floor 0 refills oxygen to the upgrade maximum.
	/// </summary>
	public void UpdateOxygen(int currentFloor){
		if (currentFloor <= 0 && BattleMap.instance.gameType == GameType.levelMode) {
			oxygen = oxygenUpgrade.MaxO2;
			UIEvent.instance.ShowResPanel(false);
		} else {
			UIEvent.instance.ShowResPanel(true);
		}
		// The activeSelf checks make the out-of-oxygen object and tips panel switch only once per
		// transition instead of every frame; the first switch also records the oxygen guide.
		if (oxygen <= 0f){
			if (!queyang.activeSelf) {
				queyang.SetActive(true);
				UIEvent.instance.ShowUseTipsPanel();
				GameDataScript.AddIfFirstGetProps (GuideScript.NOO2_GUIDE);
			}
		} else {
			if (queyang.activeSelf){
				queyang.SetActive(false);
				UIEvent.instance.HideUseTipsPanel();
			}
		} 
	}
	void UpdateBlood(int currentFloor){
		if (currentFloor <= 0) {
			blood = 100f;
		}
	}
	/// <summary>
	/// Both ratios are in 0..1 when values are in range. Oxygen is divided by the current upgrade's
	/// MaxO2, so ResetOxygenLevel must have run first.
	/// </summary>
	public float GetOxygenPercent(){
		return oxygen/oxygenUpgrade.MaxO2;
	}
	public float GetBloodPercent(){
		return blood/100;
	}
	/// <summary>
	/// Each Reset* method indexes a ConfigData table by level, so the level must be a valid index.
	/// Oxygen and defend resets also refill their stat.
	/// </summary>
	public void ResetOxygenLevel(int OxygenLv){
		oxygenUpgrade = ConfigData.oxygenUpgrade[OxygenLv];
		oxygen = oxygenUpgrade.MaxO2;
	}
	public void ResetDefendUpgrade(int DefendLv){
		defendUpgrade = ConfigData.defendUpgrade[DefendLv];
		blood = 100;
	}
	public void ResetDugUpgrade(int DugLv){
		dugUpgrade = ConfigData.dugUpgrade[DugLv];
	}
	/// <summary>
	/// Scales config values into per-frame speed units: for example, Acceleration 2 gives addSpeed
	/// 100, and TopSpeed 3 gives a cap of 900.
	/// </summary>
	public void ResetFlyUpgrade(int FlyLv){
		flyUpgrade = ConfigData.flyUpgrade[FlyLv];
		addSpeed = flyUpgrade.Acceleration*50;
		currentUpDownMaxSpeed = flyUpgrade.TopSpeed*300;
	}
	public void ResetShoeUpgrade(int ShoesLv){
		shoeUpgrade = ConfigData.shoeUpgrade[ShoesLv];
		LeftRightSpeed = shoeUpgrade.MoveSpeed*300;
	}

	void Start(){

	}
	/// <summary>
	/// Refills oxygen for a new run. Blood is restored only if it had reached zero, so damage
	/// carries over otherwise.
	/// </summary>
	public void Init(){
		oxygen = oxygenUpgrade.MaxO2;
		if (blood <= 0) {
			blood = 100;
		}
	}
	public void Resurge(){
		BattleMap.instance.heroHeart.ResetHeart (-1);
	}
	/// <summary>
	/// Per-frame hero logic. It handles revival, stops while the map is not in active play, ticks
	/// the prop cooldown, checks death and damage, then runs one movement branch chosen by the
	/// button flags, and finally updates dig timing, combo display, oxygen and the endless-mode
	/// level shift.
	/// </summary>
	void Update(){
		// While dead, the heart object is shown and asked to reset every frame. Once ResetHeart(1)
		// reports true, the game continues and the hero is marked alive.
		if (isDie) {
			if (!BattleMap.instance.heroHeart.gameObject.activeSelf) {
				BattleMap.instance.heroHeart.gameObject.SetActive (true);
			}
			if (BattleMap.instance.heroHeart.ResetHeart (1)) {
				BattleMap.instance.GoOnGame ();
				isDie = false;
			} else {
				animator.Play (Die);
			}
			return;
		}
		if (!BattleMap.instance || !BattleMap.instance.gamePlaying || BattleMap.instance.gameStop)
			return;
			
		//道具时间倒计时
		if (propsCD_temp >= 0) {
			propsCD_temp -= Time.deltaTime;
		} 

		// Dead may set gameStop, so the check right after it keeps a hero who died this frame from
		// moving or taking more damage.
		Dead ();
		if (BattleMap.instance.gameStop)
			return;
		BeAttack ();

		// Grid cells around the hero: the cell under its centre, the columns at its left and right
		// edges, the rows at its top and bottom edges, and the two rows (leftRightYY) and two
		// columns (upDownXX) its body spans. Every side test below checks both spanned cells, so a
		// hero straddling two rows cannot slip through a one-cell gap.
		int x_array = BattleMap.PositionToCoordinateX (transform.localPosition.x);
		int y_array = BattleMap.PositionToCoordinateY (transform.localPosition.y);
		Vector3 array_postion = BattleMap.SetPosition (x_array, y_array);
		int left_x_array = BattleMap.PositionToCoordinateLeftX (transform.localPosition.x);
		int right_x_array = BattleMap.PositionToCoordinateRightX (transform.localPosition.x);
		YY leftRightYY = BattleMap.PositionToCoordinateLeftRightYY (transform.localPosition.y);
		int up_y_array = BattleMap.PositionToCoordinateUpY (transform.localPosition.y);
		int down_y_array = BattleMap.PositionToCoordinateDownY (transform.localPosition.y);
		XX upDownXX = BattleMap.PositionToCoordinateUpDownXX (transform.localPosition.x);
		// Diagonal flight. Horizontal and vertical blocking are tested separately and combined
		// into five cases. just_is_up_down records that the last move was vertical against a wall,
		// so at an outside corner the hero keeps to the same axis instead of sliding diagonally
		// into the corner cell.
		if (leftButton && upButton) {//左飞

			AudioManager.instance.PlayFly();
			animator.Play (FlyL);
			transform.localScale = new Vector3 (HeroScalX, HeroScalY, 1f);

			bool left_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, leftRightYY.y1) && BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, leftRightYY.y2);
			bool up_is_empty;
			// If this frame's acceleration leaves the speed at or above zero the hero is moving
			// up, so the top row is tested. Otherwise it is still falling and the bottom row is
			// tested.
			if (currentUpDownSpeed + addSpeed >= 0) {
				up_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, up_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, up_y_array);
			}else {
				up_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, down_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, down_y_array);
			}
			bool left_up_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, up_y_array);

			if (!left_is_empty && !up_is_empty) {
				ZeroUpDownSpeed ();
			} else if (!left_is_empty && up_is_empty) {
				just_is_up_down = true;
				AddUpDownSpeed ();
				Move (0, currentUpDownSpeed * Time.deltaTime);
			} else if (left_is_empty && !up_is_empty) {
				ZeroUpDownSpeed ();
				just_is_up_down = false;
				Move (LeftRightSpeed * -1 * Time.deltaTime, 0);
			} else if (left_is_empty && up_is_empty && !left_up_is_empty) {
				if (just_is_up_down) {
					ZeroUpDownSpeed ();
					Move (LeftRightSpeed * -1 * Time.deltaTime, 0);
				}else {
					AddUpDownSpeed ();
					Move (0, currentUpDownSpeed * Time.deltaTime);
				}
			} else if (left_is_empty && up_is_empty && left_up_is_empty) {
				AddUpDownSpeed ();
				Move (LeftRightSpeed * -1 * Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
			}
			

		} else if (rightButton && upButton) {//右飞

			AudioManager.instance.PlayFly();
			animator.Play (FlyR);
			transform.localScale = new Vector3 (-HeroScalX, HeroScalY, 1f);

			bool right_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, leftRightYY.y1) && BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, leftRightYY.y2);
			bool up_is_empty;
			if (currentUpDownSpeed + addSpeed >= 0) {
				up_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, up_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, up_y_array);
			} else {
				up_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, down_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, down_y_array);
			}
			bool right_up_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, up_y_array);

			if (!right_is_empty && !up_is_empty) {
				ZeroUpDownSpeed ();
			} else if (!right_is_empty && up_is_empty) {
				just_is_up_down = true;
				AddUpDownSpeed ();
				Move (0, currentUpDownSpeed * Time.deltaTime);
			} else if (right_is_empty && !up_is_empty) {
				just_is_up_down = false;
				ZeroUpDownSpeed ();
				Move (LeftRightSpeed * 1 * Time.deltaTime, 0);
			} else if (right_is_empty && up_is_empty && !right_up_is_empty) {
				if (just_is_up_down) {
					ZeroUpDownSpeed ();
					Move (LeftRightSpeed * 1 * Time.deltaTime, 0);
				}else  {
					AddUpDownSpeed ();
					Move (0, currentUpDownSpeed * Time.deltaTime);
				}
			} else if (right_is_empty && up_is_empty && right_is_empty) {
				AddUpDownSpeed ();
				Move (LeftRightSpeed * 1 * Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
			} 

		} else if (leftButton && downButton) {//左挖
			
			transform.localScale = new Vector3 (HeroScalX, HeroScalY, 1f);

			bool left_x = BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, y_array);

			bool left_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, leftRightYY.y1) && BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, leftRightYY.y2);

			bool down_is_empty;			
			// Mirrors the flight test: if the speed after one deceleration step is still positive
			// the hero is rising, so the top row counts as the way ahead.
			if (currentUpDownSpeed - downAddSpeed > 0) {
				down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, up_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, up_y_array);
			} else {
				down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, down_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, down_y_array);
			}
			bool left_down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, down_y_array);

			if (down_is_empty) {
				AudioManager.instance.PlayIdle();
				animator.Play (Left);
				if (!left_is_empty){//上下左
					just_is_up_down = true;
					ReduceUpDownSpeed ();
					Move (0, currentUpDownSpeed * Time.deltaTime);
				} else if (left_is_empty) {
					if (left_down_is_empty) {
						ReduceUpDownSpeed ();
						Move (LeftRightSpeed * -1 * Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
					} else if (just_is_up_down) {
						ZeroUpDownSpeed ();
						Move (LeftRightSpeed * -1 * Time.deltaTime, 0);
					} else {
						ReduceUpDownSpeed ();
						Move (0, currentUpDownSpeed * Time.deltaTime);
					}
				}
			} else if (!down_is_empty){
				ZeroUpDownSpeed ();
				just_is_up_down = false;
				if (!left_is_empty && !left_x) {
					// With no oxygen a different dig sound plays; GrubFuction itself does nothing
					// while oxygen is zero.
					if (oxygen <= 0) {
						AudioManager.instance.PlayDug2();
					} else {
						AudioManager.instance.PlayDug();
					}
					animator.Play (DugL);
					// Digging only happens once the dig cooldown has elapsed. The cooldown is then
					// restarted, so holding the buttons digs once every grubTimeLimit seconds.
					if (grubTimeTemp >= grubTimeLimit) {
						grubTimeTemp = 0;
						GrubFuction (left_x_array, y_array);
					}
				} else {
					AudioManager.instance.PlayWalk();
					animator.Play (Left);
					Move (LeftRightSpeed * -1 * Time.deltaTime, 0);
				}
			}
		} else if (rightButton && downButton) {//右挖
			
			transform.localScale = new Vector3 (-HeroScalX, HeroScalY, 1f);

			bool right_x = BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, y_array);

			bool right_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, leftRightYY.y1) && BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, leftRightYY.y2);

			bool down_is_empty ;
			if (currentUpDownSpeed - downAddSpeed > 0) {
				down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, up_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, up_y_array);
			} else {
				down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, down_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, down_y_array);
			}
			bool right_down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, down_y_array);

			if (down_is_empty) {
				animator.Play (Right);
				AudioManager.instance.PlayIdle();
				if (!right_is_empty){//上下右
					ReduceUpDownSpeed ();
					just_is_up_down = true;
					Move (0, currentUpDownSpeed * Time.deltaTime);
				} else if (right_is_empty) {
					if (right_down_is_empty) {
						ReduceUpDownSpeed ();
						Move (LeftRightSpeed * 1 * Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
					} else if (just_is_up_down) {
						ZeroUpDownSpeed ();
						Move (LeftRightSpeed * 1 * Time.deltaTime, 0);
					} else {
						ReduceUpDownSpeed ();
						Move (0, currentUpDownSpeed * Time.deltaTime);
					}
				}
			} else if (!down_is_empty){
				ZeroUpDownSpeed ();
				just_is_up_down = false;
				if (!right_is_empty && !right_x) {
					if (oxygen <= 0) {
						AudioManager.instance.PlayDug2();
					} else {
						AudioManager.instance.PlayDug();
					}
					animator.Play (DugR);
					if (grubTimeTemp >= grubTimeLimit) {
						grubTimeTemp = 0;
						GrubFuction (right_x_array, y_array);
					}
				} else {
					AudioManager.instance.PlayWalk();
					animator.Play (Right);
					Move (LeftRightSpeed * 1 * Time.deltaTime, 0);
				}
			}
		} else if (leftButton) {
			animator.Play (Left);
			transform.localScale = new Vector3 (HeroScalX, HeroScalY, 1f);

			bool left_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, leftRightYY.y1) && BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, leftRightYY.y2);
			bool down_is_empty ;
			if (currentUpDownSpeed - downAddSpeed > 0) {
				down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, up_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, up_y_array);
			} else {
				down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, down_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, down_y_array);
			}
			bool left_down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (left_x_array, down_y_array);

			if (!left_is_empty && !down_is_empty) {
				ZeroUpDownSpeed ();
				AudioManager.instance.PlayWalk();
			} else if (left_is_empty && !down_is_empty) {
				ZeroUpDownSpeed ();
				AudioManager.instance.PlayWalk();
				just_is_up_down = false;
				Move (LeftRightSpeed * -1 * Time.deltaTime, 0);
			} else if (!left_is_empty && down_is_empty) {
				ReduceUpDownSpeed ();
				just_is_up_down = true;
				Move (0, currentUpDownSpeed * Time.deltaTime);
			} else if (left_is_empty && down_is_empty && !left_down_is_empty) {
				if (just_is_up_down) {
					ZeroUpDownSpeed ();
					Move (LeftRightSpeed * -1 * Time.deltaTime, 0);
				}else {
					ReduceUpDownSpeed ();
					Move (0, currentUpDownSpeed * Time.deltaTime);
				}
			} else if (left_is_empty && down_is_empty && left_down_is_empty) {
				ReduceUpDownSpeed ();
				Move (LeftRightSpeed * -1 * Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
			}


		} else if (rightButton) {
			animator.Play (Right);
			transform.localScale = new Vector3 (-HeroScalX, HeroScalY, 1f);

			bool right_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, leftRightYY.y1) && BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, leftRightYY.y2);
			bool down_is_empty ;
			if (currentUpDownSpeed - downAddSpeed > 0) {
				down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, up_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, up_y_array);
			} else {
				down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, down_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, down_y_array);
			}
			bool right_down_is_empty = BattleMap.instance.JudgeMapPointIsEmpty (right_x_array, down_y_array);

			if (!right_is_empty && !down_is_empty) {
				ZeroUpDownSpeed ();
				AudioManager.instance.PlayWalk();
			} else if (right_is_empty && !down_is_empty) {
				ZeroUpDownSpeed ();
				AudioManager.instance.PlayWalk();
				just_is_up_down = false;
				Move (LeftRightSpeed * 1 * Time.deltaTime, 0);
			} else if (!right_is_empty && down_is_empty) {
				ReduceUpDownSpeed ();
				just_is_up_down = true;
				Move (0, currentUpDownSpeed * Time.deltaTime);
			} else if (right_is_empty && down_is_empty && !right_down_is_empty) {
				if (just_is_up_down) {
					ZeroUpDownSpeed ();
					Move (LeftRightSpeed * 1 * Time.deltaTime, 0);
				}else {
					ReduceUpDownSpeed ();
					Move (0, currentUpDownSpeed * Time.deltaTime);
				}
			} else if (right_is_empty && down_is_empty && right_down_is_empty) {
				ReduceUpDownSpeed ();
				Move (LeftRightSpeed * 1 * Time.deltaTime, currentUpDownSpeed * Time.deltaTime);
			}
			

		} else if (upButton) {
			
			AudioManager.instance.PlayFly();
			animator.Play (Fly);
			bool up;
			if (currentUpDownSpeed + addSpeed >= 0) {
				up = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, up_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, up_y_array);
			} else {
				up = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, down_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, down_y_array);
			}

			if (up) {
				AddUpDownSpeed ();
				Move (0, currentUpDownSpeed * Time.deltaTime);
			} else {
				ZeroUpDownSpeed ();
			}

		} else if (downButton) {
			
			bool down_x = BattleMap.instance.JudgeMapPointIsEmpty (x_array, down_y_array );
			bool down;			
			if (currentUpDownSpeed - downAddSpeed > 0) {
				down = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, up_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, up_y_array);
			} else {
				down = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, down_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, down_y_array);
			}
			
			if (down) {
				AudioManager.instance.PlayIdle();
				animator.Play (Fall);
				if (down_x) {
					ReduceUpDownSpeed ();
					Move (0, currentUpDownSpeed * Time.deltaTime);
				} else {
					ZeroUpDownSpeed ();
				}
			} else if (!down) {
				ZeroUpDownSpeed ();
				if (oxygen <= 0) {
					AudioManager.instance.PlayDug2();
				} else {
					AudioManager.instance.PlayDug();
				}
				animator.Play (DugD);
				// When only the centre cell below is already open, the hero is snapped to its cell
				// centre so it can drop through the gap instead of digging.
				if (down_x) {
					transform.localPosition = array_postion;
				} else if (grubTimeTemp >= grubTimeLimit) {
					grubTimeTemp = 0;
					// Before digging, the hero is centred on its column so the dig lines up with
					// x_array.
					transform.localPosition = new Vector3 (array_postion.x, transform.localPosition.y, 0);
					GrubFuction (x_array, down_y_array);
				}
			}
		} else {
			
			AudioManager.instance.PlayIdle();
			bool down;			
			if (currentUpDownSpeed - downAddSpeed > 0) {
				down = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, up_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, up_y_array);
			} else {
				down = BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x1, down_y_array) && BattleMap.instance.JudgeMapPointIsEmpty (upDownXX.x2, down_y_array);
			}
			if (down) {
				ReduceUpDownSpeed ();
				animator.Play (Fall);
				Move (0, currentUpDownSpeed * Time.deltaTime);
			} else {
				if (grubTimeTemp >= grubTimeLimit) {
					animator.Play (Idle);
				}
				ZeroUpDownSpeed ();
			}
		}
		
		// The timer stops increasing at the limit, so the value stays bounded and the next dig is
		// ready right away.
		if (grubTimeTemp < grubTimeLimit) {
			grubTimeTemp += Time.deltaTime;
		} else {

		}

		// While the combo window is open, the effect is redrawn only when the tier changes. After
		// it closes, an active burn effect keeps the effect enlarged to 3 and the combo intact;
		// otherwise the effect is hidden and comboNumber is cleared. The invincibility effect is
		// also shown or hidden here, so its visibility only updates after the combo window has
		// closed.
		if (comboTime < comboTimeLimit) {
			comboTime += Time.deltaTime;
			if (ComboEffectorLevel != ComboToGrubLevel (comboNumber)) {
				ComboEffectorLevel = ComboToGrubLevel (comboNumber);
				comboEffector.transform.localScale = ComboToGrubEffectorSize (comboNumber) * Vector3.one;
				comboEffectorSpriteRenderer.color = ComboToGrubEffectorColor (comboNumber);
				comboEffector.Play ("flash");
			}
		} else {
            if (status.IsBurnEffect() == false)
            {
                ComboEffectorLevel = -1;
                comboEffector.transform.localScale = Vector3.zero;
                if (comboShowText.gameObject.activeSelf)
                {
                    comboShowText.gameObject.SetActive(false);
                }
                comboNumber = 0;
            }
            else
            {
                comboEffector.transform.localScale = Vector3.one * 3;
            }

            if (status.IsPropsInvincible() == false)
            {
                InvincibleEffector.transform.localScale = Vector3.zero;
            }
            else
            {
                InvincibleEffector.transform.localScale = Vector3.one * 1.5f;
            }
		}

        

		// heroCurrentM is passed as the floor, so floor 0 or less counts as the surface.
		UpdateOxygen (BattleMap.instance.heroCurrentM);

		EndlessTrriger (y_array);
	}

	/// <summary>
	/// Removes one step of soil from a cell. Out-of-bounds cells and zero oxygen do nothing.
	/// ReduceSoil reports whether the cell is now empty; only then are the pull effect and dig
	/// trophy triggered.
	/// </summary>
	public void GrubFuction(int x_array,int y_array){
		if (x_array >= 0 && x_array < BattleMap.map_width&& y_array >= 0 && y_array < BattleMap.map_height) {
			if (oxygen <= 0)
				return;
			bool isEmpty = false;
			firestarPrefab.transform.localPosition = BattleMap.SetPosition(x_array,y_array);
			firestarPrefab.Play ("firestar");
			BattleMap.instance.mapItemArray [x_array, y_array].ReduceSoil (x_array, y_array,out isEmpty);
			if (isEmpty) {
				pullPrefab.transform.localPosition = BattleMap.SetPosition(x_array,y_array);
				pullPrefab.transform.localScale = new Vector3(90,90,1f);
				pullPrefab.Play ("pull");
				//	统计
				TrophyScript.Instance.TrophyTrigger(TrophyScript.DUG_SOIL,1);
				// Only the last three digits of the map code are tested. For example, 1263 % 1000
				// = 263 falls in 260..266 and starts the linked-soil coroutine on this component.
				int data = BattleMap.instance.mapData[x_array, y_array] % 1000;
				if (data >= 260 && data <= 266) {
					StartCoroutine (BattleMap.instance.mapItemArray [x_array, y_array].ReduceLinkedSoilByCondition (x_array, y_array,data));
				}
			}
		}
	}

	float cameraInitY;
	/// <summary>
	/// Runs after Update so the camera uses the hero's final position for the frame. It has three
	/// modes: follow during play, glide to the hero during the intro, and glide to the hero while
	/// the game is stopped.
	/// </summary>
	void LateUpdate(){
		if (!BattleMap.instance.gameStop) {
			if (BattleMap.instance.beforeGamePlaying && BattleMap.instance.gamePlaying) {
				if (!BattleMap.instance || !BattleMap.instance.gamePlaying)
					return;
				float heroX = transform.localPosition.x;
				float heroY = transform.localPosition.y;
				Vector3 vec = Camera.main.transform.localPosition;

				// In endless mode the camera x is fixed at seven boxes from the map's left edge.
				// Elsewhere it follows the hero only while the hero is more than seven boxes from
				// the left and eight from the right, so the view stops at the map edges.
				if( BattleMap.instance.gameType == GameType.EndlessMode ){
					vec.x = BattleMap.begin_x_point + 7 * BattleMap.box_width;
				}else {
					if (heroX > BattleMap.begin_x_point + 7 * BattleMap.box_width && heroX < BattleMap.end_x_point - 8 * BattleMap.box_width) {
						vec.x = heroX;
					}
				}
				// Vertical follow is limited to four boxes from the top and bottom bounds. Endless
				// mode keeps the camera 168 units below the hero.
				if (heroY > BattleMap.begin_y_point + 4 * BattleMap.box_height+downAddSpeed && heroY < BattleMap.end_y_point - 4 * BattleMap.box_height ) {
					if(BattleMap.instance.gameType == GameType.EndlessMode){
						vec.y = heroY-168;
					}else{
						vec.y = heroY;
					}
				}
				vec.z = -580;
				Camera.main.transform.localPosition = vec;
			} else if (BattleMap.instance.beforeGamePlaying) {
				cameraInitY = Camera.main.transform.localPosition.y;
				Camera.main.transform.localPosition = Vector3.Lerp (Camera.main.transform.localPosition, transform.localPosition, 0.1f);
				if (Vector3.Distance (Camera.main.transform.localPosition, transform.localPosition) < 0.1f) {
					BattleMap.instance.gamePlaying = true;
				}

			}
		} else {
			Camera.main.transform.localPosition = Vector3.Lerp (Camera.main.transform.localPosition, transform.localPosition, 0.1f);
		}
			
	}

	/// <summary>
	/// A step is added only while below the cap, so the speed can overshoot by up to one step. For
	/// example, 980 + 50 = 1030, and the next call clamps it to 1000.
	/// </summary>
	void AddUpDownSpeed ()
	{
		if (currentUpDownSpeed < currentUpDownMaxSpeed) {
			currentUpDownSpeed += addSpeed;
		} else if (currentUpDownSpeed > currentUpDownMaxSpeed) {
			currentUpDownSpeed = currentUpDownMaxSpeed;
		}
	}
	/// <summary>
	/// Same pattern downward: -990 - 20 = -1010, and the next call clamps it to -1000. Reaching
	/// that cap is what ZeroUpDownSpeed treats as a damaging fall.
	/// </summary>
	void ReduceUpDownSpeed ()
	{
		if (currentUpDownSpeed > (currentDownMaxSpeed * -1)) {
			currentUpDownSpeed -= downAddSpeed;
		} else if (currentUpDownSpeed < (currentDownMaxSpeed * -1)) {
			currentUpDownSpeed = (currentDownMaxSpeed * -1);
		}
	}
	/// <summary>
	/// Stopping at the fall cap first applies fall damage, then clears the speed. Every branch that
	/// lands or hits a ceiling goes through here.
	/// </summary>
	void ZeroUpDownSpeed ()
	{
		if (currentUpDownSpeed <= currentDownMaxSpeed * -1) {
			BeFaillAttack ();
		}
		currentUpDownSpeed = 0;
	}

	/// <summary>
	/// Moves by (x, y) if the leading edge stays in an empty cell. The probe point sits half a box
	/// minus the collider margin ahead in each moving direction, on both axes at once. If the probe
	/// cell is solid, the hero is snapped to its current cell centre, offset half a margin toward
	/// the motion on each moving axis, and stationary axes keep their position.
	/// </summary>
	void Move(float x,float y){
		Vector3 goToPosition = new Vector3 (transform.localPosition.x + x, transform.localPosition.y + y, 0f);
		float updownOne = 0f;
		float leftRightOne = 0f;
		if (x > 0)
			updownOne = BattleMap.box_width * 0.5f - BattleMap.widthBoxColliderLimit;
		else if (x < 0)
			updownOne = (BattleMap.box_width * 0.5f - BattleMap.widthBoxColliderLimit) * -1;
		
		if (y > 0)
			leftRightOne = BattleMap.box_height * 0.5f - BattleMap.heightBoxColliderLimit;
		else if (y < 0)
			leftRightOne = (BattleMap.box_height * 0.5f - BattleMap.heightBoxColliderLimit) * -1;
		
		int x_array = BattleMap.PositionToCoordinateX (goToPosition.x + updownOne);
		int y_array = BattleMap.PositionToCoordinateY (goToPosition.y + leftRightOne);
		if (BattleMap.instance.JudgeMapPointIsEmpty(x_array,y_array)) {
			transform.localPosition = goToPosition;
		} else {
			int temp_x_array = BattleMap.PositionToCoordinateX (transform.localPosition.x);
			int temp_y_array =  BattleMap.PositionToCoordinateY (transform.localPosition.y);
			Vector3 goBackPosition = BattleMap.SetPosition(temp_x_array,temp_y_array);
			float goX,goY;
			if (x > 0) {
				goX = goBackPosition.x + BattleMap.widthBoxColliderLimit * 0.5f;
			} else if (x < 0) {
				goX = goBackPosition.x + BattleMap.widthBoxColliderLimit * 0.5f * (-1);
			} else {
				goX = transform.localPosition.x;
			}
				

			if (y > 0) {
				goY = goBackPosition.y + BattleMap.heightBoxColliderLimit * 0.5f;
			} else if (y < 0) {
				goY = goBackPosition.y + BattleMap.heightBoxColliderLimit * 0.5f * (-1);
			} else {
				goY = transform.localPosition.y;
			}
				
			transform.localPosition = new Vector3 (goX, goY, 0);
		}

	}

	/// <summary>
	/// Prop cooldown in seconds. It starts at 2, so props become usable two seconds into play.
	/// </summary>
	public float propsCD_temp = 2f;
	/// <summary>
	/// Type 5 requires a neighbouring cell with soil ID 102, tested at (x, y + 1), (x - 1, y) and
	/// (x + 1, y) in that order. Types 7 and 8 are refused in endless mode. Every other case
	/// returns true.
	/// </summary>
	public bool JudgePropsCanUse(int propsID){
		Props props = ConfigData.props [propsID];
		if (props.Type == 5) {
			int x = BattleMap.PositionToCoordinateX (transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY (transform.localPosition.y);
			if (y + 1 < BattleMap.map_height && BattleMap.instance.mapItemArray [x, y + 1].soil.ID == 102) {
				return true;
			} else if (x - 1 >= 0 && BattleMap.instance.mapItemArray [x - 1, y].soil.ID == 102) {
				return true;
			} else if (x + 1 < BattleMap.map_width && BattleMap.instance.mapItemArray [x + 1, y].soil.ID == 102) {
				return true;
			} else {
				BattleMap.ShowTips ("没有可以炸的岩石！");
				return false;
			}
		} else if (BattleMap.instance.gameType == GameType.EndlessMode) {
			if (props.Type == 7 || props.Type == 8) {
				BattleMap.ShowTips ("无尽关卡不能使用！");
				return false;
			}
		}
		return true;
	}
	public void AttackByProps(int propsID){
		AttackByProps (propsID, false);
	}
	/// <summary>
	/// Unless AtOnce is true, the call is dropped while the cooldown runs. Every accepted call,
	/// forced or not, restarts the cooldown at 2 s.
	/// </summary>
	public void AttackByProps(int propsID, bool AtOnce){
		if (AtOnce == false) {
			if (propsCD_temp > 0) {
				return;
			}
		} 
		{
			propsCD_temp = 2;
		}
		Props props = ConfigData.props [propsID];
		if (props.Type == 1) {//影响氧气
			// Para1 is a fraction of the maximum: for example, 0.3 with MaxO2 100 adds 30, clamped
			// to 100. Blood works the same way on a 0..100 scale.
			oxygen += oxygenUpgrade.MaxO2 * props.Para1;
			if (oxygen > oxygenUpgrade.MaxO2)
				oxygen = oxygenUpgrade.MaxO2;

		} else if (props.Type == 2) {//影响生命值
			blood += 100*props.Para1;
			if (blood > 100)
				blood = 100;
		} else if (props.Type == 3) {
			// Bomb props are spawned as siblings of the hero at the centre of its current cell,
			// and the behaviour component is added at runtime with Para1 as its setting.
			int x = BattleMap.PositionToCoordinateX (transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY (transform.localPosition.y);
			GameObject obj=Instantiate (BattleMap.instance.Bomb1Prefab) as GameObject;
			obj.transform.parent = gameObject.transform.parent;
			obj.transform.localPosition =BattleMap.SetPosition(x,y);
			obj.transform.localScale = Vector3.one;
			obj.AddComponent<BombOne> ().SetData (props.Para1);
		} else if (props.Type == 4) {
			int x = BattleMap.PositionToCoordinateX (transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY (transform.localPosition.y);
			GameObject obj=Instantiate (BattleMap.instance.Bomb2Prefab) as GameObject;
			obj.transform.parent = gameObject.transform.parent;
			obj.transform.localPosition =BattleMap.SetPosition(x,y);
			obj.transform.localScale = Vector3.one;
			obj.AddComponent<BombTwo> ().SetData (props.Para1, "Monster");
		} else if (props.Type == 5) {
			int x = BattleMap.PositionToCoordinateX (transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY (transform.localPosition.y);
			// The first matching neighbour, in the same order as JudgePropsCanUse, receives the
			// TNT. -1 means none was found.
			int target_x = -1, target_y = -1;
			if (y + 1 < BattleMap.map_height && BattleMap.instance.mapItemArray [x, y + 1].soil.ID == 102) {
				target_x = x;
				target_y = y + 1;
			} else if (x - 1 >= 0 && BattleMap.instance.mapItemArray [x - 1, y].soil.ID == 102) {
				target_x = x - 1;
				target_y = y;
			} else if (x + 1 < BattleMap.map_width && BattleMap.instance.mapItemArray [x + 1, y].soil.ID == 102) {
				target_x = x + 1;
				target_y = y;
			}
			if (target_x != -1 && target_y != -1) {
				GameObject obj = Instantiate (BattleMap.instance.TNTPrefab) as GameObject;
				obj.transform.parent = gameObject.transform.parent;
				obj.transform.localPosition = BattleMap.SetPosition (target_x, target_y);
				obj.transform.localScale = Vector3.one;
				obj.AddComponent<TNT> ().SetData (props.Para1, target_x, target_y);
			}else {
				BattleMap.ShowTips ("周围没有岩石需要炸毁");
			}
		} else if (props.Type == 6) {
			// Among the hits of a radius-2 capsule cast at the hero that ignores the UI layer, the
			// nearest Monster-tagged collider whose Status is not dead becomes the target. With no
			// target, the bomb aims 100 units along the hero's forward vector.
			GameObject monster = null;
			float distance = 10000;
			RaycastHit[] hits = Physics.CapsuleCastAll (transform.position, transform.position, 2f, Vector3.forward, 0,~(1<<LayerMask.NameToLayer("UI")));
			for (int i = 0; i < hits.Length; i++) {
				if (hits [i].collider.gameObject.tag.Contains("Monster")) {
					if (hits [i].collider.transform.GetComponent<Status> ().isDie)
						continue;
					float temp = Vector3.Distance (transform.position, hits [i].collider.gameObject.transform.position);
					if (temp < distance) {
						distance = temp;
						monster = hits [i].collider.gameObject;
					}
				}
			}
			int x = BattleMap.PositionToCoordinateX (transform.localPosition.x);
			int y = BattleMap.PositionToCoordinateY (transform.localPosition.y);

			GameObject obj = Instantiate (BattleMap.instance.Bomb3Prefab) as GameObject;
			obj.transform.parent = gameObject.transform.parent;
			obj.transform.localPosition = BattleMap.SetPosition (x, y);
			obj.transform.localScale = Vector3.one;
			if (monster != null) {
				obj.AddComponent<BombThree> ().SetData (props.Para1, monster.transform, monster.transform.localPosition);
			} else {
				obj.AddComponent<BombThree> ().SetData (props.Para1, null, transform.localPosition + transform.forward*100);
			}
		} else if (props.Type == 7 || props.Type == 8) {
			// Moves the hero straight to the centre of cell (18, 7).
			transform.localPosition = BattleMap.SetPosition (18, 7);

		} else if( props.Type == 10 ) {			// 道具无敌状态
			status.PropsInvincibleFunction(props.Para1);
        }
        else if (props.Type == 16)
        {           // 烤焦士兵
            status.BurnEffectFunction(props.Para1);
        }
        else if (props.Type == 17)
        {           // 时间奖励，单位：秒，加到无尽时间的剩余时间里
            // Adds Para1 seconds to the endless timer, capped at its maximum: 50 current, 60 max,
            // plus 20 gives 60.
            if (props.Para1 > 0)
                BattleMap.instance.endLessTimerCurrent = Mathf.Min(BattleMap.instance.endLessTimerMax, BattleMap.instance.endLessTimerCurrent + props.Para1);
        }
    }
	/// <summary>
	/// Applies fall damage only while the speed is at or past the fall cap and the hero is below
	/// the surface (heroCurrentM &gt; 0).
	/// </summary>
	public void BeFaillAttack(){
		if (currentUpDownSpeed <= (currentDownMaxSpeed * -1)) {
			if(BattleMap.instance.heroCurrentM >0){
				status.DieFuchtion(0);
				BeAttack(true);
			}
		}
	}
	public void BeAttack(){
		BeAttack (false);
	}
	/// <summary>
	/// Update calls this every frame. Damage is applied only when status.dieOverTime is 0 or less
	/// and the hero is below the surface: falls cost FallHurt × 100 blood, anything else costs
	/// MaxHp × 100 (0.2 means 20). After that, while dieOverTime is under 2, it grows by the frame
	/// time and the sprite is toggled each call, which makes it blink; after 2 s the sprite is
	/// forced visible.
	/// </summary>
	public void BeAttack(bool IsFaill){
        if (status.dieOverTime <= 0 && BattleMap.instance.heroCurrentM > 0)
        {
			if(IsFaill){
				blood -=shoeUpgrade.FallHurt*100;
				AudioManager.instance.PlayHurtVoise();
				status.InvincibleFunction(2);
			}else{
				blood -= defendUpgrade.MaxHp * 100;
				AudioManager.instance.PlayHurtVoise();
				status.InvincibleFunction(2);
			}
			//	首次获得明穿战甲
			GameDataScript.AddIfFirstGetProps (GuideScript.HURT_GUIDE);
        }
        if (status.dieOverTime < 2)
        {
            status.dieOverTime += Time.deltaTime;
            spriteRender.enabled = !spriteRender.enabled;
        }
        else {
            if (!spriteRender.enabled)
            {
                spriteRender.enabled = true;
            }
        }

	}

    /// <summary>
    /// Endless runs also end when the timer reaches zero. Requiring the common state means the
    /// defeat sequence runs once: state, stop flags, die animation, and a delayed game-over panel.
    /// Death trophies and analytics are counted only outside endless mode.
    /// </summary>
    public void Dead()
    {
        bool deadJudge = false;
        bool extraRestartButtonEnable = false;
        if (BattleMap.instance.gameType == GameType.EndlessMode) {
            deadJudge = BattleMap.instance.endLessTimerCurrent <= 0 || blood <= 0;
        } else {
            deadJudge = blood <= 0;
            extraRestartButtonEnable = true;
        }
        if (BattleMap.instance.gameState == GameSate.common && BattleMap.instance.gamePlaying && deadJudge)
        {
			comboEffector.transform.localScale = Vector3.zero;
            BattleMap.instance.gameState = GameSate.defeat;
            BattleMap.instance.gameStop = true;
            BattleMap.instance.gamePlaying = false;
            animator.Play(Die);
            StartCoroutine(PlayDieAnimator());

			if(extraRestartButtonEnable){
				//	统计
				TrophyScript.Instance.TrophyTrigger(TrophyScript.DEATH_TIMES,1);
				AnalyseScript.Instance.AnalyseTrigger("fail_level");
			}
        }
    }

    /// <summary>
    /// Once the hero is within five rows of the map's end in endless mode, the next level is built
    /// and the hero keeps its offset from row map_height - 10 but is moved to the same offset from
    /// row 10. The camera's y is set to the same value so the view does not jump.
    /// </summary>
    public void EndlessTrriger(int y)
    {

        if (BattleMap.instance.gameType == GameType.EndlessMode && BattleMap.instance.gamePlaying && y >= BattleMap.map_height-5)
        {

            float currectHeroLocalPositionX = this.transform.localPosition.x;
            float currectHeroLocalPositionY = BattleMap.SetPosition(0, 10).y + transform.localPosition.y - BattleMap.SetPosition(0, BattleMap.map_height - 10).y;

            BattleMap.instance.NextLevel();
            transform.localPosition = new Vector3(currectHeroLocalPositionX, currectHeroLocalPositionY, 0);
            Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, currectHeroLocalPositionY, Camera.main.transform.localPosition.z);
        }
    }

    IEnumerator PlayDieAnimator()
    {
        yield return new WaitForSeconds(1.5f);
        BattleMap.instance.gameOverPanelScript.gameObject.SetActive(true);
		BattleMap.instance.gameOverPanelScript.SetData(0);
    }
	/// <summary>
	/// Marks the run as won and stops play. After one second, PlayVictoryAnimator turns play back
	/// on while the state stays victory, so Dead and Victory cannot fire again.
	/// </summary>
	public void Victory(){
		if (BattleMap.instance.gameState == GameSate.common && BattleMap.instance.gamePlaying) {
			BattleMap.instance.gameState = GameSate.victory;
			BattleMap.instance.gameStop = true;
			BattleMap.instance.gamePlaying = false;
			StartCoroutine (PlayVictoryAnimator ());
		}
	}
	IEnumerator PlayVictoryAnimator(){
		yield return new WaitForSeconds (1f);
		BattleMap.instance.gameStop = false;
		BattleMap.instance.gamePlaying = true;
	}

	/// <summary>
	/// Stops play and asks BattleMap to start the level again.
	/// </summary>
	public void DieFucntion(){
        BattleMap.instance.gamePlaying = false;
        BattleMap.instance.BeginGameLevel();
	}
}
