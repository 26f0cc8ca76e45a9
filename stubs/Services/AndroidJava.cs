// Stand-in for Unity's Android Java bridge (AndroidJavaClass / AndroidJavaObject) and the phone
// behind it: the current activity, android.net.Uri and android.content.Intent; startActivity
// prints the intent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	//=================================================================================
	// A Java object
	//=================================================================================
	public class AndroidJavaObject : IDisposable
	{
		//=== Private State =========
		protected string _ClassName;
		private string _Text;	// android.net.Uri: its string
		private string _Package;
		private string _Action;
		private string _Type;
		private List<KeyValuePair<string, object>> _Extras = new List<KeyValuePair<string, object>>();

		public AndroidJavaObject(string className, params object[] args)
		{
			_ClassName = className;
			if (className == "android.net.Uri" && args.Length > 0) _Text = (string)args[0];
		}

		/// <summary>
		/// Intent builder methods; each returns the intent.
		/// </summary>
		public T Call<T>(string methodName, params object[] args)
		{
			if (_ClassName != "android.content.Intent") throw NoSuchMethod(methodName);
			switch (methodName)
			{
			case "setPackage": _Package = (string)args[0]; break;
			case "setAction": _Action = (string)args[0]; break;
			case "setType": _Type = (string)args[0]; break;
			case "putExtra":
				string key = (string)args[0];
				_Extras.RemoveAll(e => e.Key == key);
				_Extras.Add(new KeyValuePair<string, object>(key, args[1]));
				break;
			default: throw NoSuchMethod(methodName);
			}
			return (T)(object)this;
		}

		/// <summary>
		/// The activity's startActivity.
		/// </summary>
		public void Call(string methodName, params object[] args)
		{
			// Only the activity's startActivity exists here, and it prints the intent instead of
			// launching anything on a phone.
			if (_ClassName != "com.unity3d.player.UnityPlayerActivity" || methodName != "startActivity") throw NoSuchMethod(methodName);
			AndroidJavaObject intent = (AndroidJavaObject)args[0];
			List<string> extras = new List<string>();
			foreach (var e in intent._Extras) extras.Add(e.Key + "=" + e.Value);
			ServiceLog.Print("[android] startActivity action=" + intent._Action + " package=" + intent._Package +
				" type=" + intent._Type + " extras={" + string.Join(", ", extras) + "}");
		}

		/// <summary>
		/// Empty here, while Unity's Dispose releases the Java reference that the object holds.
		/// </summary>
		public void Dispose()
		{
		}

		public override string ToString()
		{
			return _Text ?? _ClassName;
		}

		/// <summary>
		/// Unity reports a missing Java method as AndroidJavaException; this stub throws
		/// InvalidOperationException instead, with the same java.lang.NoSuchMethodError text.
		/// </summary>
		protected Exception NoSuchMethod(string name)
		{
			return new InvalidOperationException("java.lang.NoSuchMethodError: " + _ClassName + "." + name);
		}
	}

	//=================================================================================
	// A Java class
	//=================================================================================
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		/// <summary>
		/// UnityPlayer.currentActivity.
		/// </summary>
		public T GetStatic<T>(string fieldName)
		{
			if (_ClassName != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity") throw NoSuchMethod(fieldName);
			return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
		}

		/// <summary>
		/// Uri.parse.
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (_ClassName != "android.net.Uri" || methodName != "parse") throw NoSuchMethod(methodName);
			return (T)(object)new AndroidJavaObject("android.net.Uri", args[0]);
		}
	}
}
