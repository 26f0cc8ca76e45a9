/*
 * Marks a checkpoint. Each frame it compares its own x with the front-most player's x from
 * PlayerManager. The first time a player reaches it, it offers its position and size as the
 * reserved respawn, hides its line and stops checking. Data is the value passed around for a
 * respawn and is also built by RespawnManager. Only objects with at least one child run the check,
 * and that first child must carry a LineRenderer.
 */
using UnityEngine;
using System;

//=================================================================================
// リスポーン位置
//=================================================================================
public class Respawn : MonoBehaviour {

  //---------------------------------------
  // リスポーンのデータ
  //---------------------------------------
  public class Data : ICloneable{
    public Vector3 Pos { get; set; }
    public Define.SizeDef Size { get; set; }

    #region ICloneable メンバ

    //---------------------------------------
    // コピー作成(コピーしない参照型があったら参照を持つように修正する)
    //---------------------------------------
    public object Clone() {
      // Pos is a Vector3 and Size an enum, both value types, so the shallow copy shares no state
      // with the original.
      return MemberwiseClone();
    }

    #endregion
  }

//=======================================
// メンバ変数
//=======================================
  public Define.SizeDef Size;  // リスポーン時のサイズ
  /// <summary>
  /// Does nothing by default; Start swaps in UpdateActive only for points that have a child.
  /// </summary>
  Action _Update = Utility.Nothing;

//=======================================
// 初期化/解放
//=======================================
  //---------------------------------------
  // Start
  //---------------------------------------
  void Start() {
    // 子供がいるなら
    if (transform.childCount > 0) {
      _Update = UpdateActive;
    }
  }
  
//=======================================
// 更新と描画
//=======================================
  //---------------------------------------
  // Update
  //---------------------------------------
  void Update () {
    // Runs through a delegate so UpdateActive can switch itself off by resetting _Update.
    _Update();
  }

  //---------------------------------------
  // [Update] Active状態(プレイヤー全体)
  //---------------------------------------
  void UpdateActive() {
    // 一番前線のプレイヤー座標を求める
    float headPosX = Singleton<PlayerManager>.Instance.GetHeadPosX();
    
    // 進んでいるなら
    if (headPosX >= transform.position.x) {
      // リスポーン情報を作成
      Data data = new Data();
      data.Pos = transform.position;
      data.Size = Size;
      
      // PlayerManager keeps the clone only if it lies farther right than its current reserve.
      Singleton<PlayerManager>.Instance.SetReserveRespawn(data.Clone() as Data);  // 更新

      // ラインを非表示
      transform.GetChild(0).GetComponent<LineRenderer>().enabled = false;
      
      // 更新終了
      _Update = Utility.Nothing;
      
      // ゲーム中なら音を鳴らす
      if (Singleton<GameManager>.Instance.GameStatus == GameManager.Status.Game) {
        // Points reached outside the Game status still reserve the respawn but play no sound.
        Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Respawn);
      }
    }
  }
}
