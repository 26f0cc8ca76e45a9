/*
 * Pause popup that freezes time by setting timeScale to 0 on open and back to 1 on close, hiding
 * the banner while the five and game-over rectangle ads show. Retry, menu, top and respawn do
 * nothing while the ad popup is active; otherwise each closes the popup before reloading or
 * fading. Losing focus during play opens it automatically.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : PopupBase
{
	private Button _RespawnButton;
	private bool _IsButtonDown = false;
	private Animator _RespawnAnimation;
	private RectTransform _Rect;
	private Adpopup _AdPopup;

	public Pause()
	{
	}
	
	// Use this for initialization
	void Start()
	{
		_Rect = _UI.GetComponent<RectTransform>();
		_RespawnButton = _UI.transform.FindChild("Respawn").GetComponent<Button>();
		_RespawnAnimation = _UI.transform.FindChild("Respawn").GetComponent<Animator>();
		_AdPopup = GetComponent<Adpopup>();
	}
	
	// Update is called once per frame
	void Update()
	{
		// While the press is held the flag is set again every frame, not only on the down event.
		if(_IsButtonDown)
		{
			UIManager.Instance.IsTapButton = true;
		}
	}
	
	public void OnPointerDown()
	{
		_IsButtonDown = true;
		UIManager.Instance.IsTapButton = true;
	}
	
	public void OnPointerUp()
	{
		_IsButtonDown = false;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		
		Time.timeScale = 0.0f;

		_RespawnButton.gameObject.SetActive(PlayerManager.Instance.IsRespawn);
		
		_RespawnAnimation.SetBool("Play", PlayerManager.Instance.IsRespawn);

		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);

		AdFive.Show();
		AdBanner.Hide();
		AdRectangle.Show(AdRectangle.AdType.GameOver);
		_AdPopup.Show();
		// The panel's anchored y becomes half its height plus 30 above GameOver.AdOffset; for
		// example, a 400-high panel with offset 200 gives 200 + 200 + 30 = 430.
		float h = _Rect.sizeDelta.y * 0.5f;
		var pos = _Rect.anchoredPosition;
		pos.y = GameOver.AdOffset + h + 30.0f;
		_Rect.anchoredPosition = pos;
	}
	
	public override void OnClose()
	{
		base.OnClose();

		Time.timeScale = 1.0f;

		SoundManager.Instance.PlaySe(SoundManager.Se.Cancel);

		AdFive.Hide();
		AdBanner.Show();
		AdRectangle.Hide(AdRectangle.AdType.GameOver);
	}

	public void OnRetry()
	{
		if(Adpopup.IsActive)
		{
			return;
		}
		// OnClose runs first so that timeScale is 1 again before the stage reloads.
		OnClose();
		GameManager.Instance.AddRetryCount();
		StageManager.Reload();

		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
	}

	public void OnBackMenu()
	{
		if(Adpopup.IsActive)
		{
			return;
		}
		OnClose();
		FadeManager.Instance.BlackOut(0.5f, ()=>
											{
												StageManager.JumpSelectScene(true);
											});

		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
		SoundManager.Instance.StopBgm(0.5f);
	}

	public void OnTop()
	{
		if(Adpopup.IsActive)
		{
			return;
		}
		OnClose();
		FadeManager.Instance.BlackOut(0.5f, ()=>
											{
												StageManager.JumpTopScene(true);
											});
		
		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
		SoundManager.Instance.StopBgm(0.5f);
	}

	public void OnRespawn()
	{
		if(Adpopup.IsActive)
		{
			return;
		}

		if(!FadeManager.Instance.IsTransition)
		{
			return;
		}

		// Closing and reloading wait for the video callback, so the game stays paused while the
		// video plays.
		VideoManager.Instance.Show(()=>
										{
											OnClose();
											StageManager.ReloadForRespawn();
										});

		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
	}

	public void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			// Opens only when the popup is hidden, the game is in play and time runs at full
			// scale, so a game that is already paused or slowed is left as it is.
			if(!_UI.activeSelf && GameManager.Instance.GameStatus == GameManager.Status.Game && Time.timeScale >= 1.0f)
			{
				OnOpen();
			}
		}
	}
}
