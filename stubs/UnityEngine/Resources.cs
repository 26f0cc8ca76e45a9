//=================================================================================
// Stand-in for the Unity engine: Resources (files beside the program under Resources/ and
// the host's prefabs), asynchronous loads, WWW and coroutine waits.
//=================================================================================
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction, IAsyncWait
	{
		internal int _Frame = Engine.Frame;

		public bool isDone { get { return Engine.Frame > _Frame; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object _Asset;

		public Object asset { get { return isDone ? _Asset : null; } }
	}

	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>
		/// TextAsset from path.txt, Sprite from path.png, GameObject from the host's prefabs;
		/// null when there is none.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			if(type == typeof(GameObject))
			{
				return Engine.Prefab(path);
			}
			if(type == typeof(TextAsset) && File.Exists(file + ".txt"))
			{
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
			}
			if(type == typeof(Sprite) && File.Exists(file + ".png"))
			{
				Texture2D texture = new Texture2D { name = Path.GetFileName(path), _Png = File.ReadAllBytes(file + ".png") };
				return new Sprite { name = texture.name, texture = texture };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest { _Asset = Load(path, typeof(T)) };
		}
	}

	/// <summary>
	/// Reads a local file (a path or a file:// URL) and is done on a later frame.
	/// </summary>
	public class WWW : AsyncOperation, IDisposable
	{
		byte[] _Bytes;

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			_Bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
		}

		public byte[] bytes { get { return isDone ? _Bytes : null; } }
		public void Dispose() { }
	}
}
