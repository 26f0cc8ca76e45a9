using UnityEngine;
using System;

//=================================================================================
// フェード管理(黒フェード、シーンをまたいで残る)
//=================================================================================
public class FadeManager : Singleton<FadeManager>
{
	float _Alpha = 0.0f;
	float _Target;
	float _Speed;	// 1秒あたりのアルファ変化(符号付き)
	bool _IsFade = false;
	Action _Callback;

	/// <summary>
	/// 0 is clear, 1 is black.
	/// </summary>
	public float Alpha { get { return _Alpha; } }

	/// <summary>
	/// True while the screen is clear and no fade runs, so a transition may start.
	/// </summary>
	public bool IsTransition { get { return !_IsFade && _Alpha <= 0.0f; } }

	void Awake()
	{
		if(this != Singleton<FadeManager>.Instance)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if(_IsFade)
		{
			_Alpha = Mathf.Clamp01(_Alpha + _Speed * Time.deltaTime);
			if(_Alpha == _Target)
			{
				End();
			}
		}
	}

	public void BlackOut(float sec, Action callback)
	{
		Fade(1.0f, sec, callback);
	}

	public void BlackIn(float sec, Action callback)
	{
		Fade(0.0f, sec, callback);
	}

	void Fade(float target, float sec, Action callback)
	{
		// Starts from the other end: BlackOut 0 to 1, BlackIn 1 to 0.
		_Alpha = 1.0f - target;
		_Target = target;
		_Speed = (target - _Alpha) / sec;
		_Callback = callback;
		_IsFade = true;
		if(sec <= 0.0f)
		{
			End();
		}
	}

	void End()
	{
		_Alpha = _Target;
		_IsFade = false;
		// Cleared before the call, so the callback may start the next fade.
		Action cb = _Callback;
		_Callback = null;
		if(cb != null)
		{
			cb();
		}
	}
}
