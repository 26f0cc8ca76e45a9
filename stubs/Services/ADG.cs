// Stand-in for the ADG (AdGeneration) ad SDK: the banner, the rectangle and the popup rectangle
// views. Each keeps the settings the game gave it and whether its view is on screen.
using System;
using UnityEngine;

//=================================================================================
// ADG banner
//=================================================================================
public static class ADGUnitySDK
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
	public static int[] Margin = new int[] { 0, 0, 0, 0 };

	/// <summary>
	/// Whether the banner is on screen.
	/// </summary>
	public static bool IsShown { get; private set; }

	private static bool _IsInit = false;

	/// <summary>
	/// Creates the view; the SDK puts it on screen at once, so the game hides it straight after.
	/// </summary>
	public static void initADG()
	{
		_IsInit = true;
		IsShown = true;
		ServiceLog.Print(FormattableString.Invariant($"[ad] banner init {Width}x{Height} {Horizontal} {Vertical} scale {Scale:0.###}"));
	}

	public static void showADG()
	{
		if (!_IsInit || IsShown) return;
		IsShown = true;
		ServiceLog.Print("[ad] banner shown");
	}

	public static void hideADG()
	{
		if (!IsShown) return;
		IsShown = false;
		ServiceLog.Print("[ad] banner hidden");
	}

	/// <summary>
	/// Restarts the ad rotation; nothing rotates here.
	/// </summary>
	public static void resumeADG()
	{
	}

	/// <summary>
	/// Moves the view; a line is printed only when a shown view really moves.
	/// </summary>
	public static void changeMarginADG(int[] margin)
	{
		bool moved = IsShown && ServiceLog.Margin(margin) != ServiceLog.Margin(Margin);
		Margin = margin;
		if (moved) ServiceLog.Print("[ad] banner margin " + ServiceLog.Margin(Margin));
	}
}

//=================================================================================
// ADG rectangle
//=================================================================================
public static class ADGRectangleSDK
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
	/// Whether the rectangle is on screen.
	/// </summary>
	public static bool IsShown { get; private set; }

	private static bool _IsInit = false;

	/// <summary>
	/// Creates the view; the SDK puts it on screen at once, so the game hides it straight after.
	/// </summary>
	public static void initADG()
	{
		_IsInit = true;
		IsShown = true;
		ServiceLog.Print(FormattableString.Invariant($"[ad] rectangle init {Width}x{Height} {Horizontal} {Vertical} scale {Scale:0.###} x={X:0.##} margin {ServiceLog.Margin(Margin)}"));
	}

	public static void showADG()
	{
		if (!_IsInit || IsShown) return;
		IsShown = true;
		ServiceLog.Print(FormattableString.Invariant($"[ad] rectangle shown {Width}x{Height} x={X:0.##} margin {ServiceLog.Margin(Margin)}"));
	}

	public static void hideADG()
	{
		if (!IsShown) return;
		IsShown = false;
		ServiceLog.Print("[ad] rectangle hidden");
	}

	/// <summary>
	/// Requests the next ad.
	/// </summary>
	public static void loadADG()
	{
		if (!_IsInit) return;
		ServiceLog.Print("[ad] rectangle load");
	}

	/// <summary>
	/// Moves the view; a line is printed only when a shown view really moves.
	/// </summary>
	public static void changeMarginADG(int[] margin)
	{
		bool moved = IsShown && ServiceLog.Margin(margin) != ServiceLog.Margin(Margin);
		Margin = margin;
		if (moved) ServiceLog.Print("[ad] rectangle margin " + ServiceLog.Margin(Margin));
	}
}

//=================================================================================
// ADG popup rectangle
//=================================================================================
public static class ADGRectanglePopupSDK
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
	/// Whether the popup rectangle is on screen.
	/// </summary>
	public static bool IsShown { get; private set; }

	private static bool _IsInit = false;

	/// <summary>
	/// Creates the view; the SDK puts it on screen at once, so the game hides it straight after.
	/// </summary>
	public static void initADG()
	{
		_IsInit = true;
		IsShown = true;
		ServiceLog.Print(FormattableString.Invariant($"[ad] popup rectangle init {Width}x{Height} {Horizontal} {Vertical} scale {Scale:0.###} x={X:0.##} margin {ServiceLog.Margin(Margin)}"));
	}

	public static void showADG()
	{
		if (!_IsInit || IsShown) return;
		IsShown = true;
		ServiceLog.Print(FormattableString.Invariant($"[ad] popup rectangle shown {Width}x{Height} x={X:0.##} margin {ServiceLog.Margin(Margin)}"));
	}

	public static void hideADG()
	{
		if (!IsShown) return;
		IsShown = false;
		ServiceLog.Print("[ad] popup rectangle hidden");
	}

	/// <summary>
	/// Requests the next ad.
	/// </summary>
	public static void loadADG()
	{
		if (!_IsInit) return;
		ServiceLog.Print("[ad] popup rectangle load");
	}

	/// <summary>
	/// Moves the view; a line is printed only when a shown view really moves.
	/// </summary>
	public static void changeMarginADG(int[] margin)
	{
		bool moved = IsShown && ServiceLog.Margin(margin) != ServiceLog.Margin(Margin);
		Margin = margin;
		if (moved) ServiceLog.Print("[ad] popup rectangle margin " + ServiceLog.Margin(Margin));
	}
}
