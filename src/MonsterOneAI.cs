/*
 * Drives one walking monster: SetMonster loads its data and must run before the first Update,
 * which then either runs the death sequence or moves it. While not dying it falls when the cells
 * below are empty, otherwise patrols left and right, stepping only while the cell below the next
 * column is not empty, and keeps itself in BattleMap's per-row monster list. After two seconds of
 * dying it drops loot from a pooled object, grants rewards, clears its spawn cell's low part and
 * destroys itself. Touching the Hero calls DieFuchtion on the hero's or its own Status at most
 * every 1.5 s.
 */
using UnityEngine;

public class MonsterOneAI : MonoBehaviour
{
    private int x_borth_array;
    private int y_borth_array;

    public Monster monster;
   
    /// <summary>
    /// Row of the BattleMap.monsterList bucket holding this object; starts at 0 until the first
    /// patrol frame.
    /// </summary>
    private int MonsterListLayer;
    private Animator animator;
    private SpriteRenderer spriteRenderer;

    Status status;
    int blood;
    float AttackCD;
    float turnCD;
    string Idle = "Idle";
    string Die = "Die";
    string Left = "Left";
    string Right = "Right";
    float currentUpDownSpeed = 400;
    float LeftRightSpeed = 100;
    bool toLeft = true;
    /// <summary>
    /// Seconds a blocked monster waits before reversing; each step resets turnCD to this.
    /// </summary>
    float TurnCDValue = 1f;
    /// <summary>
    /// Starts blood at monster.Hp and gives the sprite its own material copy, so later material
    /// changes touch only this monster.
    /// </summary>
    public void SetMonster(Monster monster, int x_borth_array, int y_borth_array)
    {
        this.x_borth_array = x_borth_array;
        this.y_borth_array = y_borth_array;
        this.monster = monster;
        this.blood = monster.Hp;

        spriteRenderer = this.gameObject.GetComponentInChildren<SpriteRenderer>();
        spriteRenderer.material = Instantiate(spriteRenderer.material) as Material;

        gameObject.tag = "MonsterOne";
    }

    void Start()
    {
        animator = this.gameObject.GetComponentInChildren<Animator>();
        // Update and OnTriggerStay read this Status.
        status = this.gameObject.AddComponent<Status>();
        animator.Play(Idle);
    }

    void Move(float x, float y)
    {
        this.transform.localPosition += new Vector3(x, y, 0);
    }

	/// <summary>
	/// Moves this object from the old row's list to row y_array when the row changes; the Contains
	/// checks keep each list free of duplicates. It then deactivates the monster, and hides the
	/// boss bar for type 2, once its row is more than 10 from BattleMap.y_coordinate_old: for rows
	/// 25 and 12 the gap is 13.
	/// </summary>
	void NeedUpdeteMonsterListLayer(int y_array)
    {
        if (MonsterListLayer != y_array && BattleMap.instance != null)
        {
            if (BattleMap.instance.monsterList[MonsterListLayer].monsterList.Contains(this.gameObject))
            {
                BattleMap.instance.monsterList[MonsterListLayer].monsterList.Remove(this.gameObject);
            }
            if (!BattleMap.instance.monsterList[y_array].monsterList.Contains(this.gameObject))
            {
                BattleMap.instance.monsterList[y_array].monsterList.Add(this.gameObject);
            }
            MonsterListLayer = y_array;
        }
        if (MonsterListLayer - BattleMap.instance.y_coordinate_old < -10 || MonsterListLayer - BattleMap.instance.y_coordinate_old > 10)
        {
            if (monster.type == 2)
            {
                BattleMap.instance.bossBlood.gameObject.SetActive(false);
            }
            this.gameObject.SetActive(false);
        }   
    }

