/*
 * Runs a map hazard that kills the hero on contact while it is lethal. SetData sets the icon, and
 * Init loads an effect prefab by SubType: 1 loads shape, 3 loads fire, and 2 is always lethal with
 * no cycle. For other subtypes Update cycles: after props.Para1 seconds the hazard turns lethal
 * and plays its effect, and once the animation finishes it turns safe and the timer restarts.
 * OnTriggerStay kills at most once per PLAY_HURT_CD.
 */
using UnityEngine;

public class WeaponsItemScript : MonoBehaviour {

	const float PLAY_HURT_CD = 1.5f;

	Props props;

	float AppearCD = 0f;
	/// <summary>
	/// IsHurt marks the lethal phase. Ok stays false until Init has run, which keeps Update idle.
	/// </summary>
	bool IsHurt = false;
	bool Ok = false;
	/// <summary>
	/// Starts at zero, so the first kill waits PLAY_HURT_CD after Init; it stops growing once it
	/// reaches that value.
	/// </summary>
	float AttackCD = 0f;

	GameObject ShapeEffector = null;
	GameObject FireEffector = null;
	public GameObject EffectorGo = null;

	public void SetData(Props props)
	{
		this.props = props;
		UISprite sprite = gameObject.GetComponent<UISprite>();
		sprite.spriteName = props.Icon.ToString();

		Init ();
	}

	void Init()
	{
		IsHurt = false;

		switch (props.SubType) {
		case 1:
			if(ShapeEffector == null)
			{
				ShapeEffector = Resources.Load ("Effector/Prefab/ShapeEffector") as GameObject;
			}
			break;
		case 2:
			IsHurt = true;
			break;
		case 3:
			if(FireEffector == null)
			{
				FireEffector = Resources.Load ("Effector/Prefab/FireEffector") as GameObject;
			}
			break;
		default:
			break;
		}

		Ok = true;
		AttackCD = 0f;

		gameObject.tag = "Weapon";
	}

	
	// Update is called once per frame
	void Update () {

		if (!Ok) {
						return;
				}

		if (AttackCD < PLAY_HURT_CD) {
						AttackCD += Time.deltaTime;
		}

		if (props.SubType == 2) {
			return;
		}

		if (AppearCD < props.Para1) {
			AppearCD += Time.deltaTime;
		} else if (AppearCD >= props.Para1 && !IsHurt){

			//show sprite effector

			IsHurt = true;
			// Shape is tried before fire. A SubType with neither loaded still becomes lethal but
			// has no EffectorGo, so it stays lethal, as SubType 2 does.
			if(ShapeEffector)
			{
				ShowEffector(ShapeEffector);
			}else if(FireEffector)
			{
				ShowEffector(FireEffector);
			}
			
			
		}else if(EffectorGo && EffectorGo.transform.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f && IsHurt) {

			//remove sprite effector

			AppearCD = 0f;
			// The lethal phase ends only once the effect's animation has played through layer 0
			// (normalizedTime 1), which requires an EffectorGo.
			IsHurt = false;

			StopEffector();
		}



	}

	void OnTriggerStay(Collider collider)
	{
		if (AttackCD >= PLAY_HURT_CD) {
						if (collider.gameObject.name == "Hero" && IsHurt) {
				AttackCD = 0f;
				collider.gameObject.GetComponent<Status>().DieFuchtion();
						}
				}

	}

	void OnDestroy()
	{
		if (EffectorGo != null) {
			GameObject.Destroy(EffectorGo);		
		}

		if(ShapeEffector != null)
		{
			ShapeEffector = null;
		}
		
		if(FireEffector != null)
		{
			FireEffector = null;
		}



	}


	void ShowEffector(GameObject Prefab)
	{
		if (EffectorGo == null) {
						EffectorGo = GameObject.Instantiate (Prefab)as GameObject;
						EffectorGo.transform.parent = gameObject.transform;
						EffectorGo.transform.localPosition = Vector3.zero;
						EffectorGo.transform.localScale = Vector3.one;
						// Para2 sets the effect's rotation about z in degrees, and Para3, below,
						// sets the animator speed.
						EffectorGo.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, props.Para2));
						
						var range_mr = EffectorGo.gameObject.GetComponentInChildren<SpriteRenderer> ();
						// Each hazard gets its own copy of the material, so changes to it don't
						// reach other instances of the prefab.
						range_mr.material = Instantiate (range_mr.material) as Material;
				}
		EffectorGo.gameObject.SetActive (true);
		EffectorGo.transform.GetComponent<Animator>().speed = props.Para3;
		EffectorGo.transform.GetComponent<Animator>().Play("Idle");

	}

	void StopEffector()
	{
		EffectorGo.gameObject.SetActive (false);
	}
}
