using UnityEngine;

/// <summary>
/// Persists across scenes and reports session start, pause, resume and quit to Umeng Analytics.
/// </summary>
public class UmengManager : MonoBehaviour {

	void Start ()
    {
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}

 /// <summary>
 /// Unity's pause flag picks the report: true a pause, false a resume.
 /// </summary>
 private void OnApplicationPause(bool isPause)
{
    if ( isPause )
     {
        Umeng.Analytics.onPause();
     } 
     else
     {
          Umeng.Analytics.onResume( Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId );
      }
 }
 private void OnApplicationQuit( )
{
     Umeng.Analytics.onKillProcess();
 }
}
