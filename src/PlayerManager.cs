/*
 * Tracks every registered player object, keeps their shared size level, and decides game over when
 * none is active. Players join through AddPlayer and are shown or hidden by switching their
 * GameObject on or off, so only active entries count as alive, get rescaled or are measured for
 * the front-most x. Clone brings inactive entries back instead of creating new ones. Respawn
 * points offer candidates through SetReserveRespawn, and ConfirmRespawn moves the chosen one into
 * a static field that survives a scene reload. The next Start reads that field once to place and
 * resize the active players.
 */
using UnityEngine;
using System.Collections.Generic;

//=================================================================================
// プレイヤー全体を管理
//=================================================================================
public class PlayerManager : Singleton<PlayerManager> {

  // マネージャクラスに入れたことで、メモリに残る
  static Respawn.Data _Respawn = null; 

//=======================================
// メンバ変数
//=======================================
  List<Player> _Player = new List<Player>();
  /// <summary>
  /// Shared size step for every active player; Start sets it to 1 and SizeUp and SizeDown keep it
  /// within Define.MIN_SIZE_LEVEL..MAX_SIZE_LEVEL.
  /// </summary>
  public int SizeLevel { get; private set; }
  /// <summary>
  /// Lives only on this instance, so it is lost on a scene reload unless ConfirmRespawn copies it
  /// into the static field first.
  /// </summary>
  Respawn.Data _ReserveRespawn = null; // 確定前のリスポーン
  /// <summary>
  /// True once any respawn point has been reached in this scene, even before it is confirmed.
  /// </summary>
  public bool IsRespawn { get{ return (_ReserveRespawn != null);} }
  /// <summary>
  /// True when the scene began without a stored respawn, false after Start applied one.
  /// </summary>
  public bool IsStartPosition { get; private set; }
  /// <summary>
  /// Highest head position CheckGameOver has seen; it only ever grows.
  /// </summary>
  Vector3 _AlivePos;    // 進む位置
  public float SpeedRate = 1f;  // 加速

//=======================================
// 初期化/解放
//=======================================
  //---------------------------------------
  // Start
  //---------------------------------------
  void Start() {
    SizeLevel = 1;

    // リスポーンした地点がstatic変数に入力されていたら、そこの座標とサイズを適用する
    Respawn.Data data = _Respawn;
    // Clearing the static before using it makes a stored respawn apply to exactly one scene start.
    _Respawn = null;
    IsStartPosition = true;
    if(data != null) {
      SizeLevel = (int)data.Size;
      // Only players that registered through AddPlayer before this Start runs are moved and
      // resized, so players must register first.
      foreach(Player pl in _Player) {
        if(pl.gameObject.activeSelf) {
          // 座標
          pl.gameObject.transform.position = data.Pos;
          // サイズ
          pl.SetScale(SizeLevel);
        }
      }
      IsStartPosition = false;
      data = null;
    }
  }
  
//=======================================
// 更新と描画
//=======================================
  //---------------------------------------
  // Update
  //---------------------------------------
  void Update() {
    // Game over is checked only while GameManager reports the Game status.
    if(Singleton<GameManager>.Instance.GameStatus == GameManager.Status.Game) {
      CheckGameOver();
    }
  }
  
  //---------------------------------------
  // ゲームオーバーの判定
  //---------------------------------------
  void CheckGameOver() {
    bool isAlive = false;
    // The search starts at x = 0 and compares with >=, so when every active player is at negative
    // x, headPos stays zero and _AlivePos does not move.
    Vector3 headPos = Vector3.zero;

    // 生きているプレイヤーの確認(最前線の位置も確認しておく)
    foreach(Player pl in _Player) {
      if(pl.gameObject.activeSelf) { // 表示している
        isAlive = true;
        if(pl.transform.position.x >= headPos.x) { // 最前線的な
          headPos = pl.transform.position;
        }
      }
    }
    
    // 生きているプレイヤーがいない
    if(!isAlive) {
      // Called again on each Update for as long as no player is active and the status is still
      // Game.
      Singleton<GameManager>.Instance.GameOver();
    }
    // 生きているプレイヤーがいる
    else if(headPos.x > _AlivePos.x) {
      // 最高座標更新
      _AlivePos = headPos;
    } 
  }
  
