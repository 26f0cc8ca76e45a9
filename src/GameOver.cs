using UnityEngine;

/// <summary>
/// Game-over popup: shows the game-over rectangle ad and offers retry and menu.
/// </summary>
public class GameOver : PopupBase
{
	/// <summary>
	/// Height of the game-over rectangle ad and its margin in base units (AdRectangle sets it).
	/// </summary>
	public static float AdOffset;

	public override void OnOpen()
	{
		base.OnOpen();

		AdRectangle.Show(AdRectangle.AdType.GameOver);
		// Each game over shown counts toward UIManager's video offer.
		++UIManager.RecommendCount;
	}

	public override void OnClose()
	{
		base.OnClose();

		AdRectangle.Hide(AdRectangle.AdType.GameOver);
	}

	public void OnRetry()
	{
		OnClose();
		GameManager.Instance.AddRetryCount();
		StageManager.Reload();

		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
	}

	public void OnBackMenu()
	{
		OnClose();
		FadeManager.Instance.BlackOut(0.5f, ()=>
											{
												StageManager.JumpSelectScene(true);
											});

		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
		SoundManager.Instance.StopBgm(0.5f);
	}
}
