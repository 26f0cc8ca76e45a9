/*
 * Manages a second 300x250 rectangle ad through ADGRectanglePopupSDK, using the same location ID
 * as AdRectangle. It is set up lazily and only once, on the first Show. It is always placed at the
 * bottom margin Utility.ScalingHeight(408) and scaled against BaseHeight 800. Hide requests a new
 * ad and then hides the view, and a failed receive also requests a new ad.
 */
using UnityEngine;

/// <summary>
/// ポップアップ.
/// </summary>
public class AdRectanglePopup : MonoBehaviour
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private static void Setup()
	{
		if (_Init)
		{
			return;
		}
		_Init = true;

		float density = Utility.GetDensity(); // 解像度.
		float scale_h = Resolution.height / Define.BASE_SCREEN_HEIGHT; // 解像度を考慮した倍率.
		scale_h *= BaseHeight;
		float ad_h = Height * density; // 広告サイズ.
		// With a ratio of 1 and a density of 2, scale_h = 800 / (250 * 2) = 1.6, so the SDK gets a
		// 480x400 ad.
		scale_h /= ad_h; // 解像度を考慮したスケール.

		_HalfHeight = (int)(Height * scale_h * density * 0.5f);

		ADGRectanglePopupSDK.IOSLocationID = Define.ADG_RECT_ID;
		ADGRectanglePopupSDK.AndroidLocationID = Define.ADG_RECT_ID;
		ADGRectanglePopupSDK.AdType = "FREE";
		ADGRectanglePopupSDK.Horizontal = "CENTER";
		ADGRectanglePopupSDK.Vertical = "BOTTOM";
		ADGRectanglePopupSDK.IsIOSEasyPosition = false;
		ADGRectanglePopupSDK.Width = (int)(Width * scale_h);
		ADGRectanglePopupSDK.Height = (int)(Height * scale_h);
		// X centres the ad: half the screen width minus half its pixel width, in
		// density-independent units.
		ADGRectanglePopupSDK.X = (Resolution.width * 0.5f - (ADGRectanglePopupSDK.Width * density) * 0.5f) / density;
		ADGRectanglePopupSDK.Scale = scale_h;
		ADGRectanglePopupSDK.Margin = new int[]{0, 0, 0, Utility.ScalingHeight(Bottom)};
		ADGRectanglePopupSDK.initADG();
		ADGRectanglePopupSDK.hideADG();
	}

	/// <summary>
	/// 広告表示.
	/// </summary>
	public static void Show()
	{
		Setup();
		ADGRectanglePopupSDK.showADG();
		// The same bottom margin as in Setup is applied again on every Show.
		ADGRectanglePopupSDK.changeMarginADG(new int[]{0, 0, 0, Utility.ScalingHeight(Bottom)});
	}

	/// <summary>
	/// 広告非表示.
	/// </summary>
	public static void Hide()
	{
		ADGRectanglePopupSDK.loadADG();
		ADGRectanglePopupSDK.hideADG();
	}


	/// <summary>
	/// 初期化済みか.
	/// </summary>
	private static bool _Init = false;

	/// <summary>
	/// サイズ.
	/// </summary>
	private static readonly int Width = 300;
	private static readonly int Height  = 250;
	private static readonly int Bottom = 408;
	private static readonly int BaseHeight = 800;
	private static int _HalfHeight;

	private void ADGFailedToReceiveAd(string msg)
	{
		ADGRectanglePopupSDK.loadADG();
	}
}
