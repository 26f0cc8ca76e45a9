/*
 * Tracks the current stage number and moves between scenes. Stage scene names come from the
 * Resources text asset "Stage", one per line. They are kept in a static list whose index 0 is a
 * placeholder, so stage numbers start at 1. Start matches the active scene name to set the stage
 * number, marks stages 1 to 3 as tutorial and logs analytics. The static helpers load Select or
 * Top with an optional interstitial ad, or reload the current scene after a 0.5 s blackout.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class StageManager : Singleton<StageManager>
{
	int _StageNo;
	public int StageNo
	{
		get { return _StageNo; }
	}

	static List<string> _SceneName = new List<string>();

	public int StageMax
	{
		// Leaves out the placeholder: ten names give a list of 11, so StageMax is 10.
		get { return _SceneName.Count -1; }
	}

	/// <summary>
	/// Tutorialシーンならtrue
	/// </summary>
	public bool IsTutorial { get; set; }

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// シーン名を取得する。
		if(_SceneName.Count == 0)
		{
			_SceneName.Add("Dummy");
			var asset = Resources.Load<TextAsset>("Stage");
			// Splitting on both '\r' and '\n' leaves empty entries between CRLF pairs; those are
			// skipped below.
			string[] names = asset.text.Split('\r', '\n');
			foreach(var name in names)
			{
				if(name.Length == 0)
					continue;
				
				_SceneName.Add(name);
			}
		}

		// 現在のシーン名からステージ番号を取得する
		string sceneName = SceneManager.GetActiveScene().name;
		// The search starts at 1 so the placeholder never matches. An unknown scene leaves
		// _StageNo at 0, so no analytics are sent.
		for(int i = 1; i < _SceneName.Count; ++i)
		{
			if(sceneName == _SceneName[i])
			{
				_StageNo = i;
				break;
			}
		}

		// チュートリアル判定
		IsTutorial = false;
		if(StageNo == 1 || StageNo == 2 || StageNo == 3)
		{
			IsTutorial = true;
		}

		if(_StageNo > 0)
		{
            Utility.AnalyticsEvent("Game", "Play", string.Format("Stage:{0}", _StageNo), 0);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public static void CreateInstance()
	{
		if(StageManager.Instance == null)
		{
			var obj = new GameObject("StageManager");
			obj.AddComponent<StageManager>();
		}
	}

	public void JumpNextStage()
	{
		GameManager.RetryCount = 0;
		UIManager.RecommendCount = 0;
		// The clamp keeps the number at the last stage, so at the last stage this reloads that
		// same scene.
		_StageNo = Mathf.Min(_StageNo+1, _SceneName.Count-1);
		SceneManager.LoadScene(_SceneName[_StageNo]);
	}

	public void JumpStage(int no)
	{
		GameManager.RetryCount = 0;
		UIManager.RecommendCount = 0;
		_StageNo = no;
		SceneManager.LoadScene(_SceneName[_StageNo]);
	}

	public static void JumpSelectScene(bool interstitial = true)
	{
		Select.IsCollection = false;
		SceneManager.LoadScene("Select");
		if(interstitial)
			AdInterstitial.Show(AdInterstitial.Type.Default);
	}

	public static void JumpCollectionScene(bool interstitial = true)
	{
		Select.IsCollection = true;
		SceneManager.LoadScene("Select");
		if(interstitial)
			AdInterstitial.Show(AdInterstitial.Type.Default);
	}

	public static void JumpTopScene(bool interstitial = true)
	{
		SceneManager.LoadScene("Top");
		if(interstitial)
			AdInterstitial.Show(AdInterstitial.Type.Default);
	}

	public static void ReloadForRespawn()
	{
		Singleton<GameManager>.Instance.AddRetryCount();
		Singleton<PlayerManager>.Instance.ConfirmRespawn();
		// The retry is counted and the respawn confirmed before the fade; the scene reloads in the
		// callback once the blackout ends.
		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		});
	}

	public static void Reload()
	{
		GameManager.RetryCount = 0;
		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		});
	}
}
