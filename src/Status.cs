/*
 * Keeps one character's hurt and timed states. DieFuchtion records a target blood value and marks
 * a hurt only when neither invincibility timer is running. Update counts down the invincibility,
 * prop-invincibility and burn timers, and pauses them while gameStop is set.
 */
using UnityEngine;

public class Status : MonoBehaviour
{
	[HideInInspector]
	public float heroDesBlood;//期望血量
	[HideInInspector]
	public bool isHurt;//是受伤
	[HideInInspector]
	public bool isDie;//死亡
	[HideInInspector]
	public float dieOverTime = 2f;//死亡后多久不能交互
    private float Invincible;
    private float PropsInvincible;
    private float BurnEffect;

	//期望血量
	public void DieFuchtion(float heroDesBlood = 0)
	{
        // Either timer above 0 blocks the hit completely.
        if (Invincible <= 0 && PropsInvincible<=0)
        {
            this.heroDesBlood = heroDesBlood;
            isHurt = true;
            dieOverTime = 0;
        }
	}

	void Update() 
	{
        // With no BattleMap instance the timers keep running.
        if (BattleMap.instance && BattleMap.instance.gameStop)
            return;
        if (Invincible > 0)
        {
            Invincible -= Time.deltaTime;
        }
        if (PropsInvincible > 0)
        {
            PropsInvincible -= Time.deltaTime;
        }
        if (BurnEffect > 0)
        {
            BurnEffect -= Time.deltaTime;
        }
	}
    public void InvincibleFunction(float Invincible)
    {
        // Overwrites the remaining time instead of adding to it. Example: setting 3 while 1 second
        // remains leaves 3.
        this.Invincible = Invincible;
    }
    public bool IsInvincible()
    {
        return Invincible > 0;
    }
    public void PropsInvincibleFunction(float PropsInvincible)
    {
        this.PropsInvincible = PropsInvincible;
    }
    public bool IsPropsInvincible()
    {
        return PropsInvincible >0;
    }
    public void BurnEffectFunction(float BurnEffect)
    {
        this.BurnEffect = BurnEffect;
    }
    public bool IsBurnEffect()
    {
        return BurnEffect > 0;
    }
}
