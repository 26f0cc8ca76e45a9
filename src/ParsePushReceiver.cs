/*
 * Initialises the push plugin in Awake. A coroutine then polls each frame until SaveManager exists
 * and applies the saved push setting through Register or UnRegister, which callers can also use
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParsePushReceiver : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		Plugins.InitParsePush();

		StartCoroutine(WaitSettingConfig());
	}
	
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	IEnumerator WaitSettingConfig()
	{
		while(SaveManager.Instance == null)
		{
			yield return new WaitForEndOfFrame();
		}

		if(SaveManager.Instance.Config.IsPush)
		{
			Register();
		}
		else
		{
			UnRegister();
		}
	}

	public static void Register()
	{
		Plugins.SetParsePushConfig(true);
	}

	public static void UnRegister()
	{
		Plugins.SetParsePushConfig(false);
	}
}
