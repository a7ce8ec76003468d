using UnityEngine;

/// <summary>
/// Persists across scenes and reports session start, pause, resume and quit to Umeng Analytics.
/// </summary>
public class UmengManager : MonoBehaviour {
    private bool isPause = true;

	void Start ()
    {
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}

 /// <summary>
 /// Unity's pause flag is ignored, so calls alternate: the first reports a pause, the next a
 /// resume.
 /// </summary>
 private void OnApplicationPause( )
{
    if ( isPause )
     {
        Umeng.Analytics.onPause();
     } 
     else
     {
          Umeng.Analytics.onResume( Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId );
      }
     isPause = !isPause;
 }
 private void OnApplicationQuit( )
{
     Umeng.Analytics.onKillProcess();
 }
}
