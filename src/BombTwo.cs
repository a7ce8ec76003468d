/*
 * A bomb falls through the BattleMap grid until it lands, and explodes only when a collider whose
 * tag contains triggerTag enters it. The explosion hits every Status in a small sphere, plays the
 * sound and the Boom animation, and destroys the bomb two seconds later. If nothing triggers it
 * within 20 seconds of landing, it disappears without exploding. SetData must be called before any
 * collider enters, because the tag test reads triggerTag.
 */
using UnityEngine;

public class BombTwo : MonoBehaviour {
	float value;
	Animator animator;
	bool beginBomb;
	float bombBeginTime;
	bool hasPlayAudio;
	float currentUpDownSpeed=400;
	string triggerTag;
	// Use this for initialization
	void Start () 
	{
		animator=gameObject.GetComponent<Animator>();
		animator.Play("Idle");
		
		bombBeginTime=0;
		hasPlayAudio=false;
		beginBomb=true;
	}

	void OnTriggerEnter(Collider collider) {
		// beginBomb is cleared before Attack, so later entries during the two-second Boom cannot
		// hit again.
		if(beginBomb && collider.gameObject.tag.Contains(triggerTag))
		{
			beginBomb=false;
			Attack();
		}
	}

	public void SetData(float value, string triggerTag)
	{
		this.value=value;
		this.triggerTag=triggerTag;
	}
	void Attack()
	{
		// Any object with Status is hit, whatever its tag.
		RaycastHit[] hits=Physics.CapsuleCastAll(transform.position, transform.position, 0.2f, Vector3.forward, 0, ~(1<<LayerMask.NameToLayer("UI")));
		
		for(int i=0;i<hits.Length;i++)
		{
			Status status=hits[i].collider.gameObject.GetComponent<Status>();
			if(status)
			{
				status.DieFuchtion(1);
			}
		}
		AudioManager.instance.PlayBomb();
		animator.Play("Boom");
		
		Destroy(gameObject, 2);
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
		// After the explosion the bomb stops falling and counting, and stays in place while Boom
		// plays.
		if(!beginBomb)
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
		bool isDownEmpty=BattleMap.instance.JudgeMapPointIsEmpty(coordinateUpDown.x1, coordinateDown) && BattleMap.instance.JudgeMapPointIsEmpty(coordinateUpDown.x2, coordinateDown);
		if(isDownEmpty)
		{
			Move(0, currentUpDownSpeed*-1*Time.deltaTime);
		}
		else
		{
			if(beginBomb)
			{
				bombBeginTime+=Time.deltaTime;
				if(bombBeginTime>20 )
				{
					Destroy(gameObject);
				}
			}
		}
	}
}
