//=================================================================================
// The host: does the Unity player's part. Loads "Init", runs frames, and reads commands
// from standard input, one a line, printing what happens.
//=================================================================================
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Layouts.Register();
			SceneManager.LoadScene("Init");
			Engine.Run(1.0f);
			string line;
			while((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if(line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				Console.WriteLine("> " + line);
				try
				{
					Execute(line);
				}
				catch(Exception e)
				{
					Console.WriteLine("! " + e.Message);
				}
			}
		}

		/// <summary>
		/// Runs one command.
		/// </summary>
		public static void Execute(string line)
		{
			string[] words = line.Split(new[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1].Trim() : "";
			switch(words[0])
			{
			case "wait":
				Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "tap":
				Hold(Engine.FrameSec);
				break;
			case "hold":
				Hold(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "click":
				Click(rest);
				Engine.Step();
				break;
			case "press":
				Press(rest);
				Engine.Step();
				break;
			case "drag":
				Drag(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "touch":
			case "leave":
				Touch(rest, words[0] == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D");
				Engine.Step();
				break;
			case "background":
			case "foreground":
				Engine.ApplicationPause(words[0] == "background");
				Engine.Step();
				break;
			case "alert":
				Plugins.AnswerAlert(rest);
				Engine.Step();
				break;
			case "video":
				AdstirVideoReward.NextResult = (AdstirVideoReward.Result)Enum.Parse(typeof(AdstirVideoReward.Result), rest, true);
				break;
			case "state":
				State();
				break;
			default:
				Console.WriteLine("! unknown command " + words[0]);
				break;
			}
		}

		static void Hold(float seconds)
		{
			Engine.MouseHeld = true;
			Engine.Run(Math.Max(seconds, Engine.FrameSec));
			Engine.MouseHeld = false;
			Engine.Step();
		}

		/// <summary>
		/// A button wired in the inspector: OBJECT COMPONENT.METHOD [ARG].
		/// </summary>
		static void Click(string rest)
		{
			string[] words = rest.Split(' ');
			GameObject go = FindObject(words[0]);
			string[] call = words[1].Split('.');
			Component target = go.GetComponents().First(c => c.GetType().Name == call[0]);
			MethodInfo method = target.GetType().GetMethods().First(m => m.Name == call[1] && m.GetParameters().Length == words.Length - 2);
			object[] args = method.GetParameters().Select((p, i) => Arg(words[2 + i], p.ParameterType)).ToArray();
			method.Invoke(target, args);
		}

		/// <summary>
		/// An argument of a click: an Action is a callback that prints "(callback ARG)" when run.
		/// </summary>
		static object Arg(string word, Type type)
		{
			if(type == typeof(Action))
			{
				return (Action)(() => Console.WriteLine("(callback " + word + ")"));
			}
			return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
		}

		static IEnumerable<Component> GetComponents(this GameObject go)
		{
			return Engine.Components.Where(c => c.gameObject == go);
		}

		/// <summary>
		/// An active object by name, else any live one.
		/// </summary>
		static GameObject FindObject(string name)
		{
			GameObject go = GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(o => o.name == name);
			if(go == null)
			{
				throw new ArgumentException("no object " + name);
			}
			return go;
		}

		/// <summary>
		/// A Button by path: an object's name, then children by name or index.
		/// </summary>
		static void Press(string path)
		{
			string[] parts = path.Split('/');
			Transform t = FindObject(parts[0]).transform;
			foreach(string part in parts.Skip(1))
			{
				int index;
				t = int.TryParse(part, out index) ? t.GetChild(index) : t.Find(part);
			}
			Button button = t.GetComponent<Button>();
			if(!button.gameObject.activeInHierarchy || !button.interactable)
			{
				Console.WriteLine("(" + path + " is not pressable)");
				return;
			}
			button.onClick.Invoke();
		}

		/// <summary>
		/// Drags the scroll view by dx over half a second and lets go at twice dx a second.
		/// </summary>
		static void Drag(float dx)
		{
			ScrollRect scroll = UnityEngine.Object.FindObjectOfType<ScrollRect>();
			const int frames = 30;
			Engine.MouseHeld = true;
			for(int i = 0; i < frames; ++i)
			{
				scroll.content.localPosition += new Vector3(dx / frames, 0, 0);
				scroll.velocity = new Vector2(dx * 2, 0);
				Engine.Step();
			}
			Engine.MouseHeld = false;
			Engine.Step();
		}

		/// <summary>
		/// Each active player and the objects tagged (or else named) target call each other's
		/// trigger handlers, as the physics engine does.
		/// </summary>
		static void Touch(string target, string message)
		{
			List<GameObject> others = Engine.Objects.Where(o => o.tag == target && o.activeInHierarchy).ToList();
			if(others.Count == 0)
			{
				others = Engine.Objects.Where(o => o.name == target && o.activeInHierarchy).ToList();
			}
			foreach(Player player in Engine.Components.OfType<Player>().Where(p => p.gameObject.activeInHierarchy).ToList())
			{
				foreach(GameObject other in others)
				{
					Collider2D own = player.GetComponent<Collider2D>();
					Collider2D theirs = other.GetComponent<Collider2D>() ?? other.AddComponent<CircleCollider2D>();
					player.gameObject.SendMessage(message, theirs);
					other.SendMessage(message, own);
				}
			}
		}

		//---------------------------------------
		// 状態
		//---------------------------------------
		static void State()
		{
			Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
			GameManager game = GameManager.Instance;
			if(game != null)
			{
				Console.WriteLine("status " + game.GameStatus + " retry " + GameManager.RetryCount);
			}
			foreach(Player player in Engine.Components.OfType<Player>())
			{
				Vector3 pos = player.transform.position;
				Console.WriteLine(string.Format("{0} active {1} pos {2:F2} {3:F2} size {4}", player.name, player.gameObject.activeSelf, pos.x, pos.y, PlayerManager.Instance.SizeLevel));
			}
			if(Camera.main != null)
			{
				Console.WriteLine(string.Format("camera x {0:F2}", Camera.main.transform.position.x));
			}
			if(FadeManager.Instance != null)
			{
				Console.WriteLine(string.Format("fade {0:F2} transition {1}", FadeManager.Instance.Alpha, FadeManager.Instance.IsTransition));
			}
			SoundManager sound = SoundManager.Instance;
			if(sound != null)
			{
				AudioSource bgm = sound.transform.Find("Bgm").gameObject.GetComponents().OfType<AudioSource>().FirstOrDefault(a => a.isPlaying);
				Console.WriteLine(string.Format("bgm {0} volume {1:F2}", bgm != null ? bgm.clip.name : "none", bgm != null ? bgm.volume : 0));
			}
			IEnumerable<string> popups = Engine.Objects.Where(o => o.activeInHierarchy && o.transform.parent != null && o.transform.parent.name == "Popup").Select(o => o.name);
			Console.WriteLine("popups " + string.Join(",", popups));
			SaveManager save = SaveManager.Instance;
			if(save != null)
			{
				Console.WriteLine(string.Format("config sound {0} push {1} review {2}", save.Config.IsSound, save.Config.IsPush, save.Config.IsReview));
				for(int no = 1; no < save.Stage.Length && (save.Stage[no].IsReleased || no <= 8); ++no)
				{
					SaveManager.StageData s = save.Stage[no];
					Console.WriteLine(string.Format("stage {0} released {1} clear {2} retry {3} grow {4} new {5}", no, s.IsReleased, s.IsClear, s.RetryCount, s.IsGrow, s.IsNewMark));
				}
			}
			if(StageManager.Instance != null && SceneManager.GetActiveScene().name == "Select")
			{
				foreach(StagePanel panel in Engine.Components.OfType<StagePanel>())
				{
					Transform unlock = panel.transform.Find("Unlock");
					Console.WriteLine(string.Format("panel {0} lock {1} unlock {2} clear {3} perfect {4} baby {5} new {6}", panel.No,
						panel.transform.Find("Lock").gameObject.activeSelf, unlock.gameObject.activeSelf, unlock.Find("Clear").gameObject.activeSelf,
						unlock.Find("Perfect").gameObject.activeSelf, panel.transform.Find("Baby").gameObject.activeSelf, panel.transform.Find("Baby/New").gameObject.activeSelf));
				}
			}
		}
	}
}
