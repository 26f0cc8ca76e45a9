using UnityEngine;
using System;

public class Utility {

    private static System.Random _Random = new System.Random();
    private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	/// <summary>
	/// 画面サイズが変わっても対応できるようにスケーリングしたものを返す(正方形にぴったりなため端が切れるかも)
	/// </summary>
	/// <returns>The width.</returns>
	/// <param name="w">W.</param>
	public static int ScalingWidth(int w) {
		float r = Resolution.width / Define.BASE_SCREEN_WIDTH;
		// The cast truncates toward zero. For example, a ratio of 1.5 with w = 101 gives 151.
		return (int)(r * w);
	}


	/// <summary>
	/// スケーリングした縦幅を返す
	/// </summary>
	/// <returns>The height.</returns>
	/// <param name="h">spriteなどの縦幅</param>
	public static int ScalingHeight(int h) {
		float r = Resolution.height / Define.BASE_SCREEN_HEIGHT;
		return (int)(r * h);
	}

	/// <summary>
	/// スケーリングした縦幅(端が切れないように計算したもの)
	/// </summary>
	/// <returns>The height aspect.</returns>
	/// <param name="y">元の縦座標</param>
	public static float ScalingHeightAspect(float y) {
		// This divides by the base aspect and multiplies by the device aspect. For example, a base
		// aspect of 1.5, a device aspect of 2.0 and y = 300 give 400.
		float baseHeight = Define.BASE_SCREEN_HEIGHT / Define.BASE_SCREEN_WIDTH;
		float aspect = (float)Resolution.height / Resolution.width;
		float newHeight = y / baseHeight;

		return newHeight * aspect;

	}

	/// <summary>
	/// 基準より縦長の画面か
	/// </summary>
	public static bool IsTall() {
		return (float)Resolution.height / Resolution.width > Define.BASE_SCREEN_HEIGHT / Define.BASE_SCREEN_WIDTH;
	}

    public static void Nothing()
    {
    }

    /// <summary>
    /// 画面の高密度値を取得する
    /// </summary>
    /// <returns>The density.</returns>
    private static float? _Density;
	public static float GetDensity()
	{
        // The plugin is queried once and the value is cached for the life of the process.
        if (!_Density.HasValue)
        {
            _Density = Plugins.GetDensity();
        }
        return _Density.Value;
    }

    /// <summary>
    /// 画面の比率(1以上だと高解像度ディスプレイ)
    /// </summary>
    /// <returns>The screen scale.</returns>
    private static float? _ScreenScale;
    public static float GetScreenScale()
    {
        if (!_ScreenScale.HasValue)
        {
            _ScreenScale = Plugins.GetScreenScale();
        }
        return _ScreenScale.Value;
    }

    /// <summary>
    /// ランダムを取得
    /// </summary>
    /// <returns>The random.</returns>
    /// <param name="end">試行回数.</param>
    public static int GetRandom(int end)
    {
        // The result is in 0..end-1. An end of 0 returns 0, and a negative end throws
        // ArgumentOutOfRangeException.
        return _Random.Next(end);
    }

    /// <summary>
    /// 指定した値の間でランダム取得
    /// </summary>
    /// <returns>The random.</returns>
    /// <param name="start">開始値</param>
    /// <param name="end">試行回数</param>
    public static int GetRandom(int start, int end)
    {
        // The end value is exclusive. If start equals end, start is returned; if start exceeds
        // end, the call throws.
        return _Random.Next(start, end);
    }

    /// <summary>
    /// コールバックのタイマー設定
    /// </summary>
    /// <param name="sec">Sec.</param>
    /// <param name="cb">Cb.</param>
    public static void SetTimer(float sec, System.Action cb)
    {
        // Each call creates its own new GameObject to hold the Timer.
        Timer timer = new GameObject().AddComponent<Timer>();
        timer.Set(sec, cb);
    }

    public static long UnixMilliseconds(DateTime time)
    {
        // A time of Unspecified kind is treated as local before conversion. For example,
        // 1970-01-01 00:00:01 UTC gives 1000.
        return (long)(time.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
    }

    /// <summary>
    /// GAシーン表示
    /// </summary>
    /// <param name="name">Screen name.</param>
    public static void AnalyticsScene(string name)
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            // Each hit opens and closes its own session. Nothing is sent if the GoogleAnalyticsV4
            // instance is absent.
            GoogleAnalyticsV4.instance.StartSession();
            GoogleAnalyticsV4.instance.LogScreen(name);
            GoogleAnalyticsV4.instance.StopSession();
        }
    }

    /// <summary>
    /// GAイベント送信
    /// </summary>
    /// <param name="category">Category.</param>
    /// <param name="action">Action.</param>
    public static void AnalyticsEvent(string category, string action, string label = "", long value = 0)
    {
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.StartSession();
            GoogleAnalyticsV4.instance.LogEvent(category, action, label, value);
            GoogleAnalyticsV4.instance.StopSession();
        }
    }
}
