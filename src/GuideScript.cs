/*
 * Shows full-screen guide images and pauses the battle while one is open. ShowPanel passes the
 * type to UpdateView, which loads the matching texture into MainGuide. Only when UpdateView
 * accepts the type does ShowPanel hide the main panel, show the guide and set
 * BattleMap.instance.gameStop. Both close buttons call HidePanel, which undoes all three.
 * IsNeedGuidShow handles the hurt and no-oxygen types directly; any other value is treated as a
 * prop ID whose configured Show name picks the texture.
 */
using UnityEngine;

public class GuideScript : MonoBehaviour
{
    /// <summary>
    /// Guide types passed to ShowPanel. IsNeedGuidShow checks 4 and 5 before treating its argument
    /// as a prop ID.
    /// </summary>
    public const int MAIN_GUIDE = 1;
    public const int ENDLESS_GUIDE = 2;
    public const int PROPS_GUIDE = 3;
	public const int HURT_GUIDE = 4;
	public const int NOO2_GUIDE = 5;
	public const int DEAD_GUIDE = 6;

    public GameObject UIGuide;

    private GuideValueScript m_value;
    public static GuideScript Instance;

    void Awake()
    {
        Instance = this;
        UIGuide.SetActive(false);
        m_value = UIGuide.GetComponent<GuideValueScript>();
    }

    void OnEnable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickGuideClose;
        UIEventListener.Get(m_value.WordClose.gameObject).onClick += OnClickGuideClose;
    }

    void OnDisable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickGuideClose;
        UIEventListener.Get(m_value.WordClose.gameObject).onClick -= OnClickGuideClose;
    }

    void OnDestroy()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickGuideClose;
        UIEventListener.Get(m_value.WordClose.gameObject).onClick -= OnClickGuideClose;
    }

    void OnClickGuideClose(GameObject go)
    {
        HidePanel();
    }

    public void ShowPanel()
    {
        ShowPanel(MAIN_GUIDE);
    }

    public void ShowPanel(int ShowType)
    {
        // Nothing opens or pauses unless UpdateView accepts the type.
        if (UpdateView(ShowType))
        {
            GameControy.instance.HideMainPanel();
            UIGuide.gameObject.SetActive(true);
            BattleMap.instance.gameStop = true;
        }
    }

    /// <summary>
    /// Always shows the main panel again and unpauses the battle, whatever the state was before
    /// ShowPanel.
    /// </summary>
    public void HidePanel()
    {
        UIGuide.gameObject.SetActive(false);
        GameControy.instance.ShowMainPanel();
        BattleMap.instance.gameStop = false;
    }


    private bool UpdateView(int ShowType)
    {
        switch (ShowType)
        {
            case MAIN_GUIDE:
                Texture2D mext = (Texture2D)Resources.Load("Guide/WalkShow");

                m_value.MainGuide.GetComponent<UITexture>().mainTexture = mext;

                return true;
            case ENDLESS_GUIDE:
                mext = (Texture2D)Resources.Load("Guide/EndlessMode");

                m_value.MainGuide.GetComponent<UITexture>().mainTexture = mext;
                return true;
            // Keeps the texture already set; IsNeedGuidShow loads it before asking for this type.
            case PROPS_GUIDE:
                

                return true;

			case HURT_GUIDE:

				mext = (Texture2D)Resources.Load("Guide/HurtShow");
				
				m_value.MainGuide.GetComponent<UITexture>().mainTexture = mext;
				
				return true;
			case NOO2_GUIDE:
				
				mext = (Texture2D)Resources.Load("Guide/PowerreplyShow");
				
				m_value.MainGuide.GetComponent<UITexture>().mainTexture = mext;
				
				return true;
			case DEAD_GUIDE:
				
				mext = (Texture2D)Resources.Load("Guide/DeathShow");
				
				m_value.MainGuide.GetComponent<UITexture>().mainTexture = mext;
				
				return true;
            // Unknown types return false, so ShowPanel changes nothing.
            default:
                break;
        }
        return false;
    }

    public void IsNeedGuidShow(int PropsIdOrGuidType)
    {
        if (PropsIdOrGuidType == HURT_GUIDE || PropsIdOrGuidType == NOO2_GUIDE)
        {
            ShowPanel(PropsIdOrGuidType);
            return;
        }
        // A Show name of two characters or fewer means the prop has no guide; a longer name is
        // loaded from the Guide folder.
        if (ConfigData.props[PropsIdOrGuidType].Show.Length>2)
        {
            Texture2D mext = (Texture2D)Resources.Load("Guide/" + ConfigData.props[PropsIdOrGuidType].Show);
            m_value.MainGuide.GetComponent<UITexture>().mainTexture = mext;

            ShowPanel(PROPS_GUIDE);
        }
    }
}
