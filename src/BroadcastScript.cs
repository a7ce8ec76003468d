/*
 * A singleton shows a broadcast panel for 1.5 seconds after ShowPanel and hides it once Time.time
 * passes that deadline or when the panel is clicked. In chapter mode the panel's tag sprite starts
 * at scale one with the background hidden. It then grows by deltaTime each frame and reaches about
 * 2.5 by the deadline.
 */
using UnityEngine;

public class BroadcastScript : MonoBehaviour {

	public const int CHAPTER_BC = 1;
	public const int ENDLESS_BC = 2;

	public const int ACHIEVEMENT_BC = 3;
	public static BroadcastScript Instance;

	public GameObject UIBroadcast;

	private int BroadcastType;
	private int ParamInt;
	
	private float BroadcastHideTs;
	
	private BroadcastValueScript m_value;

	void Awake()
	{
		Instance = this;
		UIBroadcast.SetActive(false);
		m_value = UIBroadcast.GetComponent<BroadcastValueScript>();
	}

	void Update () 
	{
		// Runs every frame, so HidePanel is called again on each frame after the deadline.
		if(Time.time>BroadcastHideTs)
		{
			HidePanel();
		}
		else
		{
			DoCartoon();
		}
	}

	void OnEnable() 
	{
		// Awake runs before OnEnable, so m_value is already cached here.
		UIEventListener.Get (m_value.gameObject).onClick += OnClickTask;
	}

	void OnDisable() 
	{
		UIEventListener.Get (m_value.gameObject).onClick -= OnClickTask;
	}

	void OnDestroy() 
	{
		UIEventListener.Get (m_value.gameObject).onClick -= OnClickTask;
	}

	void OnClickTask(GameObject go)
	{
		Debug.Log ("Click broadcast tips!");
		HidePanel();
	}
	
	//Show and display panel
	public void ShowPanel(int LevelId,int BCType)
	{
		BroadcastType = BCType;
		ParamInt = LevelId;
		ShowPanel();
	}

	public void ShowPanel()
	{
		BroadcastHideTs = Time.time + 1.5f;
		UIBroadcast.gameObject.SetActive(true);
		UpdateView();
	}

	public void HidePanel()
	{
		UIBroadcast.gameObject.SetActive(false);
	}
	
	private void UpdateView()
	{
		switch(BroadcastType)
		{
		case CHAPTER_BC:
			m_value.Tag.transform.localScale = Vector3.one;
			m_value.Bg.SetActive(false);
			break;
		case ENDLESS_BC:
			break;
		default:
			break;
		}
	}
	private void DoCartoon()
	{
		switch(BroadcastType)
		{
		case CHAPTER_BC:
			float Ds = Time.deltaTime;
			// The Z scale is set to zero on each frame.
			m_value.Tag.transform.localScale = new Vector3(m_value.Tag.transform.localScale.x+Ds,m_value.Tag.transform.localScale.y+Ds,0);
			break;
		case ENDLESS_BC:
			break;
		default:
			break;
		}
	}

}
