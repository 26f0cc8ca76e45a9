/*
 * Creates and loads one 320x180 FiveAd view, keeps it in static state, and places it on screen
 * through Show once it has loaded. Only the first instance's Start initialises the SDK, in banner
 * format with sound off. Hide removes and disposes the current view, then at once creates and
 * loads a new one of the same width so that a view is ready for the next Show.
 */
using UnityEngine;

/// <summary>
/// FiveAd.
/// </summary>
public class AdFive : MonoBehaviour
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		if (!_IsInit)
		{
			_IsInit = true;

			FiveAdConfig config = new FiveAdConfig(Define.FIVE_APP_ID);
			config.formats.Add(FiveAdFormat.FiveAdFormatBanner);
			config.isTest = false;
			FiveAd.Initialize(config, gameObject);
			FiveAd.EnableLoading(true);
			FiveAd.EnableSound(false);

			float density = Utility.GetDensity(); // 解像度.
			float scale_h = Resolution.height / Define.BASE_SCREEN_HEIGHT; // 解像度を考慮した倍率.
			scale_h *= BaseHeight;
			float ad_h = Height * density; // 広告サイズ.
			scale_h /= ad_h; // 解像度を考慮したスケール.
			// _Width is the density-scaled pixel width. For example, with a ratio of 1 and a
			// density of 2, scale_h = 607 / (180 * 2) ≈ 1.686, so _Width = (int)(320 * 2 * 1.686)
			// = 1079.
			_Width = (int)(Width * density * scale_h);

			_w320h180 = new FiveAdW320H180(Define.FIVE_SLOT_ID, _Width);
			_w320h180.LoadAd();
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// 広告表示.
	/// </summary>
	public static void Show()
	{
		if (_w320h180 == null)
		{
			return;
		}
		// If the view is still loading, Show does nothing, and it does not retry later.
		if (_w320h180.GetState() == FiveAdState.FiveAdStateLOADED)
		{
			int width = _w320h180.GetWidth();
			int height = _w320h180.GetHeight();
			// x centres the view across Resolution.width, and y is fixed at 0.
			int x = Resolution.width / 2 - width / 2;
			int y = 0;
			_w320h180.Add(x, y);
		}
	}

	/// <summary>
	/// 広告非表示.
	/// </summary>
	public static void Hide()
	{
		if (_w320h180 != null)
		{
			_w320h180.Remove();
			_w320h180.Dispose();
			_w320h180 = null;
			_w320h180 = new FiveAdW320H180(Define.FIVE_SLOT_ID, _Width);
			_w320h180.LoadAd();
		}
	}

	/// <summary>
	/// 初期化済みか.
	/// </summary>
	private static bool _IsInit = false;

	/// <summary>
	/// FiveAdのビュー.
	/// </summary>
	private static FiveAdW320H180 _w320h180 = null;

	/// <summary>
	/// サイズ.
	/// </summary>
	private static readonly int Width = 320;
	private static readonly int Height  = 180;
	private static readonly int BaseHeight = 607;
	private static int _Width;
}
