/*
 * Inspector references for one trophy list entry; a click is passed to TrophyScript.OnItemClick
 * only while Bg2 is active in the hierarchy.
 */
using UnityEngine;

public class TrophyItemValueScript : MonoBehaviour {

	public int ID;
	public UITexture Bg;
	public UITexture Bg2;
	public UISprite star1;
	public UISprite star2;
	public UISprite star3;
	public UISprite star4;
	public UISprite star5;
	public UILabel Title;
	public UILabel Dec;
	public GameObject Rewards;
	public UILabel RewardsValue;
	public UILabel Finish;
	
	void OnClick()
	{
		if(Bg2.gameObject.activeInHierarchy)
		{
			TrophyScript.Instance.OnItemClick (gameObject);
		}
	}
	
}
