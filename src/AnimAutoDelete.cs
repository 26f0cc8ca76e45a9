/*
 * Destroys its GameObject once a state named "Play" on layer 0 finishes. The Animator is the one
 * on this object or, failing that, on the first child that has one. If no Animator is found, the
 * object is never removed.
 */
using UnityEngine;

/// <summary>
/// 一回再生したら自動で消滅するアニメーション.
/// </summary>
public class AnimAutoDelete : MonoBehaviour
{
	/// <summary>
	/// 開始.
	/// </summary>
	private void Start()
	{
		_Anim = GetComponent<Animator>();
		if (_Anim == null)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				_Anim = transform.GetChild(i).GetComponent<Animator>();
				if (_Anim != null)
				{
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		if (_Anim != null)
		{
			AnimatorStateInfo info = _Anim.GetCurrentAnimatorStateInfo(0);
			// normalizedTime reaches 1.0 at the end of the state's first pass, so a looping "Play"
			// also ends the object after one loop.
			if (info.IsName("Play") &&
				info.normalizedTime >= 1.0f)
			{
				Destroy(gameObject);
			}
		}
	}

	private Animator _Anim;
}
