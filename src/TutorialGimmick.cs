/*
 * A trigger that opens the tutorial popup of its Type when the player enters, then deactivates so
 * it fires once.
 */
using UnityEngine;

public class TutorialGimmick : GimmickBase
{
	//=== Inspector ===============
	public TutorialPopup.PopupType Type;

	//=== Private Property ========
	TutorialPopup _Popup;

	//=============================
	//
	//=============================
	protected override void Start()
	{
		// Expects a "CanvasTutorial" object in the scene that has a TutorialPopup.
		_Popup = GameObject.Find("CanvasTutorial").GetComponent<TutorialPopup>();
	}

	protected override void Update()
	{
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		if(IsHitPlayer(collision) == false)
			return;
		
		// Entries are ignored while the game status equals the default value of
		// GameManager.Status.
		if(Singleton<GameManager>.Instance.GameStatus == default(GameManager.Status))
			return;

		_Popup.Type = Type;
		_Popup.OnOpen();
		gameObject.SetActive(false);
	}
}
