/*
 * Persistent singleton that holds baby names and grown names, read from the "BabyName" and
 * "GrowName" text resources. Each list starts with a "Dummy" entry so that index n matches stage
 * n. Blank lines are skipped, and "<>" becomes a line break. Name looks up the current stage and
 * GetName looks up a given one; numbers out of range return "Dummy". CreateInstance adds one on a
 * new GameObject when none exists, and any extra instance destroys itself in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// コレクション管理.
/// </summary>
public class CollectionManager : Singleton<CollectionManager>
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Awake()
	{
		if (this != Singleton<CollectionManager>.Instance)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		// 赤ちゃんの名前.
		_BabyName.Add("Dummy");
		_GrowName.Add("Dummy");
		TextAsset text_baby = Resources.Load<TextAsset>("BabyName");
		// Splitting on both '\r' and '\n' leaves an empty string between the two halves of each
		// CRLF, and the length check drops it.
		string[] text_list_baby = text_baby.text.Split(new char[]{'\r', '\n'});
		foreach (string text in text_list_baby)
		{
			if (text.Length == 0)
			{
				continue;
			}
			string name = text.Replace("<>", "\n");
			_BabyName.Add(name);
		}
		TextAsset text_grow = Resources.Load<TextAsset>("GrowName");
		string[] text_list_grow = text_grow.text.Split(new char[]{'\r', '\n'});
		foreach (string text in text_list_grow)
		{
			if (text.Length == 0)
			{
				continue;
			}
			string name = text.Replace("<>", "\n");
			_GrowName.Add(name);
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
	}

	/// <summary>
	/// インスタンスをリソースから作る.
	/// </summary>
	public static void CreateInstance()
	{
		if (Singleton<CollectionManager>.Instance == null)
		{
			GameObject obj = new GameObject("CollectionManager");
			obj.AddComponent<CollectionManager>();
		}
	}

	/// <summary>
	/// 現在の赤ちゃんの名前.
	/// </summary>
	public string Name
	{
		get
		{
			int stage = Singleton<StageManager>.Instance.StageNo;
			if (stage < 1 || stage >= _BabyName.Count)
			{
				return "Dummy";
			}
			// For example, stage 3 returns the third non-blank line of BabyName, because index 0
			// holds "Dummy".
			return _BabyName[stage];
		}
	}

	/// <summary>
	/// 番号を指定して名前を取得する.
	/// </summary>
	/// <returns>The name.</returns>
	/// <param name="no">No.</param>
	public string GetName(int no)
	{
		if (no < 1 || no >= _BabyName.Count)
		{
			return "Dummy";
		}

		// If no SaveManager instance exists, the baby name is returned.
		if (Singleton<SaveManager>.Instance != null &&
			Singleton<SaveManager>.Instance.Stage[no].IsGrow)
		{
			return _GrowName[no];
		}
		return _BabyName[no];
	}

	private List<string> _BabyName = new List<string>();
	private List<string> _GrowName = new List<string>();
}
