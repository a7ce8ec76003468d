/*
 * Floating tip text that drifts upward for about one second and then destroys itself.
 */
using UnityEngine;

public class ShowTips : MonoBehaviour 
{
	UILabel showText;
	private float showTime ;
	// Use this for initialization
	void Start () 
	{
	}

	public void SetData(string str)
	{
		showText = gameObject.GetComponentInChildren<UILabel>();
		showText.text = str;
	}

	void Update() 
	{
		// showTime starts at 0, so the tip rises 0.5 units per second in local space for about one
		// second, roughly 0.5 units in all.
		if (showTime <= 1.0f)
        {
            transform.Translate(0, Time.deltaTime * 0.5f, 0);
            showTime += Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
	}

}
