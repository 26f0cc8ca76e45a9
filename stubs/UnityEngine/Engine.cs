//=================================================================================
// Stand-in for the Unity engine's player loop, with the small API that the host program
// (example/) uses to register scenes and prefabs, run frames and feed the mouse.
// Each frame: posted answers, pending Starts, fixed steps (FixedUpdate, then bodies move),
// Update, coroutines, animators and audio, LateUpdate, destroys, scene load.
//=================================================================================
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameSec = 1.0f / 60.0f;

		static List<GameObject> _Objects = new List<GameObject>();
		static List<Component> _Components = new List<Component>();
		static List<Object> _DestroyQueue = new List<Object>();
		static List<Coroutine> _Coroutines = new List<Coroutine>();
		static List<Action> _Posted = new List<Action>();
		static List<MonoBehaviour> _PendingAwake = new List<MonoBehaviour>();
		static Dictionary<string, Action> _Scenes = new Dictionary<string, Action>();
		static Dictionary<string, GameObject> _Prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo> _Methods = new Dictionary<string, MethodInfo>();
		static int _Suspend;
		static float _FixedAcc;
		static string _NextScene;

		internal static string ActiveScene = "";
		internal static bool MouseHeldLast;

		public static int Frame { get; private set; }
		public static bool MouseHeld { get; set; }
		public static IEnumerable<GameObject> Objects { get { return _Objects.ToArray(); } }
		public static IEnumerable<Component> Components { get { return _Components.ToArray(); } }
		static IEnumerable<GameObject> Roots
		{
			get { return _Objects.FindAll(o => o.transform.parent == null); }
		}

		//---------------------------------------
		// ホスト向け
		//---------------------------------------
		public static void RegisterScene(string name, Action build) { _Scenes[name] = build; }

		/// <summary>
		/// components are the new root's own (RectTransform for a UI prefab).
		/// </summary>
		public static void RegisterPrefab(string path, Action<GameObject> build, params Type[] components)
		{
			_Prefabs[path] = new GameObject(path, build) { _RootComponents = components };
		}

		internal static GameObject Prefab(string path)
		{
			GameObject prefab;
			return _Prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}

		public static void Post(Action action) { _Posted.Add(action); }

		/// <summary>
		/// Runs at the start of every frame (the host delivers staying contacts here).
		/// </summary>
		public static Action EachFrame = () => { };

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameSec);
			for(int i = 0; i < frames; ++i)
			{
				Step();
			}
		}

		public static void ApplicationPause(bool pause)
		{
			foreach(Component c in Components)
			{
				if(c is MonoBehaviour && !c._Destroyed && c.gameObject.activeInHierarchy)
				{
					Send(c, "OnApplicationPause", pause);
				}
			}
		}

		/// <summary>
		/// Runs one frame.
		/// </summary>
		public static void Step()
		{
			++Frame;
			// Every frame lasts a fixed 1/60 s scaled by timeScale (0.5 gives about 0.00833 s),
			// whereas Unity measures the real time of each frame.
			Time.deltaTime = Time.timeScale * FrameSec;
			Time.time += Time.deltaTime;

			List<Action> posted = _Posted;
			_Posted = new List<Action>();
			foreach(Action action in posted)
			{
				action();
			}

			EachFrame();
			RunStarts();

			_FixedAcc += Time.timeScale;
			// FixedUpdate runs once per frame at timeScale 1, in steps of 1/60 s rather than
			// Unity's default 0.02 s. At timeScale 0.5 the sum reaches 1.0 only every second
			// frame, and the 0.999 limit keeps float drift from skipping a step.
			while(_FixedAcc >= 0.999f)
			{
				_FixedAcc -= 1.0f;
				Broadcast("FixedUpdate");
				Rigidbody2D.StepAll(FrameSec);
			}

			Broadcast("Update");
			RunCoroutines();
			foreach(Component c in Components)
			{
				if(!c._Destroyed && c.gameObject.activeInHierarchy)
				{
					(c as Animator)?.Tick();
					(c as AudioSource)?.Tick();
				}
			}
			Broadcast("LateUpdate");

			foreach(Object obj in _DestroyQueue.ToArray())
			{
				DestroyNow(obj);
			}
			_DestroyQueue.Clear();

			if(_NextScene != null)
			{
				string name = _NextScene;
				_NextScene = null;
				BuildScene(name);
			}
			MouseHeldLast = MouseHeld;
		}

		//---------------------------------------
		// シーン
		//---------------------------------------
		internal static void LoadScene(string name) { _NextScene = name; }

		static void BuildScene(string name)
		{
			foreach(GameObject root in Roots)
			{
				if(!root._Persistent)
				{
					DestroyNow(root);
				}
			}
			Action build;
			if(!_Scenes.TryGetValue(name, out build))
			{
				throw new ArgumentException("Scene '" + name + "' is not registered");
			}
			ActiveScene = name;
			Build(build);
		}

		/// <summary>
		/// Runs build with Awake held back until it returns, as a scene load or Instantiate does.
		/// </summary>
		static void Build(Action build)
		{
			++_Suspend;
			try
			{
				build();
			}
			finally
			{
				--_Suspend;
			}
			if(_Suspend == 0)
			{
				MonoBehaviour[] pending = _PendingAwake.ToArray();
				_PendingAwake.Clear();
				foreach(MonoBehaviour mb in pending)
				{
					TryAwake(mb);
				}
			}
		}

		internal static Object Instantiate(Object original)
		{
			GameObject prefab = original as GameObject;
			if(prefab == null)
			{
				Object copy = original.CloneObject();
				copy._Destroyed = false;
				return copy;
			}
			if(prefab._Builder == null)
			{
				// Unlike Unity, which clones any GameObject, only prefabs registered through
				// RegisterPrefab can be instantiated here, because only they carry a builder.
				throw new NotSupportedException("Only prefabs from Resources can be instantiated");
			}
			GameObject root = new GameObject(prefab.name + "(Clone)", prefab._RootComponents);
			Build(() => prefab._Builder(root));
			return root;
		}

		//---------------------------------------
		// ライフサイクル
		//---------------------------------------
		internal static void Add(GameObject go) { _Objects.Add(go); }

		internal static void Add(Component c)
		{
			_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb != null)
			{
				if(_Suspend > 0)
				{
					_PendingAwake.Add(mb);
				}
				else
				{
					TryAwake(mb);
				}
			}
		}

		static void TryAwake(MonoBehaviour mb)
		{
			if(!mb._Awoken && !mb._Destroyed && mb.gameObject.activeInHierarchy)
			{
				mb._Awoken = true;
				Send(mb, "Awake", null);
			}
		}

		/// <summary>
		/// Awake for the components of an object that has just become active.
		/// </summary>
		internal static void AwakeTree(GameObject go)
		{
			if(_Suspend > 0)
			{
				foreach(Component c in go._Components)
				{
					if(c is MonoBehaviour && !_PendingAwake.Contains((MonoBehaviour)c))
					{
						_PendingAwake.Add((MonoBehaviour)c);
					}
				}
			}
			else
			{
				foreach(Component c in go._Components.ToArray())
				{
					if(c is MonoBehaviour)
					{
						TryAwake((MonoBehaviour)c);
					}
				}
			}
			foreach(Transform child in go.transform._Children.ToArray())
			{
				if(child.gameObject._ActiveSelf)
				{
					AwakeTree(child.gameObject);
				}
			}
		}

		static bool IsLive(MonoBehaviour mb)
		{
			return !mb._Destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			for(int round = 0; round < 10; ++round)
			{
				bool any = false;
				foreach(Component c in Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if(mb != null && mb._Awoken && !mb._Started && IsLive(mb) && !_DestroyQueue.Contains(mb.gameObject))
					{
						mb._Started = true;
						any = true;
						Send(mb, "Start", null);
					}
				}
				if(!any)
				{
					break;
				}
			}
		}

		static void Broadcast(string method)
		{
			foreach(Component c in Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb != null && mb._Started && IsLive(mb))
				{
					Send(mb, method, null);
				}
			}
		}

		/// <summary>
		/// Calls a message by name at any access level, the most derived declaration first.
		/// </summary>
		internal static void Send(Component c, string method, object arg)
		{
			string key = c.GetType().FullName + ":" + method;
			MethodInfo info;
			if(!_Methods.TryGetValue(key, out info))
			{
				for(Type t = c.GetType(); t != null && info == null; t = t.BaseType)
				{
					foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if(m.Name == method && m.GetParameters().Length <= 1)
						{
							info = m;
							break;
						}
					}
				}
				_Methods[key] = info;
			}
			if(info == null)
			{
				return;
			}
			object[] args = info.GetParameters().Length == 1 ? new object[] { arg } : null;
			object ret;
			try
			{
				ret = info.Invoke(c, args);
			}
			catch(TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + method + ": " + e.InnerException.Message);
				return;
			}
			IEnumerator routine = ret as IEnumerator;
			if(routine != null)
			{
				StartCoroutine((MonoBehaviour)c, routine);
			}
		}

		//---------------------------------------
		// 破棄
		//---------------------------------------
		internal static void QueueDestroy(Object obj)
		{
			if(obj != null && !_DestroyQueue.Contains(obj))
			{
				_DestroyQueue.Add(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if(obj == null)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if(go != null)
			{
				go.transform.Detach();
				DestroyTree(go);
				return;
			}
			Component c = obj as Component;
			if(c != null)
			{
				c._Destroyed = true;
				c.gameObject._Components.Remove(c);
				_Components.Remove(c);
				return;
			}
			obj._Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach(Transform child in go.transform._Children.ToArray())
			{
				DestroyTree(child.gameObject);
			}
			foreach(Component c in go._Components)
			{
				c._Destroyed = true;
				_Components.Remove(c);
			}
			go._Destroyed = true;
			_Objects.Remove(go);
		}

		//---------------------------------------
		// コルーチン
		//---------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.Owner = owner;
			co.Routines.Push(routine);
			Advance(co);
			if(!co.Done)
			{
				_Coroutines.Add(co);
			}
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			_Coroutines.RemoveAll(co => co.Owner == owner);
		}

		static void Advance(Coroutine co)
		{
			while(co.Routines.Count > 0)
			{
				IEnumerator top = co.Routines.Peek();
				if(!top.MoveNext())
				{
					co.Routines.Pop();
					continue;
				}
				if(top.Current is IEnumerator)
				{
					co.Routines.Push((IEnumerator)top.Current);
					continue;
				}
				co.Wait = top.Current;
				co.Frame = Frame;
				return;
			}
			co.Done = true;
		}

		static bool IsReady(Coroutine co)
		{
			if(co.Frame >= Frame)
			{
				return false;
			}
			Coroutine other = co.Wait as Coroutine;
			if(other != null)
			{
				return other.Done;
			}
			IAsyncWait wait = co.Wait as IAsyncWait;
			return wait == null || wait.isDone;
		}

		static void RunCoroutines()
		{
			foreach(Coroutine co in _Coroutines.ToArray())
			{
				if(co.Owner == null || !co.Owner.gameObject.activeInHierarchy)
				{
					co.Done = true;
				}
				else if(IsReady(co))
				{
					Advance(co);
				}
				if(co.Done)
				{
					_Coroutines.Remove(co);
				}
			}
		}
	}

	/// <summary>
	/// Something a coroutine can wait for that finishes on a later frame.
	/// </summary>
	internal interface IAsyncWait
	{
		bool isDone { get; }
	}

	public static class Time
	{
		public static float timeScale = 1.0f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime { get { return Engine.FrameSec; } }
		/// <summary>
		/// Counts frames at 1/60 s each, so it ignores timeScale and does not follow wall-clock
		/// time as Unity's does.
		/// </summary>
		public static float realtimeSinceStartup { get { return Engine.Frame * Engine.FrameSec; } }
	}

	public static class Input
	{
		/// <summary>
		/// Only button 0 exists, fed by the host through MouseHeld; Unity also reports the right
		/// and middle buttons, which are always false here.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Engine.MouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.MouseHeld && !Engine.MouseHeldLast; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !Engine.MouseHeld && Engine.MouseHeldLast; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080x1920 and settable by the host, whereas Unity reports the device screen and
		/// allows no assignment.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	public static class Application
	{
		public const string DataPathVariable = "GAME_DATA_DIR";

		public static bool isPlaying { get { return true; } }

		/// <summary>
		/// The folder named by the GAME_DATA_DIR environment variable (a temporary folder if unset).
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(DataPathVariable);
				if(string.IsNullOrEmpty(path))
				{
					path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
				}
				System.IO.Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath
		{
			get { return System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>
		/// Loads at the end of the frame: every root not kept by DontDestroyOnLoad goes.
		/// </summary>
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
	}
}
