/*
 * Shares a message, sometimes with a PNG, to Twitter, LINE or Instagram. OnShare is the entry
 * point. It turns an int into a ShareApp, plays a sound and sets _ShareMessage, and some cases
 * also set _SharePath. It then either calls the app method at once, or first writes share.png
 * under persistent data in a coroutine and calls the app method from that coroutine's callback.
 * Twitter builds an Android SEND intent through JNI, while Line and Instagram go through Plugins.
 * Each send logs an analytics event first, and every exception is swallowed so a failed share does
 * nothing visible.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Share : MonoBehaviour
{
	//=== Public Property =========
	public enum ShareApp
	{
		Twitter,
		Line,
		Instagram,
		TwitterCollection,
		LineCollection,
		InstagramCollection,
	};

	/// <summary>
	/// CopyCollectionImage encodes this sprite's texture, so it must be set before a
	/// TwitterCollection or InstagramCollection share.
	/// </summary>
	public Sprite SpriteCollection { get; set; }

	string _NameCollection;
	/// <summary>
	/// The setter calls Replace on the value, so assigning null throws; "a\nb" is stored as "ab".
	/// </summary>
	public string NameCollection
	{
		get
		{
			return _NameCollection;
		}
		set
		{
			_NameCollection = value;
			_NameCollection = _NameCollection.Replace("\n", string.Empty);
		}
	}

	//=== Private Property ========
	string _SharePath;
	/// <summary>
	/// OnShare writes this before each send method reads it.
	/// </summary>
	string _ShareMessage;

	//=============================
	//
	//=============================
	void Start()
	{
		// Sets the file path up front, so Twitter and Instagram called directly still point at the
		// image file.
		_SharePath = Application.persistentDataPath + "/share.png";
	}

	void Update()
	{
	}

	//=============================
	//	Twitter
	//=============================
	public void Twitter()
	{
		SendAnalytics("Twitter");

		try
		{
			var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			var uriclass = new AndroidJavaClass("android.net.Uri");

			AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
			// Restricting the package means startActivity throws if the Twitter app cannot take
			// the intent; the empty catch then ends the share silently.
			intent.Call<AndroidJavaObject>("setPackage", "com.twitter.android");

			intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
			intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", _ShareMessage);

			// The path is treated as an image file only if it is non-empty and contains no "http".
			// The Twitter case of OnShare puts a URL here, so that share is sent as text/plain
			// with no attachment.
			if(_SharePath != null && _SharePath.Length > 0 && _SharePath.IndexOf("http") < 0)
			{
				intent.Call<AndroidJavaObject>("setType", "image/*");
				intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uriclass.CallStatic<AndroidJavaObject>("parse", "file://" + _SharePath));
			}
			else
			{
				intent.Call<AndroidJavaObject>("setType", "text/plain");
			}

			currentActivity.Call("startActivity", intent);

			intent.Dispose();
			currentActivity.Dispose();
		}
		catch(System.Exception)
		{
		}
	}

	//=============================
	//	Line
	//=============================
	public void Line()
	{
		SendAnalytics("Line");

		try
		{
			// No image is passed, so both LINE cases share text only.
			Plugins.ShareLine(_ShareMessage, null);
		}
		catch(System.Exception)
		{
		}
	}

	//=============================
	//	Instagram
	//=============================
	public void Instagram()
	{
		SendAnalytics("Instagram");

		try
		{
			Plugins.ShareInstagram(_ShareMessage, _SharePath);
		}
		catch(System.Exception)
		{
		}
	}

	void SendAnalytics(string share)
	{
		Utility.AnalyticsEvent("Share", share, string.Empty, 0);
	}

	/// <summary>
	/// 使うときはこれを使う
	/// </summary>
	/// <param name="type"></param>
	public void OnShare(int type)
	{
		// An out-of-range int matches no case below, so only the sound plays.
		ShareApp shareapp = (ShareApp)type;

		// A sound failure is ignored so the share still goes ahead.
		try
		{
			Singleton<SoundManager>.Instance.PlaySe(SoundManager.Se.Decide);
		}
		catch
		{
		}
		switch(shareapp)
		{
			case ShareApp.Twitter:
			{
				_ShareMessage = Define.SHARE_TWITTER;
				// The URL is appended after a space and also stored as the path, which makes
				// Twitter() send text only.
				_ShareMessage += " " + Define.SHARE_VINE_URL;
				_SharePath = Define.SHARE_VINE_URL;
				Twitter();
				break;
			}
			case ShareApp.TwitterCollection:
			{
				_ShareMessage = Define.SHARE_TWITTER_B;

				// Twitter runs only after the collection PNG has been written.
				StartCoroutine(CopyCollectionImage(() =>
				{
					Twitter();
				}));
				break;
			}
			case ShareApp.Line:
			{
				_ShareMessage = Define.SHARE_LINE;
				Line();
				break;
			}
			case ShareApp.LineCollection:
			{
				_ShareMessage = Define.SHARE_LINE_B;
				Line();
				break;
			}
			case ShareApp.Instagram:
			{
				_ShareMessage = Define.SHARE_INSTAGRAM;
				// Resets the path, which a previous Twitter share may have left holding a URL.
				_SharePath = Application.persistentDataPath + "/share.png";

				StartCoroutine(CopyShareImage(() =>
				{
					Instagram();
				}));
				break;
			}
			case ShareApp.InstagramCollection:
			{
				_ShareMessage = Define.SHARE_INSTAGRAM_B;

				StartCoroutine(CopyCollectionImage(() =>
				{
					Instagram();
				}));
				break;
			}
		}
	}

	/// <summary>
	/// Deletes any old share.png and waits frame by frame until it is gone. It then writes the
	/// sprite texture as PNG and waits until the file exists before running the callback.
	/// </summary>
	IEnumerator CopyCollectionImage(System.Action act)
	{
		// A prior Twitter share leaves a URL in _SharePath, so the file path is set again here.
		_SharePath = Application.persistentDataPath + "/share.png";
		File.Delete(_SharePath);
		while(File.Exists(_SharePath))
		{
			yield return new WaitForEndOfFrame();
		}

		byte[] binaryImage = SpriteCollection.texture.EncodeToPNG();
		File.WriteAllBytes(_SharePath, binaryImage);
		while(!File.Exists(_SharePath))
		{
			yield return new WaitForEndOfFrame();
		}

		if(act != null)
			act();
	}

	/// <summary>
	/// Copies the bundled share.png from streaming assets to _SharePath. It reads the path the
	/// caller set, so OnShare sets it first. The read goes through WWW and yields until the
	/// download completes.
	/// </summary>
	IEnumerator CopyShareImage(System.Action act)
	{
		string path = Application.streamingAssetsPath + "/share.png";

		File.Delete(_SharePath);
		while(File.Exists(_SharePath))
		{
			yield return new WaitForEndOfFrame();
		}

		WWW www = new WWW(path);
		yield return www;
		File.WriteAllBytes(_SharePath, www.bytes);
		while(!File.Exists(_SharePath))
		{
			yield return new WaitForEndOfFrame();
		}

		if(act != null)
			act();
	}
}
