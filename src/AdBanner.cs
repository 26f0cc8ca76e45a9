/*
 * Sets up one bottom-centred banner through ADGUnitySDK and exposes static Show and Hide for it.
 * Init runs from Start and leaves the banner hidden. Show and Hide call the SDK directly and do no
 * setup themselves, so they depend on an instance having already run Start.
 */
using UnityEngine;

/// <summary>
/// バナー広告.
/// </summary>
public class AdBanner : MonoBehaviour
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		Init ();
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
	private void Init()
	{
		// _Init is static, so only the first AdBanner to start in the process configures the SDK,
		// and later instances return here.
		if (_Init)
		{
			return;
		}
		_Init = true;

		float density = Utility.GetDensity(); // 解像度.
		float scale_h = Resolution.height / Define.BASE_SCREEN_HEIGHT; // 解像度を考慮した倍率.
		scale_h *= BaseHeight;
		float ad_h = Height * density; // 広告サイズ.
		// This scale maps the ad's pixel height onto BaseHeight, scaled by the screen ratio. For
		// example, with a ratio of 1 and a density of 2, scale_h = 170 / (50 * 2) = 1.7, which
		// gives a 540x85 banner.
		scale_h /= ad_h; // 解像度を考慮したスケール.

		ADGUnitySDK.IOSLocationID = Define.ADG_ID;
		ADGUnitySDK.AndroidLocationID = Define.ADG_ID;
		ADGUnitySDK.AdType = "FREE";
		ADGUnitySDK.Horizontal = "CENTER";
		ADGUnitySDK.Vertical = "BOTTOM";
		ADGUnitySDK.IsIOSEasyPosition = true;
		ADGUnitySDK.Width = (int)(Width * scale_h);
		ADGUnitySDK.Height = (int)(Height * scale_h);
		ADGUnitySDK.Scale = scale_h;
		ADGUnitySDK.initADG();
		// The banner starts hidden; Show makes it visible and resets all four margins to zero.
		ADGUnitySDK.hideADG();
	}

	/// <summary>
	/// 広告表示.
	/// </summary>
	public static void Show()
	{
		ADGUnitySDK.showADG();
		ADGUnitySDK.changeMarginADG(new int[]{0, 0, 0, 0});
		ADGUnitySDK.resumeADG();
	}

	/// <summary>
	/// 広告非表示.
	/// </summary>
	public static void Hide()
	{
		ADGUnitySDK.hideADG();
	}

	/// <summary>
	/// 初期化済みか.
	/// </summary>
	private static bool _Init = false;

	/// <summary>
	/// 表示しているか.
	/// </summary>
	private static bool visibility = false;

	private static Rect rect;
	private static Texture2D texture;

	// サイズ.
	private readonly int Width = 318;
	private readonly int Height = 50;
	private readonly int BaseHeight = 170;
}
