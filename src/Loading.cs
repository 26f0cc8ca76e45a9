/*
 * Runs a loading screen: it waits for the game status to become Loading, then shows the panel and
 * a centre rectangle ad, and fills a slider over five seconds before enabling the Go button.
 * Per-frame work goes through the swappable _Update delegate, which moves from UpdateWait to
 * UpdateLoading and then to a no-op. OnTap hides the panel and ad, sets status to Wait, and starts
 * the fade, game music and sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Loading : MonoBehaviour
{
	const float LoadingSec = 5.0f;
	const string LoadingText0 = "準備中";
	const string LoadingText1 = "準備完了";

	GameObject _UI;
	Button _Go;
	Text _Text;
	Slider _Slider;
	float _Timer;
	/// <summary>
	/// Starts as a no-op so Update does nothing harmful before Start chooses the first step.
	/// </summary>
	Action _Update = Utility.Nothing;
	
	void Start()
	{
		_UI = gameObject.FindObject(GetType().Name);
		_Go = _UI.transform.FindChild("Go").GetComponent<Button>();
		_Text = _UI.transform.FindChild("Text").GetComponent<Text>();
		_Slider = _UI.transform.FindChild("Slider").GetComponent<Slider>();
		_Slider.value = 0.0f;
		_Text.text = LoadingText0;
		_Update = UpdateWait;
	}

	void Update()
	{
		_Update();
	}

	void UpdateWait()
	{
		switch(GameManager.Instance.GameStatus)
		{
		case GameManager.Status.Loading:
			_Update = UpdateLoading;
			_UI.SetActive(true);
			AdRectangle.Show(AdRectangle.AdType.Center);
			break;
		case GameManager.Status.Game:
			_Update = Utility.Nothing;
			break;
		}
	}

	void UpdateLoading()
	{
		_Timer += Time.deltaTime;
		if(_Timer >= LoadingSec)
		{
			_Go.interactable = true;
			_Text.GetComponent<Animator>().enabled = false;
			_Text.text = LoadingText1;
			_Text.color = Color.white;
			_Update = Utility.Nothing;
		}
		// Also runs on the finishing frame, where _Timer can overshoot; for example 5.02 / 5 gives
		// 1.004, which the slider clamps to its range.
		_Slider.value = _Timer / LoadingSec;
	}

	public void OnTap()
	{
		GameManager.Instance.GameStatus = GameManager.Status.Wait;
		_UI.SetActive(false);

		AdRectangle.Hide(AdRectangle.AdType.Center);

		FadeManager.Instance.BlackIn(0.5f, ()=>
										{
											SoundManager.Instance.PlaySe(SoundManager.Se.GameStart);
										});

		SoundManager.Instance.PlayBgm(SoundManager.Bgm.Game, 0.5f);
		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
	}
}
