/*
 * A timed charge that, once started, waits one second, resets the soil of the map cell given to
 * SetData, plays the blast animation and sound, and destroys itself after three seconds.
 */
using UnityEngine;

public class TNT : MonoBehaviour {
	float currentUpDownSpeed = 400;
	private float value;
	private Animator animator;
	private bool beginBomb = false;
	private float bombBeginTime = 0;
	private bool hasPlayAudio = false;
	private int x,y;
	// Use this for initialization
	void Start () {
		animator = this.gameObject.GetComponent<Animator>();
		animator.Play("Idle");
		bombBeginTime = 0;
		hasPlayAudio = false;
		beginBomb = true;
	}
	/// <summary>
	/// Sets the target map cell; Attack ignores cells outside BattleMap.map_width by map_height.
	/// </summary>
	public void SetData(float value, int x, int y){
		this.value = value;
		this.x = x;
		this.y = y;
	}

	private void Attack() {
		if (x >= 0 && x < BattleMap.map_width && y >= 0 && y < BattleMap.map_height)
		{
			BattleMap.instance.mapItemArray [x, y].ResetSoil (x,y);
		}
	}

	private void Move(float x, float y)
	{
		transform.localPosition += new Vector3 (x, y, 0);
	}
	
	void Update () {
		if (BattleMap.instance && BattleMap.instance.gameStop)
		                return;
		// The timer only advances on unpaused frames; hasPlayAudio keeps the cell reset and sound
		// to the first frame past 1 s, while the blast animation plays until 3 s.
		if(beginBomb){
			bombBeginTime += Time.deltaTime;
			if(bombBeginTime > 3){
				Destroy(this.gameObject);
			}else if(bombBeginTime > 1){
				if(!hasPlayAudio){
					Attack();
					hasPlayAudio = true;
					AudioManager.instance.PlayBomb ();
				}
				animator.Play("Boom");
			}
		}
	}
}
