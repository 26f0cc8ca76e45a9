/*
 * Applies stage progress to SaveManager's Stage array, using StageManager.StageNo as the index,
 * and then saves. StageClear records a first clear with its retry count and unlocks the stages
 * that follow it. ReleaseStage unlocks the four stages after the current one, and the remaining
 * helpers answer whether this is a key stage and how many stages are cleared.
 */
using UnityEngine;

//=================================================================================
// セーブユーティリティ
//=================================================================================
public static class SaveUtility {
  //---------------------------------------
  // ステージクリア処理
  //---------------------------------------
  public static void StageClear() {
    int stageNo = Singleton<StageManager>.Instance.StageNo;
    // A first clear records the retry count and unlocks later stages; repeat clears take the else
    // branch.
    if (!Singleton<SaveManager>.Instance.Stage[stageNo].IsClear) {
      Singleton<SaveManager>.Instance.Stage[stageNo].IsClear = true;
      Singleton<SaveManager>.Instance.Stage[stageNo].RetryCount = GameManager.RetryCount;
      
      if(stageNo == 1) {  // 1はクリア時に2開放
        Singleton<SaveManager>.Instance.Stage[stageNo+1].IsReleased = true;
      }else if(stageNo == 2){ // 2はクリア時に3、4開放
        Singleton<SaveManager>.Instance.Stage[3].IsReleased = true;
        Singleton<SaveManager>.Instance.Stage[4].IsReleased = true;
      }else if(IsKeyStage()) { // キーステージ(4の倍数)は4つ開放
        ReleaseStage();
      }
    }
    else {
      // A repeat clear resets IsGrow, and RetryCount only goes down: a stored 3 becomes 1 after a
      // clear with 1 retry but stays 3 after a clear with 5.
      Singleton<SaveManager>.Instance.Stage[stageNo].IsGrow = false;
      // リロ数を減らせたら
      if (Singleton<SaveManager>.Instance.Stage[stageNo].RetryCount > GameManager.RetryCount) {
        Singleton<SaveManager>.Instance.Stage[stageNo].RetryCount = GameManager.RetryCount;
      }
    }
    
    // Saved on both branches, even when nothing changed.
    Singleton<SaveManager>.Instance.Save();
  }
  
  //---------------------------------------
  // 現ステージの次のステージを4個開放する
  //---------------------------------------
  public static void ReleaseStage() {
    int stageNo = Singleton<StageManager>.Instance.StageNo;
    // Unlocks StageNo+1 through StageNo+4, so clearing stage 8 opens 9, 10, 11 and 12. The highest
    // index touched must stay below 128, the size of the Stage array.
    for(int index = stageNo+1 ; index <= stageNo+4; ++index) {
      Singleton<SaveManager>.Instance.Stage[index].IsReleased = true;
    }
  }

  public static bool IsKeyStage() {
    bool isKey = false;
    if(Singleton<StageManager>.Instance != null && Singleton<SaveManager>.Instance != null) {
      // The final stage is never a key stage, even when its number is a multiple of 4; a missing
      // singleton also gives false.
      if(Singleton<StageManager>.Instance.StageNo != Singleton<StageManager>.Instance.StageMax) {
        if(Singleton<StageManager>.Instance.StageNo % 4 == 0) {
          isKey = true;
        }
      }
    }
    return isKey;
  }
  
  //---------------------------------------
  // クリアしたステージ数取得
  //---------------------------------------
	public static int GetClearStageNum() {
		int clearNum = 0;
		// Counts slots 1..StageMax inclusive and skips index 0.
		for(int cnt = 1 ; cnt <= Singleton<StageManager>.Instance.StageMax ; ++cnt) {
			if(Singleton<SaveManager>.Instance.Stage[cnt].IsClear) {
				++clearNum;
			}
		}
		return clearNum;
	}
  
}
