/*
 * Drives one stage button on the select screen. Start finds the Lock, Baby and Unlock children and
 * reads the save data for stage No, so No must be set before Start runs. Cleared stages also load
 * their collection sprite. Each Update compares Select.IsCollection with the last mode seen and
 * toggles the children only when it changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StagePanel : MonoBehaviour
{
	//=== Inspector ===============
	public Image ImageBaby;

	//=== Private Property ========
	GameObject _Lock;
	GameObject _Baby;
	GameObject _Unlock;

	//=== Runtime Field ===========
	public int No { get; set; }

	bool _IsClear;
	bool _IsReleased;
	bool _IsGrow;

	/// <summary>
	/// This starts false, so when the screen opens in normal mode the first SetButton returns early
	/// and the children keep their prefab state.
	/// </summary>
	bool _IsCollection;

	//=============================
	//
	//=============================
	void Start()
	{
		_Lock = transform.FindChild("Lock").gameObject;
		_Baby = transform.FindChild("Baby").gameObject;
		_Unlock = transform.FindChild("Unlock").gameObject;

		SaveManager.StageData saveData = Singleton<SaveManager>.Instance.Stage[No];
		_IsClear		= saveData.IsClear;
		_IsReleased		= saveData.IsReleased;
		_IsGrow			= saveData.IsGrow;

		if(_IsClear)
		{
			// Picks the grown or normal sprite path, formatted with the stage number.
			StartCoroutine(LoadTexture(string.Format(_IsGrow ? Define.PATH_COLLECTION_GROW : Define.PATH_COLLECTION, No)));
			SetNewMark(No);
		}
	}

	void Update()
	{
		SetButton();
	}

	void SetButton()
	{
		if(_IsCollection == Select.IsCollection)
			return;

		_IsCollection = Select.IsCollection;

		if(_IsCollection)
		{
			if(_IsClear)
			{
				_Baby.SetActive(true);
				_Unlock.SetActive(false);
				_Lock.SetActive(false);
			}
			else
			{
				_Baby.SetActive(false);
				_Unlock.SetActive(false);
				_Lock.SetActive(true);
			}
		}
		else
		{
			if(_IsReleased)
			{
				_Baby.SetActive(false);
				_Unlock.SetActive(true);
				_Lock.SetActive(false);
			}
			else
			{
				_Baby.SetActive(false);
				_Unlock.SetActive(false);
				_Lock.SetActive(true);
			}
		}
	}

	IEnumerator LoadTexture(string path)
	{
		var req = Resources.LoadAsync<Sprite>(path);
		while(req.isDone == false)
		{
			yield return null;
		}

		// If nothing loads at that path, the cast gives null and the image gets no sprite.
		ImageBaby.sprite = req.asset as Sprite;
	}

	/// <summary>
	/// Only the first opening clears the flag and saves; later calls do nothing.
	/// </summary>
	public void OnOpenCollection(int no)
	{
		if(Singleton<SaveManager>.Instance.Stage[no].IsNewMark)
		{
			Singleton<SaveManager>.Instance.Stage[no].IsNewMark = false;
			Singleton<SaveManager>.Instance.Save();
			SetNewMark(no);
		}
	}

	void SetNewMark(int no)
	{
		GameObject newobj = _Baby.transform.FindChild("New").gameObject;
		newobj.SetActive(Singleton<SaveManager>.Instance.Stage[no].IsNewMark);
	}
}
