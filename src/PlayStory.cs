/*
 * Plays a scripted scene as a stage machine driven from Update. BeginStage creates or reuses the
 * characters through Init and JudgeAllObject, then adds one to stage, and each Update branch
 * animates its stage until it moves stage on by itself or stops. Stages 2 and 7 set IsPlay to
 * false and call TaskScript.Instance.UpdataView. Update then stays idle until IsPlay is true again
 * and stage is moved on from outside, taking 2 to 3 and 7 to 8. Stage 8 unpauses BattleMap,
 * records SetStory(1) and destroys this component, and its OnDestroy removes the spawned
 * characters.
 */
using UnityEngine;

public class PlayStory : MonoBehaviour
{

    private Animator hero;         //主角
    private Animator cunzhang;     //村长
    private Animator eBa1;         //恶霸1
    private Animator eBa2;         //恶霸2
    private Animator eBa3;         //恶霸3
    private GameObject Lighting;
    [HideInInspector]
    public int stage;
    private float time;
    public bool IsPlay = true;

    void Start()
    {
        // Pauses BattleMap from the first frame. Only stage 8 clears the flag again.
        BattleMap.instance.gameStop = true;
    }

    public void Init()
    {
        JudgeAllObject();
    }

    void Update()
    {
        if (IsPlay == true)
        {
            GameControy.instance.HideAllNPC();
            if (stage == 1)
            {
                
                // eBa1, eBa2 and eBa3 start 2, 2.2 and 2.3 units right of the hero and walk left
                // at one unit per second. They stop at 0.5, 0.26 and -0.26 from it, so eBa3, which
                // walks past the hero, arrives last after 2.56 seconds, and only its arrival ends
                // the stage.
                if (eBa1.transform.position.x - hero.transform.position.x > 0.5f)
                {
                    eBa1.transform.Translate(Time.deltaTime * -1, 0, 0);
                    eBa1.Play("Run");
                }
                else
                {
                    eBa1.Play("Idle");
                }

                if (eBa2.transform.position.x - hero.transform.position.x > 0.26f)
                {
                    eBa2.transform.Translate(Time.deltaTime * -1, 0, 0);
                    eBa2.Play("Run");
                }
                else
                {
                    eBa2.Play("Idle");
                }

                if (eBa3.transform.position.x - hero.transform.position.x > -0.26f)
                {
                    eBa3.transform.Translate(Time.deltaTime * -1, 0, 0);
                    eBa3.Play("Run");
                }
                else
                {
                    // The positive x scale flips eBa3 horizontally compared with the -0.7 it was
                    // given at spawn.
                    eBa3.transform.localScale = new Vector3(0.7f, 0.7f, 0f);
                    eBa3.Play("Idle");
                    stage = 2;
                }

                
            }
            else if (stage == 2)
            {
                IsPlay = false;
                TaskScript.Instance.UpdataView();
            }
            else if (stage == 3)
            {
                // Stage 3 lasts a single frame. It spawns the Lightning effect at the hero unless
                // one is still held, plays the hero's B state and hands over to the timed stage 4.
                time = 0;
                stage = 4;
                if(Lighting == null)
                {
                    Lighting = (GameObject)GameObject.Instantiate(UnityEngine.Resources.Load("Effector/Prefab/Lightning"));
                    Lighting.transform.parent = transform;
                    Lighting.transform.position = hero.transform.position ;
                    Lighting.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                    Lighting.transform.localScale = new Vector3(0.5f, 0.5f, 0f);
                }
                
                hero.Play("B");
            }
            else if (stage == 4)
            {
                time += Time.deltaTime;
                // After three seconds the hero plays Die and all three eBa flip to positive scale
                // and run. The effect is destroyed and its field cleared, so a later stage 3
                // spawns a new one.
                if(time >= 3f)
                {
                    time = 0f;
                    stage = 5;
                    hero.Play("Die");
                    eBa1.transform.localScale = new Vector3(0.7f, 0.7f, 0f);
                    eBa2.transform.localScale = new Vector3(0.7f, 0.7f, 0f);
                    eBa3.transform.localScale = new Vector3(0.7f, 0.7f, 0f);
                    eBa1.Play("Run");
                    eBa2.Play("Run");
                    eBa3.Play("Run");

                    if(Lighting != null)
                    {
                        Destroy(Lighting);
                        Lighting = null;
                    }
                }
            }
            else if (stage == 5)
            {
                // The eBa walk right at one unit per second. Once eBa3 is 2 units right of the
                // hero, stage 6 begins, and the translation below still runs on that frame.
                if(eBa3.transform.position.x - hero.transform.position.x >= 2f)
                {
                    stage = 6;
                    // cunzhang normally comes from JudgeAllObject and is reloaded here only if the
                    // field is null.
                    if(cunzhang == null)
                        cunzhang = ((GameObject)GameObject.Instantiate(UnityEngine.Resources.Load("Effector/Prefab/cunzhang"))).GetComponent<Animator>();

                    cunzhang.transform.parent = transform;
                    cunzhang.transform.position = hero.transform.position + new Vector3(2f, 0.1f, 0f);
                    cunzhang.transform.localScale = new Vector3(1f, 1f, 0f);
                }

                eBa1.transform.Translate(Time.deltaTime*1, 0, 0);
                eBa2.transform.Translate(Time.deltaTime*1, 0, 0);
                eBa3.transform.Translate(Time.deltaTime*1, 0, 0);
            }
            else if (stage == 6)
            {
                // cunzhang starts 2 units out and walks left until it is within 0.3 of the hero,
                // about 1.7 seconds. Then both idle and the scene pauses at stage 7.
                if (cunzhang.transform.position.x - hero.transform.position.x > 0.3f)
                {
                    cunzhang.transform.Translate(Time.deltaTime * -1, 0, 0);
                    cunzhang.Play("Left");
                }
                else
                {
                    hero.Play("Idle");
                    cunzhang.Play("Idle");
                    stage = 7;
                }
            }
            else if (stage == 7)
            {
                IsPlay = false;
                TaskScript.Instance.UpdataView();
            }
            else if (stage == 8)
            {
                BattleMap.instance.gameStop = false;
                GameDataScript.SetStory(1);
                GameControy.instance.ShowMainPanel();
                GameControy.instance.ShowAllNPC();
                // Removing the component runs OnDestroy, which destroys the spawned characters.
                Destroy(this);
            }
        }
    }

