/*
 * Shows one tutorial panel per PopupType and pauses the game while it is open. Start collects the
 * children named after each PopupType in enum order and hides them, so list index equals enum
 * value. OnOpen sets timeScale to 0 and shows the panel for Type. Update closes the popup on a
 * mouse release once at least one real-time second has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPopup : PopupBase
{
	public enum PopupType
	{
		Help,
		ItemSmall,
		ItemBig,
		ItemBig2,
		Stone,
		Press,
		ScreenOut,
		Wall,
		Giza,
        Clone,
		Dossun,
		Switch,
        Hold,
		Brake,
		Bane,
        DontTake,
		/// <summary>
		/// A count marker for the loop in Start, not a panel.
		/// </summary>
		Max,
	}

	public PopupType Type { get; set; }

	float _Timer;

	List<GameObject> _Popup = new List<GameObject>();

	void Awake()
	{
		_UI = gameObject.FindObject("Popup");
	}

	// Use this for initialization
	void Start()
	{
		for(int i=0; i<(int)PopupType.Max; ++i)
		{
			var obj = _UI.gameObject.FindObject(((PopupType)i).ToString());
			if(obj != null)
			{
				obj.SetActive(false);
			}
			// Missing panels are added as null so the indices stay aligned with the enum.
			_Popup.Add(obj);
		}

		var closeCollider = _UI.transform.FindChild("Bg/Button").gameObject;
		closeCollider.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		// Real time is used because timeScale is 0 while the popup is open; a release within the
		// first second is ignored.
		if(_UI.activeSelf && Time.realtimeSinceStartup - _Timer >= 1.0f)
		{
			if(Input.GetMouseButtonUp(0))
				OnClose();
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		Time.timeScale = 0.0f;

		_Popup[(int)Type].SetActive(true);

		_Timer = Time.realtimeSinceStartup;
	}

	public override void OnClose()
	{
		base.OnClose();
		// Time scale is set back to 1, not to whatever it was before OnOpen.
		Time.timeScale = 1.0f;
		
		_Popup[(int)Type].SetActive(false);

		Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
	}
}
