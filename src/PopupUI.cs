/*
 * Shows and hides the shared popup background when PopupBase's messages arrive, and mirrors that
 * state in UIManager.IsPopup, which Start resets to false.
 */
using UnityEngine;

//=================================================================================
// ポップアップ 下地
//=================================================================================
public class PopupUI : MonoBehaviour {

  GameObject _PopupBg;
  
	void Start () {
    // Found once here; the message handlers depend on Start having run before the first popup
    // opens.
    _PopupBg = gameObject.FindObject("Popup");
    Singleton<UIManager>.Instance.IsPopup = false;
	}
	
	void Update () {
	}

  //---------------------------------------
  // メッセージ受けて起動
  //---------------------------------------
  void SendMessageOpenPopup() {
    _PopupBg.SetActive(true);
    Singleton<UIManager>.Instance.IsPopup = true;
  }

  //---------------------------------------
  // メッセージ受けて終了
  //---------------------------------------
  void SendMessageClosePopup() {
    _PopupBg.SetActive(false);
    Singleton<UIManager>.Instance.IsPopup = false;
  }

}