  //---------------------------------------
  // 一番前線のプレイヤーのxを取得
  //---------------------------------------
  public float GetHeadPosX() {
    // The search starts at zero, so the result is never negative. With no active player, or with
    // all of them at x ≤ 0, it returns 0, so a Respawn at x ≤ 0 counts as reached on its first
    // active update.
    Vector2 headPos = Vector2.zero;
    
    foreach(Player pl in _Player) {
      if(pl.gameObject.activeSelf) {
        if(pl.transform.position.x > headPos.x) {
          headPos = pl.transform.position;
        }
      }
    }
    
    return headPos.x;
  }

  //---------------------------------------
  // プレイヤーリストに追加
  //---------------------------------------
  public int AddPlayer(Player pl) {
    // The returned index is the list position at the time of adding; RemovePlayer shifts every
    // later entry down by one.
    int idx = _Player.Count;
    _Player.Add(pl);
    return idx;
  }
  
  //---------------------------------------
  // プレイヤーを消す
  //---------------------------------------
  public void RemovePlayer(Player pl) {
    _Player.Remove(pl);
  }
  
//=======================================
// その他のメソッド
//=======================================
  //---------------------------------------
  // 大きくなる
  //---------------------------------------
  public void SizeUp() {
    // The clamp leaves SizeLevel unchanged at the top level. Only active players are rescaled
    // here; Clone rescales inactive ones when it revives them.
    SizeLevel = Mathf.Clamp(SizeLevel+1, Define.MIN_SIZE_LEVEL, Define.MAX_SIZE_LEVEL);
    foreach(Player pl in _Player) {
      if(pl.gameObject.activeSelf) {
        pl.SetScale(SizeLevel);
      }
    }
  }
  
  //---------------------------------------
  // 小さくなる
  //---------------------------------------
  public void SizeDown() {
    // The same as SizeUp but one step down, clamped at Define.MIN_SIZE_LEVEL.
    SizeLevel = Mathf.Clamp(SizeLevel-1, Define.MIN_SIZE_LEVEL, Define.MAX_SIZE_LEVEL);
    foreach(Player pl in _Player) {
      if(pl.gameObject.activeSelf) {
        pl.SetScale(SizeLevel);
      }
    }
  }
  
  //---------------------------------------
  // 増殖指定
  //---------------------------------------
  public void Clone(int num, Vector3 pos, Rigidbody2D rigid) {
    // Reuses inactive registered players; if fewer than num are inactive, every one of them is
    // activated.
    foreach(Player pl in _Player) {
      if(!pl.gameObject.activeSelf) {
        // ランダムで座標をずらす
        Vector3 random = new Vector3();
        // The offset grows with size: at SizeLevel 1, a random value of -10 gives -10 × 0.1 × 2 ×
        // 0.3 = -0.6. The x offset draws from the range -10..0, while y draws from -10..10.
        random.x = Utility.GetRandom(-10,0) * 0.1f * (SizeLevel + 1) * 0.3f;
        random.y = Utility.GetRandom(-10,10) * 0.1f * (SizeLevel + 1) * 0.3f;
        
        // プレイヤーの有効化
        pl.gameObject.SetActive(true);
        pl.transform.position = pos + random;
        // 直前の動きを引き継ぐ
        pl.TakeOverRigid(rigid);
        // プレイヤーのサイズ直す
        pl.SetScale(SizeLevel);
        // 出現エフェクト
        pl.Spawn();
        // 増殖数減らす
        --num;
        // 増殖完了
        if(num <= 0) {
          // num is checked only after an activation, so a call with num of 0 or less still
          // activates one inactive player if there is one.
          break;
        }
      }
    }
  }

  //---------------------------------------
  // 仮リスポーン地点確定
  //---------------------------------------
  public void ConfirmRespawn() {
    // Copies the reserve, possibly null, into the static field read by the next Start; with no
    // reserve, this clears any stored respawn.
    _Respawn = _ReserveRespawn;
  }

  //---------------------------------------
  // 仮リスポーン地点の設定
  //---------------------------------------
  public void SetReserveRespawn(Respawn.Data data) {
    // 今まで設定したリスポーン地点より前か仮設定されていないならより座標のデータを設定
    if(_ReserveRespawn == null || data.Pos.x > _ReserveRespawn.Pos.x) {
      // A point replaces the reserve only if it lies farther right, so points reached out of order
      // never move the reserve back.
      _ReserveRespawn = data;
    }
  }
}
