// Stand-in for the NGUI user-interface plug-in: the widgets, buttons, grid, slider, tween,
// event listener and NGUITools members that the game's scripts call. No drawing: the host
// reads the widgets' values. A click reaches an active object with an enabled collider.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    float fill = 1f;
    /// <summary>Kept between 0 and 1, as NGUI does.</summary>
    public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Texture2D mainTexture;
}

public class UIButton : MonoBehaviour
{
    public string normalSprite = "";
    /// <summary>Switches the object's collider, so a disabled button takes no clicks.</summary>
    public bool isEnabled
    {
        get { Collider c = GetComponent<Collider>(); return c != null && c.enabled; }
        set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
    }
}

public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
    public void AddChild(Transform trans) { trans.parent = transform; }
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public void PlayForward() { transform.localPosition = to; }
    public void PlayReverse() { transform.localPosition = from; }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

public static class NGUITools
{
    /// <summary>Instantiates the prefab under parent, at local position zero and scale one.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
