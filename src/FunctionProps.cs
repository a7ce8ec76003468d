/*
 * Places a pickup, with its sprite taken from the Props icon, that the hero can collect again each
 * time props.Para1 seconds have passed. SetData must run before the first frame, because Update
 * and OnTriggerEnter read props. tempCD starts at zero, so the first pickup also waits Para1
 * seconds. Update counts up to Para1 and then shows the sprite again. A successful bag add hides
 * the sprite and zeroes the timer, while a failed add only shows a tip.
 */
using UnityEngine;

public class FunctionProps : MonoBehaviour {

	private Props props;
	public UISprite sprite;

	private float tempCD;



	public void SetData(Props props)
	{
		this.props = props;
		sprite = gameObject.GetComponent<UISprite>();
		sprite.spriteName = props.Icon.ToString();
	}
	
	// Update is called once per frame
	 void Update () {
		if (tempCD < props.Para1) {
				tempCD += Time.deltaTime;
		}else{

			if(sprite.enabled == false)
			{
				sprite.enabled = true;
			}
		}
	}

	 void OnTriggerEnter (Collider collider)
	{
        // While cooling down, contacts are ignored; only a pickup by the hero restarts the timer.
        if(tempCD < props.Para1)
        {
            return;
        }

		if (collider.gameObject.name == "Hero")
		{
            if(GameDataScript.BagPropsAdd(props.Value,1))
            {
                AudioManager.instance.PlayPickUpVoise();
                GameObject go = NGUITools.AddChild(gameObject.transform.parent.gameObject,BattleMap.instance.tipsPrefab);
                go.transform.localPosition = Vector3.zero;
				go.AddComponent<ShowTips>().SetData(props.Name);
				sprite.enabled = false;		
				tempCD = 0;
            }
            else
            {
                GameObject go = NGUITools.AddChild(gameObject.transform.parent.gameObject, BattleMap.instance.tipsPrefab);
                go.transform.localPosition = Vector3.zero;
                go.AddComponent<ShowTips>().SetData("包裹空间不足");
            }
		}
	}
}
