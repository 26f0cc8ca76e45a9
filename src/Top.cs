/*
 * Runs the title screen. Awake creates SaveManager before Start reads state from other managers.
 * Start fades in unless a transition is already running, starts the title BGM with a 0.5 s fade,
 * shows the banner and logs the scene. Each button handler plays a sound and navigates.
 */
using UnityEngine;

public class Top : MonoBehaviour
{
	void Awake()
	{
		SaveManager.CreateInstance();
	}

	// Use this for initialization
	void Start()
	{
		if(Singleton<FadeManager>.Instance.IsTransition == false)
		{
			Singleton<FadeManager>.Instance.BlackIn(0.5f, () =>
			{
			});
		}
		Singleton<SoundManager>.Instance.PlayBgm(SoundManager.Bgm.Top, 0.5f);
		AdBanner.Show();

        Utility.AnalyticsScene("Top");
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void OnStart()
	{
		// Passing false skips the interstitial. Only this path fades out the BGM; Collection keeps
		// the title music.
		StageManager.JumpSelectScene(false);
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		Singleton<SoundManager>.Instance.StopBgm(0.5f);
	}

	public void OnCollection()
	{
		StageManager.JumpCollectionScene(false);
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}

	public void OnRanking()
	{
		RankingUtility.ShowLeaderboardUI();
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}

	public void OnHelp(bool show)
	{
		if(show)
		{
			Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		}
		else
		{
			Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
		}
	}
}
