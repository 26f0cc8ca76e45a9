/*
 * Settings popup that flips the sound and push-notification options in SaveManager.Config, saves
 * after each change and shows each state as ON or OFF. A sound change also sets SoundManager's BGM
 * config volume to 1 or 0, and a push change registers or unregisters with ParsePushReceiver.
 */
using UnityEngine;
using UnityEngine.UI;

//=================================================================================
// 設定
//=================================================================================
public class Setting : PopupBase {
  
  public Text Sound;
  public Text Push;

	void Start () {
    // Reads SaveManager in Start, so the save data must already be loaded when this object starts.
    SetButton();
	}
	
	void Update () {
	}

  //---------------------------------------
  // サウンドボタン
  //---------------------------------------
  public void OnSound() {
    Singleton<SaveManager>.Instance.Config.IsSound = !Singleton<SaveManager>.Instance.Config.IsSound;
    // The save file is rewritten on every toggle.
    Singleton<SaveManager>.Instance.Save();
    SetButton();
    Singleton<SoundManager>.Instance.BgmConfigVolume = Singleton<SaveManager>.Instance.Config.IsSound ? 1f : 0f;
    Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
  }
  
  //---------------------------------------
  // プッシュボタン
  //---------------------------------------
  public void OnPush() {
    Singleton<SaveManager>.Instance.Config.IsPush = !Singleton<SaveManager>.Instance.Config.IsPush;
    Singleton<SaveManager>.Instance.Save();
    SetButton();

    // Registration follows the new value, so each toggle alternates between Register and
    // UnRegister.
    if (Singleton<SaveManager>.Instance.Config.IsPush) {
      ParsePushReceiver.Register();
    }
    else {
      ParsePushReceiver.UnRegister();
    }

    // サウンド
    Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
  }

  void SetButton() {
    Sound.text = Singleton<SaveManager>.Instance.Config.IsSound ? "ON": "OFF";
		Push.text = Singleton<SaveManager>.Instance.Config.IsPush ? "ON": "OFF";
  }

  /// <summary>
  /// Opens through PopupBase and adds the decide sound; closing plays the cancel sound instead.
  /// </summary>
  public override void OnOpen() {
    base.OnOpen();
    Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
  }

  public override void OnClose() {
    base.OnClose();
    Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Cancel);
  }
}
