/*
 * Gimmick that only carries an Inspector-set Power and adds no behaviour to GimmickBase.
 */
using UnityEngine;

public class GimmickBane : GimmickBase
{
	//=== Inspector ===============
	public float Power;	// 跳ね返す力
}
