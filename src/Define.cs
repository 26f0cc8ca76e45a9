/*
 * Holds constants shared across the game: base screen size, save path, player size range and
 * names, tag names, ad and video intervals, review stages, collection resource patterns, share and
 * notification texts, and ad identifiers. SAVE_FILE is the only computed value; it is rebuilt from
 * Application.persistentDataPath on every read. The size enum and the tag enum must line up with
 * values and tag strings used elsewhere, as their notes state.
 */
using UnityEngine;

//=================================================================================
// 定数定義
//=================================================================================
public static class Define
{
	//---------------------------------------
	// 画面
	//---------------------------------------
	public const float BASE_SCREEN_WIDTH = 1080f;
	/// <summary>
	/// A 1080 by 1920 base resolution, which is portrait.
	/// </summary>
	public const float BASE_SCREEN_HEIGHT = 1920f;

	//---------------------------------------
	// セーブ
	//---------------------------------------
	/// <summary>
	/// Read each time, so a changed data folder (one per test) is followed.
	/// </summary>
	public static string SAVE_FILE { get { return Application.persistentDataPath + "/save.dat"; } }

	//---------------------------------------
	// プレイヤーのサイズ
	//---------------------------------------
	public const int MIN_SIZE_LEVEL = 0;
	/// <summary>
	/// Size levels run from 0 to 2 inclusive, matching the three SizeDef values.
	/// </summary>
	public const int MAX_SIZE_LEVEL = 2;

	/// <summary>
	/// Values match PlayerManager.SizeLevel.
	/// </summary>
	public enum SizeDef
	{
		/// <summary>
		/// Layouts casts i * 2 into this enum for its respawn points, so 0 is Small and 2 is Large.
		/// </summary>
		Small,
		Middle,
		Large,
	}

	/// <summary>
	/// Names must match the scene tags exactly: Player parses collider tags with Enum.Parse.
	/// </summary>
	public enum Tag
	{
		/// <summary>
		/// Enum.Parse throws for a tag that is not listed here; the MainCamera tag the stage camera
		/// uses is not a member.
		/// </summary>
		Player,
		Goal,
		Dead,
		Bane,
		Warp,
		MiddleDeadZone,
		Bg,
		Dossun,
		Fixed,
	}

	//---------------------------------------
	// 広告・動画
	//---------------------------------------
	public const int RECOMMEND_VIDEO_INTERVAL = 3;	// ゲームオーバー3回ごとに動画をおすすめ
	public const int AD_POPUP_INTERVAL = 3;			// ポーズ3回ごとに広告ポップアップ
	/// <summary>
	/// Measured in unscaled time, so it is unaffected by Time.timeScale.
	/// </summary>
	public const float AD_POPUP_DELAY = 1.0f;		// 広告ポップアップまでの秒数(実時間)

	//---------------------------------------
	// レビュー
	//---------------------------------------
	public static readonly int[] REVIEW_STAGE_NO = new int[]{3, 10, 20};
	public const string TEXT_REVIEW = "アプリを楽しんでいただけていますか？レビューで応援してください！";
	public const string TEXT_REVIEW_YES = "レビューする";
	public const string TEXT_REVIEW_NO = "あとで";

	//---------------------------------------
	// コレクション(Resources以下、ステージ番号で置き換え)
	//---------------------------------------
	public const string PATH_COLLECTION = "Collection/Baby{0}";
	/// <summary>
	/// {0} is filled with the stage number, so stage 3 gives "Collection/Baby3" and
	/// "Collection/Grow3".
	/// </summary>
	public const string PATH_COLLECTION_GROW = "Collection/Grow{0}";

	//---------------------------------------
	// シェア
	//---------------------------------------
	public const string SHARE_TWITTER = "赤ちゃんを集めよう！";
	public const string SHARE_TWITTER_B = "赤ちゃんが生まれました！";
	public const string SHARE_LINE = "赤ちゃんを集めよう！";
	public const string SHARE_LINE_B = "赤ちゃんが生まれました！";
	public const string SHARE_INSTAGRAM = "赤ちゃんを集めよう！";
	public const string SHARE_INSTAGRAM_B = "赤ちゃんが生まれました！";
	public const string SHARE_VINE_URL = "https://example.com/share";

	//---------------------------------------
	// ローカル通知
	//---------------------------------------
	public const int LOCAL_NOTIFICATION_LATE_SEC = 60 * 60 * 24;
	/// <summary>
	/// LOCAL_NOTIFICATION_LATE_SEC works out to 86400 seconds, one day.
	/// </summary>
	public const string APP_NAME = "YOUR_APP_NAME";
	public const string LOCAL_NOTIFICATION_MESSAGE = "赤ちゃんが待っています！";

	//---------------------------------------
	// ランキング
	//---------------------------------------
	public const string RANKING_ID = GPGSIds.leaderboard_;

	//---------------------------------------
	// 広告ID
	//---------------------------------------
	public const string ADG_ID = "YOUR_ADG_ID";
	public const string ADG_RECT_ID = "YOUR_ADG_RECT_ID";
	public const string FIVE_APP_ID = "YOUR_FIVE_APP_ID";
	public const string FIVE_SLOT_ID = "YOUR_FIVE_SLOT_ID";
	public const string NEND_KEY = "YOUR_NEND_KEY_ID";
	public const string NEND_ID = "YOUR_NEND_ID";
	public const string NEND_KEY_FAILED = "YOUR_NEND_KEY_FAILED_ID";
	public const string NEND_ID_FAILED = "YOUR_NEND_FAILED_ID";
	public const string ADSTIR_MEDIA_ID = "YOUR_ADSTIR_MEDIA_ID";
	public const int ADSTIR_SPOT = 1;
}
