// Stand-in for the ADG (AdGeneration) ad SDK: the banner, the rectangle and the popup rectangle
// views. Each keeps the settings the game gave it and whether its view is on screen.
using System;
using UnityEngine;

//=================================================================================
// ADG view: one set of static settings and state for each view type T
//=================================================================================
public class ADGView<T>
{
	//=== Settings, given before initADG =========
	public static string IOSLocationID;
	public static string AndroidLocationID;
	public static string AdType;
	public static string Horizontal;
	public static string Vertical;
	public static bool IsIOSEasyPosition;
	public static int Width;
	public static int Height;
	public static float Scale;
	public static float X;
	public static int[] Margin = new int[] { 0, 0, 0, 0 };

	/// <summary>
	/// Whether the view is on screen.
	/// </summary>
	public static bool IsShown { get; private set; }

	private static bool _IsInit = false;

	/// <summary>
	/// The object that hears of the next failed receive; null while receives succeed.
	/// </summary>
	private static GameObject _FailListener;

	/// <summary>
	/// The view's name in the printed lines.
	/// </summary>
	private static readonly string _Name = typeof(T) == typeof(ADGUnitySDK) ? "banner" : typeof(T) == typeof(ADGRectangleSDK) ? "rectangle" : "popup rectangle";

	/// <summary>
	/// Creates the view; the SDK puts it on screen at once, so the game hides it straight after.
	/// </summary>
	public static void initADG()
	{
		_IsInit = true;
		IsShown = true;
		ServiceLog.Print(FormattableString.Invariant($"[ad] {_Name} init {Width}x{Height} {Horizontal} {Vertical} scale {Scale:0.###} x={X:0.##} margin {ServiceLog.Margin(Margin)}"));
		Receive();
	}

	public static void showADG()
	{
		if (!_IsInit || IsShown) return;
		IsShown = true;
		ServiceLog.Print(FormattableString.Invariant($"[ad] {_Name} shown {Width}x{Height} x={X:0.##} margin {ServiceLog.Margin(Margin)}"));
	}

	public static void hideADG()
	{
		if (!IsShown) return;
		IsShown = false;
		ServiceLog.Print("[ad] " + _Name + " hidden");
	}

	/// <summary>
	/// Restarts the ad rotation; nothing rotates here.
	/// </summary>
	public static void resumeADG()
	{
	}

	/// <summary>
	/// Requests the next ad.
	/// </summary>
	public static void loadADG()
	{
		if (!_IsInit) return;
		ServiceLog.Print("[ad] " + _Name + " load");
		Receive();
	}

	/// <summary>
	/// Host control: the next ad that initADG or loadADG asks for fails to arrive, and listener
	/// gets ADGFailedToReceiveAd on the frame after.
	/// </summary>
	public static void FailNextReceive(GameObject listener)
	{
		_FailListener = listener;
	}

	/// <summary>
	/// The asked-for ad arrives, unless its receive was set to fail.
	/// </summary>
	private static void Receive()
	{
		GameObject listener = _FailListener;
		if (listener == null) return;
		_FailListener = null;
		ServiceLog.Print("[ad] " + _Name + " receive failed");
		Engine.Post(() => listener.SendMessage("ADGFailedToReceiveAd", "no ad"));
	}

	/// <summary>
	/// Moves the view; a line is printed only when a shown view really moves.
	/// </summary>
	public static void changeMarginADG(int[] margin)
	{
		bool moved = IsShown && ServiceLog.Margin(margin) != ServiceLog.Margin(Margin);
		Margin = margin;
		if (moved) ServiceLog.Print("[ad] " + _Name + " margin " + ServiceLog.Margin(Margin));
	}
}

/// <summary>
/// ADG banner.
/// </summary>
public sealed class ADGUnitySDK : ADGView<ADGUnitySDK>
{
}

/// <summary>
/// ADG rectangle.
/// </summary>
public sealed class ADGRectangleSDK : ADGView<ADGRectangleSDK>
{
}

/// <summary>
/// ADG popup rectangle.
/// </summary>
public sealed class ADGRectanglePopupSDK : ADGView<ADGRectanglePopupSDK>
{
}
