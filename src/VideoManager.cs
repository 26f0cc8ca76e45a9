/*
 * Wraps a rewarded-video SDK as a persistent singleton. Awake registers the SDK callbacks and
 * starts a load. Show marks a show as pending and plays at once if a video is loaded; otherwise
 * OnLoad plays it when loading finishes, and Update fails the pending show after WaitLoadingSec.
 * Each SDK event is forwarded to Obj by SendMessage under a CB_ name, and the callback given to
 * Show runs once on completion or failed load but is dropped on cancel. Interstitials are disabled
 * from Play until OnClose, which also reloads for the next show.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoManager : Singleton<VideoManager>
{
    public GameObject Obj { get; set; }

    public bool IsLoad
    {
        get { return _IsLoad; }
    }

    private bool _IsLoad = false;
    private System.Action _CallbackComplete;
    private bool _IsPrepareShow = false;
    private float _WaitLoadingTimer; // ローディングにかかる時間を計測

    private const float WaitLoadingSec = 3f; // この時間経過しても展開しない場合はエラーにする


    void Awake()
    {
        // A second instance destroys itself, so only the first one survives scene loads.
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        AdstirVideoReward.SetMediaUserID("media.user@mail.example");
        AdstirVideoReward.Init(Define.ADSTIR_MEDIA_ID, new int[] { Define.ADSTIR_SPOT });
        // Handlers are hooked up before the first Load so its result reaches OnLoad or
        // OnFailToLoad.
        AdstirVideoReward.OnLoad = OnLoad;
        AdstirVideoReward.OnFailToLoad = OnFailToLoad;
        AdstirVideoReward.OnComplete = OnComplete;
        AdstirVideoReward.OnCancel = OnCancel;
        AdstirVideoReward.OnClose = OnClose;
        AdstirVideoReward.OnStart = OnStart;
        Load();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // 一定時間ロードできるのに展開を始めない場合はエラー終了する
        if (_IsPrepareShow && Time.realtimeSinceStartup - _WaitLoadingTimer >= WaitLoadingSec)
        {
            // Example: a Show at 10.0 s with nothing starting gives a failure at 13.0 s or later.
            // OnFailToLoad clears _IsPrepareShow, so this fires once. OnStart also clears it, so
            // the timeout covers only the wait before playback.
            OnFailToLoad(-1);
        }
    }

    public static void CreateInstance()
    {
        if (Instance == null)
        {
            GameObject go = new GameObject("VideoManager");
            go.AddComponent<VideoManager>();
        }
    }

    public void Load()
    {
        if (_IsLoad) return;
        AdstirVideoReward.Load(Define.ADSTIR_SPOT);
    }

    public void Show(System.Action cb = null)      
    {
        // While a show is pending, further calls are ignored and their callbacks are not stored.
        if (_IsPrepareShow) return;

        _IsPrepareShow = true;
        _WaitLoadingTimer = Time.realtimeSinceStartup;
        if (_IsLoad) {
            Play();
        } else {
            Load();
        }
        _CallbackComplete = cb;
    }

    private void Play()
    {
        AdInterstitial.IsDisable = true;
        AdstirVideoReward.Show(Define.ADSTIR_SPOT);
    }

    private void OnStart(int spot)
    {
        Debug.Log("Adstir OnStart.");
        if (Obj != null)
        {
            Obj.SendMessage("CB_Start");
        }
        // Playback has begun, so the load timeout in Update stops.
        _IsPrepareShow = false;
        SoundManager.Instance.PauseBgm();
    }

    private void OnLoad(int spot)
    {
        Debug.Log("Adstir OnLoad.");
        _IsLoad = true;
        if (Obj != null)
        {
            Obj.SendMessage("CB_Load");
        }
        if (_IsPrepareShow)
        {
            Play();
        }
    }

    private void OnFailToLoad(int spot)
    {
        Debug.Log("Adstir OnFailToLoad.");
        _IsLoad = false;
        _IsPrepareShow = false;
        if (Obj != null)
        {
            Obj.SendMessage("CB_FailToLoad");
        }
        if (_CallbackComplete != null)
        {
            _CallbackComplete();
            _CallbackComplete = null;
        }
    }

    private void OnComplete(int spot)
    {
        Debug.Log("Adstir OnComplete.");
        _IsLoad = false;
        _IsPrepareShow = false;
        if (Obj != null)
        {
            Obj.SendMessage("CB_Complete");
        }
        if (_CallbackComplete != null)
        {
            _CallbackComplete();
            _CallbackComplete = null;
        }
    }

    private void OnCancel(int spot)
    {
        Debug.Log("Adstir OnCancel.");
        _IsLoad = false;
        _IsPrepareShow = false;
        // Unlike OnComplete and OnFailToLoad, this discards the stored callback without calling
        // it.
        _CallbackComplete = null;
        if (Obj != null)
        {
            Obj.SendMessage("CB_Cancel");
        }
        SoundManager.Instance.ResumeBgm();
    }

    private void OnClose(int spot)
    {
        Debug.Log("Adstir OnClose.");
        _IsLoad = false;
        _IsPrepareShow = false;
        // _IsLoad was just cleared, so Load's guard passes and a new video is requested.
        Load();
        if (Obj != null)
        {
            Obj.SendMessage("CB_Close");
        }
        AdInterstitial.IsDisable = false;
        SoundManager.Instance.ResumeBgm();
    }
}
