/*
 * Central UI controller for the game scene. Start collects the GameOver, Clear and RecommendVideo
 * components from Canvas, and OnGameOver and OnClear choose which of them to open, along with ads,
 * ranking and review prompts. It also gates input: IsTap and IsTapEnable combine a popup flag that
 * changes one frame late, an ad-popup flag and a per-frame button-tap flag that LateUpdate clears.
 * ShowAlert stores decide and cancel callbacks that the native alert later triggers by calling
 * SendMessageAlert by name.
 */
using UnityEngine;
using GooglePlayGames;

public class UIManager : Singleton<UIManager>
{
    [SerializeField]
    public GameObject Canvas;

    /// <summary>
    /// Static, so the count is shared by every UIManager and persists across scene loads for the
    /// life of the process.
    /// </summary>
    public static int RecommendCount = 0;

    /// <summary>
    /// ポップアップ表示中かどうか
    /// </summary>
    private bool _IsPopup = false;
    /// <summary>
    /// Reading returns the applied flag, but writing only records a request that Update copies
    /// over, so a value set now is read back only after the next Update.
    /// </summary>
    public bool IsPopup { get { return _IsPopup; } set { _ReqPopup = value; } }
    private bool _ReqPopup = false;

    public bool IsButtonControl { get; set; }

    public bool IsShowAlert { get; private set; }

    /// <summary>
    /// アドインタースティシャル画面（チラ見え防止用の全画面UI）
    /// </summary>
    private bool _IsOpenAdPopup = false;
    /// <summary>
    /// Set by CloseAdPopup and consumed in Update, which then clears _IsOpenAdPopup, so taps stay
    /// blocked until the frame after the close request.
    /// </summary>
    private bool _ReqCloseAdPopup = false;

    /// <summary>
    /// ポップアップスタック
    /// </summary>
    public int StackPopup { get; set; }

    /// <summary>
    /// Alertや選択肢がある画面が開いたらそのコールバック
    /// </summary>
    private System.Action _Decide;
    private System.Action _Cancel;

    // Game over
    private GameOver _GameOver;

    // Clear
    private Clear _Clear;

    // RecommendVideo
    private RecommendVideo _RecommendVideo;

    /// <summary>
    /// ボタンのタッチがあったか
    /// </summary>
    public bool IsTapButton { get; set; }


    // Use this for initialization
    void Start()
    {
        _IsPopup = false;
        _ReqPopup = false;
        IsButtonControl = false;
        StackPopup = 0;

        // OnGameOver and OnClear use the three components fetched here from Canvas, so they must
        // not run before Start.
        Canvas.SetActive(true);
        _GameOver = Canvas.GetComponent<GameOver>();
        _Clear = Canvas.GetComponent<Clear>();
        _RecommendVideo = Canvas.GetComponent<RecommendVideo>();
    }

    // Update is called once per frame
    void Update()
    {
        /* ポップアップ表示中のチェック
         * ポップアップ表示中にもタッチイベントなどが発生してしまうので、
         * 一つのフレームだけ表示中にさせないようにして、
         * タッチイベント側でポップアップ中にさせないようにさせる
         */
        if (_IsPopup != _ReqPopup) _IsPopup = _ReqPopup;

        if (_ReqCloseAdPopup)
        {
            _ReqCloseAdPopup = false;
            _IsOpenAdPopup = false;
        }

        // Any accepted tap ends button control mode.
        if (IsTap()) IsButtonControl = false;
    }

    public void LateUpdate()
    {
        // Runs after every Update, so a button that sets IsTapButton during a frame blocks IsTap
        // and IsTapEnable only for the rest of that frame.
        IsTapButton = false;
    }

    public void OnGameOver()
    {
        // The video offer needs three things: a key stage, a stage not yet cleared, and
        // RecommendCount + 1 reaching the interval. With an interval of 3, the count must already
        // be 2. The count is only reset here.
        if (SaveUtility.IsKeyStage() &&
            RecommendCount + 1 >= Define.RECOMMEND_VIDEO_INTERVAL &&
            !Singleton<SaveManager>.Instance.Stage[Singleton<StageManager>.Instance.StageNo].IsClear) {

            RecommendCount = 0;
            _RecommendVideo.OnOpen();

        } else {

            _GameOver.OnOpen();
        }
    }

