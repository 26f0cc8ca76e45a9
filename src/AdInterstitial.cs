/*
 * Shows a nend interstitial when the app resumes from pause, unless the first scenes are active or
 * an alert dialog is open. Update calls a delegate that can be swapped. While the active scene is
 * "Init" or "Top", the delegate keeps IsDisable true. At the first other scene it clears the flag
 * and replaces itself with Utility.Nothing. Start loads both spot IDs, but Show ignores the Failed
 * type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using NendUnityPlugin.AD;
using System;

/// <summary>
/// インステ広告.
/// </summary>
public class AdInterstitial : MonoBehaviour
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Awake()
	{
		// Keeps this object alive across scene loads, so the pause handling and the scene check
		// carry on after the first scene.
		DontDestroyOnLoad(this);
		IsDisable = true;
		_Update = UpdateDisableScene;
	}

	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		if (NendAdInterstitial.Instance != null)
		{
			NendAdInterstitial.Instance.Load(Define.NEND_KEY, Define.NEND_ID);
			NendAdInterstitial.Instance.Load(Define.NEND_KEY_FAILED, Define.NEND_ID_FAILED);
		}
	}
	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		_Update();
	}

	/// <summary>
	/// 広告表示.
	/// </summary>
	public static void Show(Type type = Type.Default)
	{
		if (type == Type.Failed)
		{
			return;
		}

		if (NendAdInterstitial.Instance != null)
		{
			NendAdInterstitial.Instance.Show(GetSpotId(type));
		}
	}

	/// <summary>
	/// ポーズ.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		bool ad_show = !pause;
		if (ad_show)
		{
			// The first resume after IsDisable was set shows no ad and also clears the flag. A
			// later resume can then show one, unless UpdateDisableScene has set the flag again.
			if (IsDisable)
			{
				ad_show = false;
			}
			IsDisable = false;

			// ダイアログが出ている時は何もしない.
			if (Singleton<UIManager>.Instance != null &&
				Singleton<UIManager>.Instance.IsShowAlert)
			{
				ad_show = false;
			}
		}

		if (ad_show && NendAdInterstitial.Instance != null)
		{
			Show(Type.Default);
		}
	}

	/// <summary>
	/// 表示中シーンを確認して変化したら処理変更.
	/// </summary>
	private void UpdateDisableScene()
	{
		string name = SceneManager.GetActiveScene().name;
		switch (name)
		{
		case "Init":
		case "Top":
			IsDisable = true;
			break;
		default:
			IsDisable = false;
			// Once the delegate is Utility.Nothing, the scene check never runs again, even if the
			// game goes back to Top.
			_Update = Utility.Nothing;
			break;
		}
	}

	/// <summary>
	/// 種類からスポットIDを取得する.
	/// </summary>
	/// <returns>スポットID.</returns>
	/// <param name="type">種類.</param>
	private static string GetSpotId(Type type)
	{
		string spot_id = Define.NEND_ID;
		switch (type)
		{
		// Every type other than Failed maps to the default spot ID.
		case Type.Failed: spot_id = Define.NEND_ID_FAILED; break;
		}
		return spot_id;
	}

	/// <summary>
	/// 無効か.
	/// </summary>
	public static bool IsDisable
	{
		get;
		set;
	}

	/// <summary>
	/// 種類.
	/// </summary>
	public enum Type
	{
		Default,
		Failed,
	}

	private Action _Update = Utility.Nothing;
}
