/*
 * A dropped bomb falls through the BattleMap grid until the row below it is filled, then counts
 * the time it has spent landed. Past two seconds it hits once, plays the bomb sound and the Boom
 * animation; past four seconds it destroys itself. Nothing moves or counts while BattleMap reports
 * gameStop.
 */
using UnityEngine;

public class BombOne : MonoBehaviour {
	float value;
	Animator animator;
	bool beginBomb;
	float bombBeginTime;
	bool hasPlayAudio;
	float currentUpDownSpeed=400;
	// Use this for initialization
	void Start () 
	{
		animator=gameObject.GetComponent<Animator>();
		animator.Play("Idle");
		
		bombBeginTime=0;
		hasPlayAudio=false;
		beginBomb=true;
	}
	public void SetData(float value)
	{
		this.value=value;
	}
	void Attack()
	{
		// A zero-length cast at the bomb's centre with radius 0.2 returns the colliders
		// overlapping that small sphere, and the mask keeps every layer except UI.
		RaycastHit[] hits=Physics.CapsuleCastAll(transform.position, transform.position, 0.2f, Vector3.forward, 0, ~(1<<LayerMask.NameToLayer("UI")));
		
		for(int i=0;i<hits.Length;i++)
		{
			Status status=hits[i].collider.gameObject.GetComponent<Status>();
			if(status && hits[i].collider.gameObject.tag.Contains("Monster"))
			{
				status.DieFuchtion(1);
			}
		}
	}
	void Move(float x, float y)
	{
		transform.localPosition += new Vector3(x, y, 0);
	}
	// Update is called once per frame
	void Update () 
	{
		if(BattleMap.instance && BattleMap.instance.gameStop)
		{
			return;
		}

		int coordinateX=BattleMap.PositionToCoordinateX(transform.localPosition.x);
		int coordinateY=BattleMap.PositionToCoordinateY(transform.localPosition.y);
		Vector3 coordinatePosition=BattleMap.SetPosition(coordinateX, coordinateY);
		
		int coordinateLeft=BattleMap.PositionToCoordinateLeftX(transform.localPosition.x);
		int coordinateRight=BattleMap.PositionToCoordinateRightX(transform.localPosition.x);
		YY coordinateLeftRight=BattleMap.PositionToCoordinateLeftRightYY(transform.localPosition.y);
		int coordinateUp=BattleMap.PositionToCoordinateUpY(transform.localPosition.y);
		int coordinateDown=BattleMap.PositionToCoordinateDownY(transform.localPosition.y);
		XX coordinateUpDown=BattleMap.PositionToCoordinateUpDownXX(transform.localPosition.x);
		
		// Falling continues only while both columns the bomb spans are empty in the row below.
		bool isDownEmpty=BattleMap.instance.JudgeMapPointIsEmpty(coordinateUpDown.x1, coordinateDown) && BattleMap.instance.JudgeMapPointIsEmpty(coordinateUpDown.x2, coordinateDown);

		
		if(isDownEmpty)
		{
			Move(0, currentUpDownSpeed*-1*Time.deltaTime);
		}
		else
		{
			if(beginBomb)
			{
				// If the row below empties again, the bomb falls and this timer pauses at its
				// current value.
				bombBeginTime+=Time.deltaTime;
				if(bombBeginTime>4)
				{
					Destroy(gameObject);
				}
				else if(bombBeginTime>2)
				{
					// Runs once, even though this branch repeats every frame between 2 and 4
					// seconds.
					if(!hasPlayAudio)
					{
						Attack();
						hasPlayAudio=true;
						AudioManager.instance.PlayBomb();
					}
					animator.Play("Boom");
				}
			}
		}
	}
}
