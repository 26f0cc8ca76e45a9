/*
 * Stage-clear popup. It fills in the current stage's baby name and sprite, passes both to the
 * Share component, and disables Next on the last stage. OnOpen shows the no-miss mark when
 * GameManager.RetryCount is zero or less. Each navigation handler returns early unless
 * FadeManager.IsTransition is true. It then fades to black over 0.5 seconds, changes scene in the
 * fade callback, plays the decide sound and fades out the BGM.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クリアポップアップ.
/// </summary>
public class Clear : PopupBase
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		// 赤ちゃんの名前.
		Text name = _UI.transform.FindChild("Name").GetComponent<Text>();
		// The name can span several lines, because CollectionManager turns "<>" into a line break.
		name.text = string.Format("{0}\nが生まれた！", Singleton<CollectionManager>.Instance.Name);

		// 赤ちゃん.
		string path = string.Format(Define.PATH_COLLECTION, Singleton<StageManager>.Instance.StageNo);
		Image baby = _UI.transform.FindChild("Baby").GetComponent<Image>();
		// path is Define.PATH_COLLECTION formatted with the stage number. Resources.Load returns
		// null when no sprite exists there.
		baby.sprite = Resources.Load<Sprite>(path);

		Share share = GetComponent<Share>();
		share.SpriteCollection = baby.sprite;
		share.NameCollection = Singleton<CollectionManager>.Instance.Name;

		// ノーミスかどうかの演出.
		_Perfect = _UI.transform.FindChild("Perfect").gameObject;
		_Perfect.SetActive(false);

		// 最大ステージだったら次のステージに行くボタンをオフ.
		if (Singleton<StageManager>.Instance.StageNo >= Singleton<StageManager>.Instance.StageMax)
		{
			// When StageNo is at or past StageMax, Next stays on screen but cannot be pressed.
			_UI.transform.FindChild("Footer").FindChild("Next").GetComponent<Button>().interactable = false;
		}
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
		// ノーミスかどうか.
		_Perfect.SetActive(GameManager.RetryCount <= 0);

		base.OnOpen();
	}

	/// <summary>
	/// 次へ.
	/// </summary>
	public void OnNextStage()
	{
		if (!Singleton<FadeManager>.Instance.IsTransition)
		{
			return;
		}

		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			// The stage jump runs from the BlackOut callback, not straight away.
			Singleton<StageManager>.Instance.JumpNextStage();
		});
		// IsLoadingEnable is set only on the next-stage path, not when leaving for the menu or the
		// collection.
		GameManager.IsLoadingEnable = true;

		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		Singleton<SoundManager>.Instance.StopBgm(0.5f);
	}

	/// <summary>
	/// メニューに帰る.
	/// </summary>
	public void OnBackMenu()
	{
		if (!Singleton<FadeManager>.Instance.IsTransition)
		{
			return;
		}

		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			StageManager.JumpTopScene(true);
		});

		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		Singleton<SoundManager>.Instance.StopBgm(0.5f);
	}

	/// <summary>
	/// コレクションに行く.
	/// </summary>
	public void OnCollection()
	{
		if (!Singleton<FadeManager>.Instance.IsTransition)
		{
			return;
		}

		Singleton<FadeManager>.Instance.BlackOut(0.5f, () =>
		{
			StageManager.JumpCollectionScene(true);
		});

		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		Singleton<SoundManager>.Instance.StopBgm(0.5f);
	}

	private GameObject _Perfect;
}
