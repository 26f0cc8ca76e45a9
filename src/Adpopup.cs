using UnityEngine;
using System.Collections;

/// <summary>
/// 広告ポップアップ.
/// </summary>
public class Adpopup : PopupBase
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// 開く.
	/// </summary>
	public override void OnOpen()
	{
		base.OnOpen();
		// The game-over rectangle is swapped for the popup rectangle, and OnClose swaps them back.
		AdRectangle.Hide(AdRectangle.AdType.GameOver);
		AdRectanglePopup.Show();
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	public override void OnClose()
	{
		base.OnClose();
		IsActive = false;
		AdRectanglePopup.Hide();
		AdRectangle.Show(AdRectangle.AdType.GameOver);
	}

	/// <summary>
	/// タップ.
	/// </summary>
	public void OnTap()
	{
		OnClose();
		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}

	/// <summary>
	/// 広告表示.
	/// </summary>
	public void Show()
	{
		// 表示判定.
		_Interval++;
		// The counter is static and starts at 1. The first popup comes after AD_POPUP_INTERVAL − 1
		// calls and later ones every AD_POPUP_INTERVAL calls; an interval of 3 shows on calls 2, 5
		// and 8.
		if (_Interval >= Define.AD_POPUP_INTERVAL)
		{
			_Interval = 0;
			// The popup is marked active during the delay, before it actually opens.
			IsActive = true;
			StartCoroutine(WaitAd());
		}
	}

	/// <summary>
	/// 広告が見れるようになるまで待つ.
	/// </summary>
	private IEnumerator WaitAd()
	{
		float now = Time.realtimeSinceStartup;
		// Real time is used, so Time.timeScale does not stretch the delay.
		while (Time.realtimeSinceStartup - now < Define.AD_POPUP_DELAY)
		{
			yield return null;
		}
		OnOpen();
	}

	/// <summary>
	/// 有効か.
	/// </summary>
	public static bool IsActive
	{
		get;
		set;
	}

	/// <summary>
	/// ポップアップを出すためのカウンター.
	/// </summary>
	private static int _Interval = 1;
}
