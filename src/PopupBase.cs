/*
 * Base for popup panels: it finds its own panel by the concrete class name under a child named
 * Popup. On open and close it toggles that panel, keeps the count of open popups in
 * UIManager.StackPopup and notifies its own GameObject through SendMessage. PopupUI receives those
 * messages to show or hide the shared background, so it has to sit on the same GameObject.
 */
using UnityEngine;

//=================================================================================
// ポップアップ ベースクラス
//=================================================================================
public class PopupBase : MonoBehaviour {

  protected GameObject _UI;
    
  //---------------------------------------
  // 起動時
  //---------------------------------------
	void Awake() {
    // The lookup uses GetType().Name, so a Setting popup looks for Popup/Setting; each panel
    // object must carry its class's exact name.
    _UI = gameObject.FindObject("Popup").FindObject(this.GetType().Name);
	}

  //---------------------------------------
  // ポップアップの起動
  //---------------------------------------
  public virtual void OnOpen() {
    // Sent on every open, even while another popup is already open; the handler just shows the
    // background again.
    gameObject.SendMessage("SendMessageOpenPopup");

    _UI.SetActive(true);
    ++Singleton<UIManager>.Instance.StackPopup;
    Singleton<UIManager>.Instance.IsTapButton = true;
  }

  //---------------------------------------
  // ポップアップを閉じる
  //---------------------------------------
  public virtual void OnClose() {
    _UI.SetActive(false);
    Singleton<UIManager>.Instance.IsTapButton = true;
    --Singleton<UIManager>.Instance.StackPopup;

    // 全ポップアップ閉じた時
    if (Singleton<UIManager>.Instance.StackPopup <= 0) {
      // The background is hidden only when the counter reaches zero, so closing one of two stacked
      // popups keeps it visible.
      gameObject.SendMessage("SendMessageClosePopup");
    }
  }

}
