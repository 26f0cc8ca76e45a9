/*
 * Collects the Respawn component from each direct child once in Start and keeps them sorted by
 * world x, largest first, so GetData can return a checkpoint's position and size by index. Each
 * call builds a new Respawn.Data, so callers cannot change the points themselves.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//=================================================================================
// リスポーンマネージャ
//=================================================================================
public class RespawnManager : Singleton<RespawnManager> {

  //---------------------------------------
  // メンバ変数
  //---------------------------------------
  List<Respawn> _List = new List<Respawn>();

  //=======================================
  // 初期化/解放
  //=======================================
  //---------------------------------------
  // Start
  //---------------------------------------
  void Start() {
    // 子供を追加してく
    for (int cnt = 0; cnt < transform.childCount; ++cnt) {
      // Children are read only here, so respawn points added after Start are not listed.
      _List.Add(transform.GetChild(cnt).GetComponent<Respawn>());
    }
    
    // ワールド座標のx軸の大きさで降順ソートする(大きいほうが速い)
    _List.Sort((Respawn a, Respawn b) => {
      // Sorted by x from right to left.
      return b.transform.position.x.CompareTo(a.transform.position.x);
    }); 

  }
  
  //=======================================
  // 更新と描画
  //=======================================
  //---------------------------------------
  // Update
  //---------------------------------------
  void Update() {
  }

  //=======================================
  // アクセッサ
  //=======================================
  //---------------------------------------
  // 指定したIndexのリスポーンのデータ取得(降順)
  //---------------------------------------
  public Respawn.Data GetData(int index) {
    // Maps the index against the descending list. With 5 points, index 1 gives _List[4] (smallest
    // x) and index 5 gives _List[0] (largest x). Index 0 maps to 5 and returns null, so valid
    // indexes run 1..Count.
    index = (_List.Count - index);
    if(index >= 0 && index < _List.Count) {
      return new Respawn.Data(){ Pos = _List[index].transform.position, Size = _List[index].Size};
    }
    // Out-of-range indexes, negative ones included, return null instead of throwing.
    return null;
  }
}
