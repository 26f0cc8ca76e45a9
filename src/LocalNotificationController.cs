/*
 * Schedules a local notification when the app is paused, and cancels it on start and on resume,
 * all under the same id 1. The object survives scene loads. Scheduling needs SaveManager to exist
 * with push enabled.
 */
using UnityEngine;
using System;

public class LocalNotificationController : MonoBehaviour
{
	const int LocalNotificationNo = 1;

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	// Use this for initialization
	void Start()
	{
		Plugins.CancelLocalNotification(LocalNotificationNo);
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			if(SaveManager.Instance != null && SaveManager.Instance.Config.IsPush)
			{
				DateTime limitTime = DateTime.Now.AddSeconds(Define.LOCAL_NOTIFICATION_LATE_SEC); 
				Plugins.SendLocalNotification(Utility.UnixMilliseconds(limitTime), LocalNotificationNo, 
					Define.APP_NAME, Define.LOCAL_NOTIFICATION_MESSAGE);
			}
		}
		else
		{
			Plugins.CancelLocalNotification(LocalNotificationNo);
		}
	}
	
	public void OnApplicationQuit()
	{
	}
}
