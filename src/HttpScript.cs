using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton set in Awake; the last instance to wake is the one other scripts reach through
/// Instance.
/// </summary>
public class HttpScript : MonoBehaviour
{
    public static HttpScript Instance;
    public string url = "http://203.0.113.10:8080/";
    private void Awake()
    {
        Instance = this;
    }

    public void TestHttp()
    {
        StartCoroutine(DoTestHttp(1));
    }

    public void TestHttp(int tType)
    {
        StartCoroutine(DoTestHttp(tType));
    }

    /// <summary>
    /// Posts the pt field to url, waits for the request to finish, then logs either the
    /// error or the response body.
    /// </summary>
    IEnumerator DoTestHttp(int pt)
    {
		WWWForm form = new WWWForm ();
        form.AddField("pt",pt);
		WWW res = new WWW (url, form);
		yield return res;
		if (res.error != null) 
		{
			Debug.Log(res.error);
		}
		else
		{
			Debug.Log(res.text);
			
		}
		res.Dispose();
	}
}
