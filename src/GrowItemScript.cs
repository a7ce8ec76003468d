/*
 * A clicked entry passes its own GameObject to GrowScript.Instance.OnGrowItemSelect.
 */
using UnityEngine;

public class GrowItemScript : MonoBehaviour {

	public UISprite Icon;

	
	public UISlider SliderLeft;
	public UISlider SliderRight;

	public UISprite Selected;
	
	public int ID;


	void OnClick() {
		GrowScript.Instance.OnGrowItemSelect(this.gameObject);
	}
}
