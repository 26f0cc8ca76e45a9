// Stand-in for the game's native Android / iOS plugin bridge: screen density, the native alert,
// the review prompt, LINE and Instagram share, local notifications and push registration.
using System.Collections.Generic;
using UnityEngine;

//=================================================================================
// Native bridge
//=================================================================================
public static class Plugins
{
	//=== Host control =========
	/// <summary>
	/// Screen density the phone reports (3 for a 1080x1920 phone).
	/// </summary>
	public static float Density = 3.0f;

	/// <summary>
	/// Screen scale the phone reports (above 1 on a high-resolution display).
	/// </summary>
	public static float ScreenScale = 1.0f;

	/// <summary>
	/// A scheduled local notification.
	/// </summary>
	public class Notification
	{
		public long UnixMilliseconds;
		public string Title;
		public string Message;
	}

	/// <summary>
	/// Scheduled local notifications by id.
	/// </summary>
	public static readonly Dictionary<int, Notification> Notifications = new Dictionary<int, Notification>();

	/// <summary>
	/// Whether a native alert is open and waiting for an answer.
	/// </summary>
	public static bool IsAlertOpen { get; private set; }

	/// <summary>
	/// Whether the phone is registered for push.
	/// </summary>
	public static bool IsPushRegistered { get; private set; }

	//=== Private State =========
	private static string _AlertObjectName;
	private static string _AlertMethodName;

	//=== Screen =========
	public static float GetDensity()
	{
		return Density;
	}

	public static float GetScreenScale()
	{
		return ScreenScale;
	}

	//=== Alert =========
	/// <summary>
	/// Opens the alert; a null cancel text means a single button.
	/// </summary>
	public static void ShowAlert(string title, string msg, string cancel, string decide, string objectName, string methodName)
	{
		IsAlertOpen = true;
		_AlertObjectName = objectName;
		_AlertMethodName = methodName;
		string text = string.IsNullOrEmpty(title) ? msg : title + ": " + msg;
		string buttons = cancel == null ? decide : decide + "/" + cancel;
		ServiceLog.Print("[native] alert " + text + " [" + buttons + "]");
	}

	/// <summary>
	/// Host control: presses a button of the open alert ("0" decide, "1" cancel); the phone sends
	/// the id to the object and method that ShowAlert named.
	/// </summary>
	public static void AnswerAlert(string id)
	{
		if (!IsAlertOpen) return;
		IsAlertOpen = false;
		ServiceLog.Print("[native] alert answer " + id);
		GameObject target = GameObject.Find(_AlertObjectName);
		if (target != null) target.SendMessage(_AlertMethodName, id);
	}

	//=== Review =========
	public static void ShowReviewAndPlusOne(string text, string yes, string no)
	{
		ServiceLog.Print("[native] review " + text + " [" + yes + "/" + no + "]");
	}

	//=== Share =========
	public static void ShareLine(string msg, string imagePath)
	{
		ServiceLog.Print("[native] line " + msg + (imagePath == null ? string.Empty : " " + imagePath));
	}

	public static void ShareInstagram(string msg, string imagePath)
	{
		ServiceLog.Print("[native] instagram " + msg + " " + imagePath);
	}

	//=== Local notification =========
	public static void SendLocalNotification(long unixMilliseconds, int id, string title, string msg)
	{
		Notifications[id] = new Notification { UnixMilliseconds = unixMilliseconds, Title = title, Message = msg };
		ServiceLog.Print("[native] notification " + id + " at " + unixMilliseconds + " " + title + ": " + msg);
	}

	public static void CancelLocalNotification(int id)
	{
		Notifications.Remove(id);
		ServiceLog.Print("[native] notification cancel " + id);
	}

	//=== Push =========
	public static void InitParsePush()
	{
		ServiceLog.Print("[native] push init");
	}

	public static void SetParsePushConfig(bool enable)
	{
		IsPushRegistered = enable;
		ServiceLog.Print(enable ? "[native] push register" : "[native] push unregister");
	}
}
