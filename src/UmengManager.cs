/*
 * Keeps a persistent object that forwards the app lifecycle to Umeng.Analytics. It resumes on wake
 * and on unpause, pauses on pause, and kills the process record on quit, using the configured key
 * and channel.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour {
	private bool isPause = true;
	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(transform.gameObject);
		Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{	
			Umeng.Analytics.onPause();
		}
		else
		{
			Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
		}
		isPause = pauseStatus;
	}

	void OnApplicationQuit()
	{
		Umeng.Analytics.onKillProcess();
	}
}