    void Update()
    {
        // Set by PauseScript.ShowPanel; nothing moves, dies or counts down meanwhile.
        if (BattleMap.instance != null && BattleMap.instance.gameStop)
        {
            return;
        }
        #region Update BOSS血条
        if(monster.type == 2)
        {
            if (!BattleMap.instance.bossBlood.gameObject.activeSelf)
            {
                BattleMap.instance.bossBlood.gameObject.SetActive(true);
            }
            BattleMap.instance.bossBlood.blood.fillAmount = (float)this.blood/this.monster.Hp;
        }
        #endregion
        // Each hurt frame costs one blood. If any is left the flag clears and this frame skips
        // movement; at 0 or below isHurt stays set, so every later frame re-enters the death
        // branch and plays Die until dieOverTime passes 2 s.
        if (status.isHurt)
        {
            blood -= 1;
            if (blood > 0)
            {
                status.isHurt = false;
                return;
            }
            else
            {
                if (!status.isDie)
                {
                    status.isDie = true;
                }
                if (status.dieOverTime < 2)
                {
                    status.dieOverTime += Time.deltaTime;
                }
                else
                {
                    #region 数据修改
                    if (BattleMap.instance.monsterList[MonsterListLayer].monsterList.Contains(this.gameObject))
                    {
                        BattleMap.instance.monsterList[MonsterListLayer].monsterList.Remove(this.gameObject);
                    }
                    // Loot appears on the tile under the monster's current position, and only when
                    // that tile exists and monster.props names a drop table.
                    int x = BattleMap.PositionToCoordinateX(this.transform.localPosition.x);
                    int y = BattleMap.PositionToCoordinateY(this.transform.localPosition.y);
                    //掉落物处理

                    if (BattleMap.instance.mapItemArray[x, y] != null && ConfigData.drops.ContainsKey(monster.props))
                    {
                        int pid = GetDropPropsId(monster.props);
                        if (pid > 0 && ConfigData.props.ContainsKey(pid))
                        {
                            
                            GameObject pObject;
                            int index= 0;
                            // Reuses the first inactive object in cacheGoodsObject; if none, a new
                            // MapGoods instance is created and added to the pool. It is then
                            // reparented to the tile and centred on it.
                            for(index = 0;index<BattleMap.instance.cacheGoodsObject.Count;index++)
                            {
                                if(!BattleMap.instance.cacheGoodsObject[index].activeSelf)
                                {
                                    break;
                                }
                            }
                            if (index < BattleMap.instance.cacheGoodsObject.Count)
                            {
                                pObject = BattleMap.instance.cacheGoodsObject[index];
                            }
                            else
                            {
                                pObject = NGUITools.AddChild(BattleMap.instance.mapItemArray[x, y].gameObject, Resources.Load("MapGoods") as GameObject);
                                BattleMap.instance.cacheGoodsObject.Add(pObject);
                            }
                            pObject.SetActive(true);
                            pObject.transform.parent = BattleMap.instance.mapItemArray[x, y].transform;
                            pObject.transform.localPosition = Vector3.zero;
                            Props props = ConfigData.props[pid];
                            // FunctionProps or GoodItem components left from a previous use are
                            // destroyed before the new one is added; type 14 props get
                            // FunctionProps, all others GoodItem.
                            if(pObject.GetComponent<FunctionProps>())
                            {
                                Destroy(pObject.GetComponent<FunctionProps>());
                            }
                            if(pObject.GetComponent<GoodItem>())
                            {
                                Destroy(pObject.GetComponent<GoodItem>());
                            }
                            if(props.Type == 14)
                            {
                                pObject.AddComponent<FunctionProps>().SetData(props);
                            }
                            else
                            {
                                pObject.AddComponent<GoodItem>().SetData(props);
                            }
                        }
                    }
                    // The reward prop goes straight into the bag, and a tip showing its name is
                    // spawned under the monster's parent.
                    if (ConfigData.props.ContainsKey(monster.rewardProps))
                    {
                        GameDataScript.BagPropsAdd(monster.rewardProps, 1);
                        GameObject showTips = NGUITools.AddChild(this.gameObject.transform.parent.gameObject, BattleMap.instance.tipsPrefab);
                        showTips.transform.localPosition = Vector3.zero;
                        showTips.AddComponent<ShowTips>().SetData(ConfigData.props[monster.rewardProps].Name);
                    }

                    // Clears the spawn cell's low part and keeps the high part: 37005 becomes
                    // 37000.
                    var id = BattleMap.instance.mapData[x_borth_array, y_borth_array];
                    BattleMap.instance.mapData[x_borth_array, y_borth_array] = (id / 1000) * 1000;
                    #endregion
                    // Killing a type 2 monster calls HeroScript.Victory.
                    if (monster.type == 2)
                    {
                        HeroScript.instance.Victory();
                    }

                    TaskScript.Instance.TaskTrigger(TaskScript.KILL_MONSTER, monster.ID, 1);
                    TrophyScript.Instance.TrophyTrigger(TrophyScript.KILL_MONSTER, 1);
                    Destroy(this.gameObject);
                }
                animator.Play(Die);
                return;
            }
        }
        // The monster's own cell, plus probe cells: one column left and right over two rows, and
        // one row up and down over two columns.
        int coordinateX = BattleMap.PositionToCoordinateX(this.transform.localPosition.x);
        int coordinateY = BattleMap.PositionToCoordinateY(this.transform.localPosition.y);
        Vector3 t2d = BattleMap.SetPosition(coordinateX, coordinateY);

        int coordinateLeftX = BattleMap.PositionToCoordinateLeftX(this.transform.localPosition.x);
        int coordinateRightX = BattleMap.PositionToCoordinateRightX(this.transform.localPosition.x);
        YY coordinateLeftRightYY = BattleMap.PositionToCoordinateLeftRightYY(this.transform.localPosition.y);
        int coordinateUpY = BattleMap.PositionToCoordinateUpY(this.transform.localPosition.y);
        int coordinateDownY = BattleMap.PositionToCoordinateDownY(this.transform.localPosition.y);
        XX coordinateUpDownXX = BattleMap.PositionToCoordinateUpDownXX(this.transform.localPosition.x);

        // Falls at currentUpDownSpeed while both cells below report empty; patrol and list updates
        // are skipped while falling.
        bool shouldDown = BattleMap.instance.JudgeMapPointIsEmpty(coordinateUpDownXX.x1, coordinateDownY) && BattleMap.instance.JudgeMapPointIsEmpty(coordinateUpDownXX.x2, coordinateDownY);
        if (shouldDown)
        {
            animator.Play(Idle);
            Move(0, currentUpDownSpeed * -1 * Time.deltaTime);
        }
        else
        {
            bool shouldLeft = BattleMap.instance.JudgeMapPointIsEmpty(coordinateLeftX, coordinateLeftRightYY.y1) && BattleMap.instance.JudgeMapPointIsEmpty(coordinateLeftX, coordinateLeftRightYY.y2);
            bool shouldRight = BattleMap.instance.JudgeMapPointIsEmpty(coordinateRightX, coordinateLeftRightYY.y1) && BattleMap.instance.JudgeMapPointIsEmpty(coordinateRightX, coordinateLeftRightYY.y2);
            // shouldLeftNext and shouldRightNext test the cell below the next column; a step is
            // taken only when that cell is not empty.
            bool shouldLeftNext = BattleMap.instance.JudgeMapPointIsEmpty(coordinateLeftX, coordinateDownY);
            bool shouldRightNext = BattleMap.instance.JudgeMapPointIsEmpty(coordinateRightX, coordinateDownY);
            // turnCD only counts down while the monster is not stepping. Blocked on the left, it
            // stands for 1 s (TurnCDValue) before toLeft flips; with both sides blocked it idles
            // and never flips.
            if(turnCD>0)
            {
                turnCD-=Time.deltaTime;
            }
            if (!shouldLeft && !shouldRight)
            {
                animator.Play(Idle);
            }
            else
            {
                if (toLeft)
                {
                    if (shouldLeft && !shouldLeftNext)
                    {
                        animator.Play(Left);
                        Move(LeftRightSpeed * Time.deltaTime * -1, 0);
                        turnCD = TurnCDValue;
                    }
                    else if(turnCD<=0)
                    {
                        toLeft = false;
                    }
                }
                else
                {
                    if (shouldRight &&!shouldRightNext)
                    {
                        animator.Play(Right);
                        Move(LeftRightSpeed * Time.deltaTime, 0);
                        turnCD = TurnCDValue;
                    }
                    else if(turnCD<=0)
                    {
                        toLeft = true;
                    }
                }
            }
			NeedUpdeteMonsterListLayer(coordinateY);
        }
        // Grows on every unpaused frame that reaches here, falling frames included.
        AttackCD += Time.deltaTime;
    }
    void OnTriggerStay(Collider collider)
    {
        // At most one hit per 1.5 s, and none while the monster is hurt. If the hero's Status
        // reports IsBurnEffect, the monster calls DieFuchtion(1) on its own Status instead of
        // hurting the hero.
        if (AttackCD >=1.5f && collider.gameObject.name == "Hero")
        {
            if (!status.isHurt)
            {
                AttackCD = 0;
                if (collider.gameObject.GetComponent<Status>().IsBurnEffect())
                {
                    status.DieFuchtion(1);
                }
                else
                {
                    collider.gameObject.GetComponent<Status>().DieFuchtion();
                }
            }
        }
    }

    void OnDisable()
    {
        // Hides the boss bar whenever a type 2 monster is disabled or destroyed, including the
        // distance cull.
        if (monster.type == 2)
        {
            BattleMap.instance.bossBlood.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Weighted pick from a roll of 0 to 99 with cumulative weights. For weights 20, 30 and 10:
    /// rolls 0–19 give item1, 20–49 item2, 50–59 item3, and the rest item4. Returns 0 when total is
    /// not positive.
    /// </summary>
    private int GetDropPropsId(int DropId)
    {
        // The caller checks ConfigData.drops.ContainsKey first, so this lookup gets a present key.
        Drop m_drop = ConfigData.drops[DropId];
        if (m_drop.total > 0)
        {
            int _rand = Random.Range(0, 100);
            if (_rand < m_drop.weight1)
            {
                return m_drop.item1;
            }
            else if (_rand < m_drop.weight1 + m_drop.weight2)
            {
                return m_drop.item2;
            }
            else if (_rand < m_drop.weight1 + m_drop.weight2 + m_drop.weight3)
            {
                return m_drop.item3;
            }
            else
            {
                return m_drop.item4;
            }
        }
        return 0;
    }
    
}
