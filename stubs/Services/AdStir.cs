// Stand-in for the AdStir rewarded video SDK: loads and plays a video per spot and answers
// through the six callbacks on later frames. The host sets how the next videos end.
using System;
using UnityEngine;

//=================================================================================
// AdStir rewarded video
//=================================================================================
public static class AdstirVideoReward
{
	//=== Host control =========
	/// <summary>
	/// How a load or a video ends: watched to the end, closed early, failed, or no answer at all.
	/// </summary>
	public enum Result
	{
		Complete,
		Cancel,
		Fail,
		None,
	}

	/// <summary>
	/// Applies to every Load and Show from now on, until changed.
	/// </summary>
	public static Result NextResult = Result.Complete;

	//=== Callbacks =========
	public static Action<int> OnLoad;
	public static Action<int> OnFailToLoad;
	public static Action<int> OnComplete;
	public static Action<int> OnCancel;
	public static Action<int> OnClose;
	public static Action<int> OnStart;

	//=== What the game told =========
	public static string MediaUserID { get; private set; }
	public static string MediaID { get; private set; }
	public static int[] Spots { get; private set; }

	public static void SetMediaUserID(string id)
	{
		MediaUserID = id;
	}

	public static void Init(string mediaId, int[] spots)
	{
		MediaID = mediaId;
		Spots = spots;
		ServiceLog.Print("[ad] video init " + mediaId + " spots " + string.Join(",", spots));
	}

	/// <summary>
	/// Requests a video; OnLoad (OnFailToLoad on Fail, nothing on None) comes on the next frame.
	/// </summary>
	public static void Load(int spot)
	{
		ServiceLog.Print("[ad] video load " + spot);
		Result result = NextResult;
		if (result == Result.None) return;
		Engine.Post(() =>
		{
			if (result == Result.Fail)
			{
				ServiceLog.Print("[ad] video load failed " + spot);
				OnFailToLoad?.Invoke(spot);
			}
			else
			{
				ServiceLog.Print("[ad] video loaded " + spot);
				OnLoad?.Invoke(spot);
			}
		});
	}

	/// <summary>
	/// Plays the video, one answer a frame: OnStart, then OnComplete or OnCancel, then OnClose
	/// (the ad is closed either way). Fail answers OnFailToLoad without starting; None never answers.
	/// </summary>
	public static void Show(int spot)
	{
		ServiceLog.Print("[ad] video shown");
		Result result = NextResult;
		switch (result)
		{
		case Result.None:
			return;
		case Result.Fail:
			Engine.Post(() =>
			{
				ServiceLog.Print("[ad] video failed");
				OnFailToLoad?.Invoke(spot);
			});
			return;
		}
		Engine.Post(() =>
		{
			ServiceLog.Print("[ad] video start");
			OnStart?.Invoke(spot);
			Engine.Post(() =>
			{
				if (result == Result.Complete)
				{
					ServiceLog.Print("[ad] video complete");
					OnComplete?.Invoke(spot);
				}
				else
				{
					ServiceLog.Print("[ad] video cancel");
					OnCancel?.Invoke(spot);
				}
				Engine.Post(() =>
				{
					ServiceLog.Print("[ad] video close");
					OnClose?.Invoke(spot);
				});
			});
		});
	}
}
