/*
 * Warp gimmick that hands itself to the WarpManager singleton on Start, once per warp object.
 */
using UnityEngine;

public class GimmickWarp : GimmickBase
{
	//=== Inspector ===============
	public int No;	// 同じ番号のワープとつながる

	//=============================
	//
	//=============================
	protected override void Start()
	{
		Singleton<WarpManager>.Instance.Add(this);
	}
}
