/*
 * Popup that offers a video. After the video callback it unlocks the next four stages, saves,
 * fades out and moves on to the next stage or back to stage selection. Closing it without watching
 * runs UIManager.OnGameOver.
 */
using UnityEngine;

public class RecommendVideo : PopupBase {

	void Start () {
	}

	void Update () {
	}

  //---------------------------------------
  // [Watch]ボタン押下
  //---------------------------------------
  public void OnWatch() {
    // Any exception from the sound call is swallowed, so a failure there cannot keep the video
    // from starting.
    try { Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide); } catch {}

    Singleton<VideoManager>.Instance.Show(()=>{
      // クリア処理
      SaveUtility.ReleaseStage();
      Singleton<SaveManager>.Instance.Save();

      Singleton<FadeManager>.Instance.BlackOut(0.5f, ()=>{
        // On the last stage there is no next stage, so play returns to stage selection and the
        // music fades out.
        if(Singleton<StageManager>.Instance.StageNo >= Singleton<StageManager>.Instance.StageMax) {
          StageManager.JumpSelectScene(true);
          Singleton<SoundManager>.Instance.StopBgm(0.5f);
        }
        else {
          // この後は別のとこでFadeする
          Singleton<StageManager>.Instance.JumpNextStage();
        }
      });
    });
  }

  //---------------------------------------
  // ポップアップを閉じる
  //---------------------------------------
  public override void OnClose() {
    // 親の処理
    base.OnClose();

    // 復活演出
    Singleton<UIManager>.Instance.OnGameOver();
    Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
  }
}