    public void OnClear()
    {
        try {

            // Read before SaveUtility.StageClear records this clear, so it tells whether the stage
            // had been cleared before.
            bool is_first_clear = !Singleton<SaveManager>.Instance.Stage[Singleton<StageManager>.Instance.StageNo].IsClear;
            bool is_ad_open = true;

            SaveUtility.StageClear();
            _Clear.OnOpen();

            // SendRanking requires the current stage to be marked cleared, so it runs after
            // StageClear.
            SendRanking();

            if (is_first_clear)
            {
                bool is_review = false;
                // Counted after StageClear, so it includes this clear. The review prompt shows
                // when the total equals any entry in REVIEW_STAGE_NO.
                int clear_stage_num = SaveUtility.GetClearStageNum();
                foreach (int stage_no in Define.REVIEW_STAGE_NO) {
                    if (stage_no == clear_stage_num) {
                        is_review = true;
                        break;
                    }
                }
                if (is_review) {
                    is_ad_open = false;
                    // Set even when ShowReviewPopup returns early because a review was already
                    // given, so no interstitial appears on this clear either way.
                    AdInterstitial.IsDisable = true;
                    ShowReviewPopup();
                }
            }

            if (is_ad_open) {
                AdInterstitial.Show(AdInterstitial.Type.Default);
            }

            // If any step above throws, the empty catch swallows the exception and the remaining
            // steps, including this event, are skipped.
            Utility.AnalyticsEvent("Game", "Clear", string.Format("Stage:{0}", 
                Singleton<StageManager>.Instance.StageNo), GameManager.RetryCount);

        } catch {
        }
    }

    /// <summary>
    /// アラートポップアップを表示する
    /// </summary>
    /// <param name="msg">Message.</param>
    /// <param name="decide">決定ボタンのテキスト</param>
    /// <param name="cancel">キャンセルのボタンがいらなかったらnullにして下さい</param>
    /// <param name="cb_decide">決定を押した時のコールバック</param>
    /// <param name="cb_cancel">キャンセルを押した時のコールバック</param>
    public void ShowAlert(string msg, string decide, string cancel = null, System.Action cb_decide = null, System.Action cb_cancel = null)
    {
        IsShowAlert = true;
        _Decide = cb_decide;
        _Cancel = cb_cancel;
        // The object name and the method name SendMessageAlert are passed as strings for the
        // reply, so renaming that method breaks the callback path.
        Plugins.ShowAlert(null, msg, cancel, decide, "Manager", "SendMessageAlert");
    }

    /// <summary>
    /// アラートのView側からのメソッド
    /// </summary>
    /// <param name="id">Identifier</param>
    private void SendMessageAlert(string id)
    {
        IsShowAlert = false;
        // "0" runs the decide callback and "1" the cancel callback. Any other id runs neither, but
        // the alert is still marked closed.
        switch (id) {
        case "0": if (_Decide != null) _Decide();
                    break;
        case "1": if (_Cancel != null) _Cancel();
                    break;
        }
    }

    /// <summary>
    /// インタースティシャル広告のポップアップを消す
    /// </summary>
    public void CloseAdPopup()
    {
        _ReqCloseAdPopup = true;
    }

    /// <summary>
    /// タッチイベントが発生した時
    /// ポップアップ表示中は受け付けないように
    /// </summary>
    /// <returns><c>true</c>, if tap was ised, <c>false</c> otherwise.</returns>
    public bool IsTap()
    {
        // True only on the frame the primary mouse button or touch is released, and only if no ad
        // popup is open and no button took the tap this frame.
        return Input.GetMouseButtonUp(0) && !_IsOpenAdPopup && !IsTapButton && IsTutorialTap();
    }

    /// <summary>
    /// ボタン類がタップできるかチェック
    /// </summary>
    public bool IsTapEnable()
    {
        // Unlike IsTap, this does not wait for a release, and it also requires that no popup is
        // stacked.
        return !_IsOpenAdPopup && !IsTapButton && IsTutorialTap() && StackPopup <= 0;
    }

    private bool IsTutorialTap()
    {
        return true;
    }

    /// <summary>
    /// レビュー促進のためのポップアップを表示(iosの時のみ)
    /// </summary>
    private void ShowReviewPopup()
    {
        // If no SaveManager instance exists, the review prompt is shown.
        if (Singleton<SaveManager>.Instance != null && Singleton<SaveManager>.Instance.Config.IsReview) { // 1回したら表示しない
            return;
        }
        Plugins.ShowReviewAndPlusOne(Define.TEXT_REVIEW, Define.TEXT_REVIEW_YES, Define.TEXT_REVIEW_NO);
    }

    /// <summary>
    /// ランキング送信
    /// </summary>
    private void SendRanking()
    {
        var stage = Singleton<SaveManager>.Instance.Stage;
        int no = Singleton<StageManager>.Instance.StageNo;
        // Only a clear of a real stage (number above 0) with no retries reports a score.
        if (no > 0 && stage[no].IsClear && stage[no].RetryCount == 0) {

            int score = 0;
            // Stage is indexed from 1 to StageMax inclusive. The score counts stages cleared with
            // zero retries; for example, stages 1, 2 and 4 cleared without retry and stage 3
            // cleared after a retry give 3.
            for (int i = 1; i <= Singleton<StageManager>.Instance.StageMax; ++i) {
                if (stage[i].IsClear && stage[i].RetryCount == 0) {
                    ++score;
                }
            }

            if (score > 0) {
                RankingUtility.ReportScore(score);
            }
        }
    }
}