    //加载人物游戏物体
    private void JudgeAllObject()
    {
        // Each character is created only while its field is null, so repeated BeginStage calls
        // reuse the existing objects.
        if (hero == null)
        {
            // All spawn positions below are relative to the hero, so the hero must be resolved
            // first.
            hero = HeroScript.instance.GetComponent<Animator>();
        }

        if (eBa1 == null)
        {
            eBa1 = ((GameObject)GameObject.Instantiate(UnityEngine.Resources.Load("Effector/Prefab/eBaPrefab"))).GetComponent<Animator>();
            eBa1.transform.parent = transform;
            eBa1.transform.position = hero.transform.position + new Vector3(2f, 0f, 0f);
            eBa1.transform.localScale = new Vector3(-0.7f, 0.7f, 0f);
            SpriteRenderer sR = eBa1.gameObject.GetComponentInChildren<SpriteRenderer>();
            // A separate material copy for each character means that changing one sprite's
            // material leaves the others unchanged.
            sR.material = Instantiate(sR.material);
        }

        if (eBa2 == null)
        {
            // eBa2 and eBa3 are cloned from eBa1, so they need eBa1 to exist first. Each then gets
            // its own position, scale and material copy.
            eBa2 = ((GameObject)GameObject.Instantiate(eBa1.gameObject)).GetComponent<Animator>();
            eBa2.transform.parent = transform;
            eBa2.transform.position = hero.transform.position + new Vector3(2.2f, 0f, 0f);
            eBa2.transform.localScale = new Vector3(-0.7f, 0.7f, 0f);
            SpriteRenderer sR = eBa2.gameObject.GetComponentInChildren<SpriteRenderer>();
            sR.material = Instantiate(sR.material);
        }

        if (eBa3 == null)
        {
            eBa3 = ((GameObject)GameObject.Instantiate(eBa1.gameObject)).GetComponent<Animator>();
            eBa3.transform.parent = transform;
            eBa3.transform.position = hero.transform.position + new Vector3(2.3f, 0f, 0f);
            eBa3.transform.localScale = new Vector3(-0.7f, 0.7f, 0f);
            SpriteRenderer sR = eBa3.gameObject.GetComponentInChildren<SpriteRenderer>();
            sR.material = Instantiate(sR.material);
        }

        
        if (cunzhang == null)
        {
            cunzhang = ((GameObject)GameObject.Instantiate(UnityEngine.Resources.Load("Effector/Prefab/cunzhang"))).GetComponent<Animator>();
            cunzhang.transform.parent = transform;
            cunzhang.transform.position = hero.transform.position + new Vector3(2f, 0.1f, 0f);
            cunzhang.transform.localScale = new Vector3(1f, 1f, 0f);
            // Unlike the eBa, the sprite renderer is looked up on the cunzhang root object itself.
            SpriteRenderer sR = cunzhang.gameObject.GetComponent<SpriteRenderer>();
            sR.material = Instantiate(sR.material);
        }
    }

    /// <summary>
    /// Calling this again while a stage is still running skips that stage.
    /// </summary>
    public void BeginStage()
    {
        Init();
        stage++;
    }

    private void EndStory()
    {
        if(cunzhang != null)
            Destroy(cunzhang.gameObject);
        if(eBa1 != null)
            Destroy(eBa1.gameObject);
        if(eBa2 != null)
            Destroy(eBa2.gameObject);
        if(eBa3 != null)
            Destroy(eBa3.gameObject);
    }

    void OnDestroy()
    {
        EndStory();
    }
}
