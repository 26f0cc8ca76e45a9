/*
 * Draws a vertical marker at the parent's x, from y 8.6 down to -9.6 at z -1, and redraws it only
 * when the parent moves. ExecuteInEditMode makes it follow the parent in the editor as well as
 * during play.
 */
using UnityEngine;

//=================================================================================
// リスポーン位置ライン
//=================================================================================
[ExecuteInEditMode]
public class RespawnLine : MonoBehaviour {
  const float YMax = 8.6f;
  const float YMin = -9.6f;
  const float Z = -1;
  
  LineRenderer _Line;
  // NaN differs from every position, so the first Update always sets the line.
  Vector3 _OldPos = new Vector3(float.NaN, float.NaN, float.NaN);
    
	void Start () {
    _Line = GetComponent<LineRenderer>();
	}
	
	void Update () {
    // 動いてたら再設定
    if(_OldPos != transform.parent.transform.position) {
      _OldPos = transform.parent.transform.position;
      
      Vector3[] positions = new Vector3[]{
        new Vector3(_OldPos.x, YMax, Z),
        new Vector3(_OldPos.x, YMin, Z),
      };
      
      _Line.SetPositions(positions);
      
      Vector3 pos = transform.position;
      // The object's own y is pinned to 9 each time the line is rebuilt, while the line points
      // take x from the parent and fixed y values.
      pos.y = 9;
      transform.position = pos;
    }
	}
}
