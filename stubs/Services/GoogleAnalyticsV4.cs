// Stand-in for the Google Analytics V4 Unity SDK: the tracker object, which sends screen and
// event hits.
using UnityEngine;

//=================================================================================
// Google Analytics tracker
//=================================================================================
public class GoogleAnalyticsV4 : MonoBehaviour
{
	/// <summary>
	/// The tracker in the scene, set when it wakes.
	/// </summary>
	public static GoogleAnalyticsV4 instance;

	/// <summary>
	/// Whether a session is open.
	/// </summary>
	public bool IsSession { get; private set; }

	void Awake()
	{
		instance = this;
	}

	public void StartSession()
	{
		IsSession = true;
	}

	public void StopSession()
	{
		IsSession = false;
	}

	public void LogScreen(string title)
	{
		ServiceLog.Print("[analytics] screen " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		ServiceLog.Print("[analytics] event " + eventCategory + "/" + eventAction + "/" + eventLabel + " " + value);
	}
}
