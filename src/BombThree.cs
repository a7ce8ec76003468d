using UnityEngine;

/// <summary>
/// Homing bomb that flies toward a transform, or a fixed point once the target is gone or inactive,
/// and explodes on arrival.
/// </summary>
public class BombThree : MonoBehaviour {
	float value;
	Animator animator;
	bool beginBomb;
	float bombBeginTime;
	bool hasPlayAudio;
	Transform targetTransform;
	Vector3 targetPosition;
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
	public void SetData(float value, Transform targetTransform, Vector3 targetPosition)
	{
		this.value=value;
		this.targetTransform=targetTransform;
		this.targetPosition=targetPosition;
	}
	void Attack()
	{
		// Cleared first so Update stops moving the bomb during the two-second Boom before
		// destruction.
		beginBomb=false;
		
		RaycastHit[] hits=Physics.CapsuleCastAll(transform.position, transform.position, 0.2f, Vector3.forward, 0, ~(1<<LayerMask.NameToLayer("UI")));

		for(int i=0;i<hits.Length;i++)
		{
			Status status=hits[i].collider.gameObject.GetComponent<Status>();
			// Hits any object with a Status, without a tag check.
			if(status)
			{
				status.DieFuchtion(1);
			}
		}
		AudioManager.instance.PlayBomb();
		animator.Play("Boom");
		
		Destroy(gameObject, 2);
	}
	// Update is called once per frame
	void Update () 
	{
		if(BattleMap.instance && BattleMap.instance.gameStop)
		{
			return;
		}
		if(!beginBomb)
		{
			return;
		}

		// An inactive or null target falls back to the stored position, so targetPosition should
		// be set even when a transform is given.
		if(targetTransform!=null && targetTransform.gameObject.activeSelf)
		{
			Vector3 v=targetTransform.localPosition-transform.localPosition;
			// Atan2(x, y) measures from the up axis, negated so the sprite's top points along v.
			transform.localRotation=Quaternion.Euler(new Vector3(0,0,-Mathf.Atan2(v.x, v.y) * Mathf.Rad2Deg));
			// Moves currentUpDownSpeed units per second, as the other bombs fall.
			transform.localPosition=Vector3.MoveTowards(transform.localPosition, targetTransform.localPosition, currentUpDownSpeed*Time.deltaTime);
			// MoveTowards stops at the target, so arrival within the 20-unit radius is always
			// detected instead of overshooting.
			if(Vector3.Distance(transform.localPosition, targetTransform.localPosition)<=20)
			{
				beginBomb=false;
				Attack();
			}
		}
		else
		{
			Vector3 v=targetPosition-transform.localPosition;
			transform.localRotation=Quaternion.Euler(new Vector3(0,0,-Mathf.Atan2(v.x, v.y) * Mathf.Rad2Deg));
			transform.localPosition=Vector3.MoveTowards(transform.localPosition, targetPosition, currentUpDownSpeed*Time.deltaTime);
			if(Vector3.Distance(transform.localPosition, targetPosition)<=20)
			{
				beginBomb=false;
				Attack();
			}
		}
	}
}
