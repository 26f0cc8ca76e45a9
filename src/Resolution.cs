/*
 * Exposes the current screen size in pixels through static properties that read Unity's Screen.
 */
using UnityEngine;

//=================================================================================
// 解像度統一用のクラス
//=================================================================================
public class Resolution {
  public static int width { get { return Screen.width; }}		// 解像度の横の長さを返す
  public static int height { get { return Screen.height; }}		// 解像度の縦の長さを返す
  
  public static void SetScreenSize()
  {
  }
  
}
