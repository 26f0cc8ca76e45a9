/*
 * Manages a 300x250 rectangle ad through ADGRectangleSDK. The ad sits either at the game-over
 * bottom margin or centred vertically. Setup runs lazily on the first Show and only once, so the
 * size, the X position and GameOver.AdOffset all come from that first call. Each Show then
 * re-applies the margin for the type it is given. Hide requests a new ad before hiding, and
 * ADGFailedToReceiveAd requests one too.
 */
using UnityEngine;

/// <summary>
/// レクタングル広告.
/// </summary>
public class AdRectangle : MonoBehaviour
{
	/// <summary>
	/// 広告タイプ.
	/// </summary>
	public enum AdType
	{
		/// <summary>ゲームオーバー.</summary>
		GameOver,
		/// <summary>画面中央.</summary>
		Center,
		/// <summary>最大数.</summary>
		Max,
	}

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
	private static void Setup(AdType type)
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
		scale_h /= ad_h; // 解像度を考慮したスケール.

		// _HalfHeight is half the ad's pixel height. With a ratio of 1 and a density of 2, scale_h
		// = 875 / (250 * 2) = 1.75, so _HalfHeight = (int)(250 * 1.75 * 2 * 0.5) = 437.
		_HalfHeight = (int)(Height * scale_h * density * 0.5f);

		ADGRectangleSDK.IOSLocationID = Define.ADG_RECT_ID;
		ADGRectangleSDK.AndroidLocationID = Define.ADG_RECT_ID;
		ADGRectangleSDK.AdType = "FREE";
		ADGRectangleSDK.Horizontal = "CENTER";
		ADGRectangleSDK.Vertical = "BOTTOM";
		ADGRectangleSDK.IsIOSEasyPosition = false;
		ADGRectangleSDK.Width = (int)(Width * scale_h);
		ADGRectangleSDK.Height = (int)(Height * scale_h);
		// X is the left edge in density-independent units: half the screen width minus half the
		// ad's pixel width, then divided back by density.
		ADGRectangleSDK.X = (Resolution.width * 0.5f - (ADGRectangleSDK.Width * density) * 0.5f) / density;
		ADGRectangleSDK.Scale = scale_h;
		if (type == AdType.Center)
		{
			// This bottom margin puts the ad's centre at mid-screen, because it is half the screen
			// height minus half the ad's height.
			ADGRectangleSDK.Margin = new int[]{0, 0, 0, (int)(Resolution.height * 0.5f - _HalfHeight)};
		}
		else
		{
			ADGRectangleSDK.Margin = new int[]{0, 0, 0, Utility.ScalingHeight(Bottom)};
		}
		ADGRectangleSDK.initADG();
		ADGRectangleSDK.hideADG();

		// ポップアップマージン.
		float scale_ratio = Define.BASE_SCREEN_HEIGHT / Resolution.height; // 基準とする解像度で見積もった解像の比.
		// AdOffset is the ad's full height plus its bottom margin, converted to base-screen units
		// by scale_ratio. It is computed with the Bottom margin whichever type ran Setup.
		GameOver.AdOffset = (_HalfHeight * 2 + Utility.ScalingHeight(Bottom)) * scale_ratio;
	}

	/// <summary>
	/// 広告表示.
	/// </summary>
	public static void Show(AdType type)
	{
		Setup(type);
		ADGRectangleSDK.showADG();
		if (type == AdType.Center)
		{
			ADGRectangleSDK.changeMarginADG(new int[]{0, 0, 0, (int)(Resolution.height * 0.5f - _HalfHeight)});
		}
		else
		{
			ADGRectangleSDK.changeMarginADG(new int[]{0, 0, 0, Utility.ScalingHeight(Bottom)});
		}
	}

	/// <summary>
	/// 広告非表示.
	/// </summary>
	public static void Hide(AdType type)
	{
		// A fresh ad is requested before the view is hidden, so a new one can be ready for the
		// next Show.
		ADGRectangleSDK.loadADG();
		ADGRectangleSDK.hideADG();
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
	/// <summary>
	/// Bottom is chosen once, when the class is initialised: 520 if Utility.IsTall() holds,
	/// otherwise 408.
	/// </summary>
	private static readonly int Bottom = Utility.IsTall() ? 520 : 408;
	private static readonly int BaseHeight = 875;
	private static int _HalfHeight;

	private void ADGFailedToReceiveAd(string msg)
	{
		ADGRectangleSDK.loadADG();
	}
}
