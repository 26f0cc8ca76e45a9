/*
 * Counts down from the seconds given to Set, then runs the callback once and destroys its
 * GameObject.
 */
using UnityEngine;
using System;

public class Timer : MonoBehaviour
{
	float _Timer;
	Action _Callback;

	void Start()
	{
	}

	void Update()
	{
		_Timer -= Time.deltaTime;
		if(_Timer <= 0.0f)
		{
			_Callback();
			Destroy(gameObject);
		}
	}

	public void Set(float sec, Action cb)
	{
		_Timer = sec;
		_Callback = cb;
	}
}
