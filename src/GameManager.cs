using UnityEngine;

//=================================================================================
// ゲーム進行管理
//=================================================================================
public class GameManager : Singleton<GameManager>
{
	/// <summary>
	/// Wait comes first: default(Status) is the state before play (TutorialGimmick).
	/// </summary>
	public enum Status
	{
		Wait,
		Loading,
		Game,
		ClearEvent,
	}

	public static int RetryCount;
	/// <summary>
	/// Set by Select and Clear.OnNextStage: the next stage opens with the loading screen.
	/// </summary>
	public static bool IsLoadingEnable;

	public Status GameStatus { get; set; }
	public bool IsWarpCamera { get; set; }

	bool _IsClear = false;

	// Use this for initialization
	void Start()
	{
		if(IsLoadingEnable)
		{
			// Loading shows its screen, then fades in when tapped.
			IsLoadingEnable = false;
			GameStatus = Status.Loading;
		}
		else
		{
			if(Singleton<FadeManager>.Instance.IsTransition == false)
			{
				Singleton<FadeManager>.Instance.BlackIn(0.5f, null);
			}
			Singleton<SoundManager>.Instance.PlayBgm(SoundManager.Bgm.Game, 0.5f);
		}
	}

	public void AddRetryCount()
	{
		++RetryCount;
	}

	public void GameOver()
	{
		// Only during play, so it fires once.
		if(GameStatus != Status.Game)
		{
			return;
		}
		GameStatus = Status.Wait;
		Singleton<UIManager>.Instance.OnGameOver();
	}

	public void Clear()
	{
		if(_IsClear)
		{
			return;
		}
		_IsClear = true;
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Goal);
		Singleton<SoundManager>.Instance.PlayBgm(SoundManager.Bgm.Clear, 0.0f);
		Singleton<UIManager>.Instance.OnClear();
	}
}
