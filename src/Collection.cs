/*
 * Detail popup for one stage's baby. OnOpen(no) shows its name and sprite, grown or not according
 * to the saved IsGrow flag. It enables the Grow button and its animation only while the baby is
 * not grown. OnGrow asks VideoManager to show a video. In the callback passed with it, OnGrow
 * saves IsGrow, swaps in the grown sprite and name here, on the linked StagePanel and on Share,
 * and then disables Grow.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コレクション.
/// </summary>
public class Collection : PopupBase
{
	public Image ImageBaby;
	public Text Explain;
	public StagePanel Panel;

	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		_Share = GetComponent<Share>();
		_Grow = _UI.transform.FindChild("Grow").GetComponent<Button>();
		_Anim = _UI.transform.FindChild("Grow").GetComponent<Animator>();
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
	public void OnOpen(int no)
	{
		OnOpen();

		// _No is kept so that the OnGrow callback, which may run later, knows which stage to
		// update.
		_No = no;

		bool is_grow = Singleton<SaveManager>.Instance.Stage[no].IsGrow;
		string path = string.Format(is_grow ? Define.PATH_COLLECTION_GROW : Define.PATH_COLLECTION, no);
		// GetName already returns the grown name when IsGrow is set, so the text matches the
		// sprite.
		Explain.text = Singleton<CollectionManager>.Instance.GetName(no);
		ImageBaby.sprite = Resources.Load<Sprite>(path);
		_Share.SpriteCollection = ImageBaby.sprite;
		_Share.NameCollection = Explain.text;
		_Grow.interactable = !is_grow;
		_Anim.SetBool("Play", !is_grow);

		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	public override void OnClose()
	{
		base.OnClose();

		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
	}

	/// <summary>
	/// 成長させる.
	/// </summary>
	public void OnGrow()
	{
		// The sound call sits in a try/catch so that any exception it throws cannot stop the video
		// request below.
		try
		{
			Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		}
		catch
		{
		}

		Singleton<VideoManager>.Instance.Show(() =>
		{
			// 成功したら成長.
			Singleton<SaveManager>.Instance.Stage[_No].IsGrow = true;
			Singleton<SaveManager>.Instance.Save();
			_Grow.interactable = false;
			_Anim.SetBool("Play", false);
			// The callback reads _No when it runs, so it uses the stage shown at that moment.
			string path = string.Format(Define.PATH_COLLECTION_GROW, _No);
			Sprite collection = Resources.Load<Sprite>(path);
			Explain.text = Singleton<CollectionManager>.Instance.GetName(_No);
			ImageBaby.sprite = collection;
			Panel.ImageBaby.sprite = collection;
			_Share.SpriteCollection = collection;
			_Share.NameCollection = Explain.text;
		});

		// ログ.
		Utility.AnalyticsEvent("Collection", "Grow", string.Format("Stage{0}", _No), 0);
	}

	private Share _Share;
	private Button _Grow;
	private Animator _Anim;
	private int _No;
}
