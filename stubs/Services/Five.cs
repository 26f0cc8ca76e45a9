// Stand-in for the Five ad SDK: initialisation and the 320x180 view, which loads on a later
// frame and is put on screen at a position.
using System;
using System.Collections.Generic;
using UnityEngine;

//=================================================================================
// Ad formats and view states
//=================================================================================
public enum FiveAdFormat
{
	FiveAdFormatBanner,
}

public enum FiveAdState
{
	FiveAdStateNOT_LOADED,
	FiveAdStateLOADED,
}

//=================================================================================
// Settings given to Initialize
//=================================================================================
public class FiveAdConfig
{
	public string appId;
	public List<FiveAdFormat> formats = new List<FiveAdFormat>();
	public bool isTest;

	public FiveAdConfig(string appId)
	{
		this.appId = appId;
	}
}

//=================================================================================
// The SDK
//=================================================================================
public static class FiveAd
{
	public static FiveAdConfig Config { get; private set; }
	public static bool IsLoadingEnabled { get; private set; }
	public static bool IsSoundEnabled { get; private set; }

	public static void Initialize(FiveAdConfig config, GameObject listener)
	{
		Config = config;
		ServiceLog.Print("[ad] five init " + config.appId);
	}

	public static void EnableLoading(bool enable)
	{
		IsLoadingEnabled = enable;
	}

	public static void EnableSound(bool enable)
	{
		IsSoundEnabled = enable;
	}
}

//=================================================================================
// A 320x180 view
//=================================================================================
public class FiveAdW320H180
{
	/// <summary>
	/// Whether any view is on screen now.
	/// </summary>
	public static bool IsShown { get; private set; }

	private string _SlotId;
	private int _Width;
	private FiveAdState _State = FiveAdState.FiveAdStateNOT_LOADED;
	private bool _IsAdded = false;
	private bool _IsDisposed = false;

	public FiveAdW320H180(string slotId, int width)
	{
		_SlotId = slotId;
		_Width = width;
	}

	/// <summary>
	/// Requests the ad; it is loaded on the next frame unless the view was disposed first.
	/// </summary>
	public void LoadAd()
	{
		ServiceLog.Print("[ad] five load " + _SlotId);
		Engine.Post(() =>
		{
			if (!_IsDisposed) _State = FiveAdState.FiveAdStateLOADED;
		});
	}

	public FiveAdState GetState()
	{
		return _State;
	}

	public int GetWidth()
	{
		return _Width;
	}

	public int GetHeight()
	{
		return _Width * 180 / 320;
	}

	public void Add(int x, int y)
	{
		if (_IsAdded || _IsDisposed) return;
		_IsAdded = true;
		IsShown = true;
		ServiceLog.Print($"[ad] five shown {GetWidth()}x{GetHeight()} at {x},{y}");
	}

	public void Remove()
	{
		if (!_IsAdded) return;
		_IsAdded = false;
		IsShown = false;
		ServiceLog.Print("[ad] five hidden");
	}

	public void Dispose()
	{
		Remove();
		_IsDisposed = true;
	}
}
