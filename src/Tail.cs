/*
 * Controls a tail. Update speeds up its animation with the parent's upward velocity. SaveTailAlpha
 * and RestoreTailAlpha snapshot child sprite colors and put them back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tail : MonoBehaviour
{
	//=== Private Property ========
	Animator _Anim;
	Rigidbody2D _Rigid;

	// しっぽのalpha値を記憶しておくためのリスト
	List<Color> _TailAlpha = new List<Color>();

	//=============================
	//
	//=============================
	void Start()
	{
		_Anim = transform.GetComponent<Animator>();
		_Rigid = transform.parent.GetComponent<Rigidbody2D>();
	}

	void Update()
	{
		if(_Anim != null && _Rigid != null)
		{
			// normalized.y lies between -1 and 1, and Lerp clamps t to 0..1. Moving sideways or
			// down gives speed 1, straight up gives 3, and y = 0.5 gives 2.
			_Anim.speed = Mathf.Lerp(1.0f, 3.0f, _Rigid.velocity.normalized.y);
		}
	}

	public void SaveTailAlpha()
	{
		// The whole color is stored, not only alpha.
		_TailAlpha.Clear();
		for(int i = 0; i < transform.childCount; ++i)
		{
			Transform part = transform.GetChild(i);
			if(part == null)
				continue;
			
			SpriteRenderer sprite = part.GetComponent<SpriteRenderer>();
			if(sprite == null)
				continue;

			_TailAlpha.Add(sprite.color);
		}
	}

	public void RestoreTailAlpha()
	{
		// A restore with no earlier save does nothing. The list is cleared afterwards, so each
		// save can be restored once.
		if(_TailAlpha.Count == 0)
			return;
		
		int index = 0;
		for(int i = 0; i < transform.childCount; ++i)
		{
			Transform part = transform.GetChild(i);
			if(part == null)
				continue;
			
			SpriteRenderer sprite = part.GetComponent<SpriteRenderer>();
			if(sprite == null)
				continue;

			// Colors were saved only for children with a SpriteRenderer, in child order.
			sprite.color = _TailAlpha[index++];
		}

		_TailAlpha.Clear();
	}
}
