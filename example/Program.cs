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
	/// <summary>
	/// Program stands in for the player runtime: it builds the scene layouts, loads "Init", then
	/// turns each line of standard input into input events, physics messages or a printed snapshot
	/// of the game state.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			// Invariant culture makes parsing and printing use '.' decimals whatever the machine's
			// locale is.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Layouts.Register();
			// Stay is hooked in before any scene loads, so trigger stays are sent from the first
			// frame.
			Engine.EachFrame = Stay;
			SceneManager.LoadScene("Init");
			// One second of frames runs before the first command is read.
			Engine.Run(1.0f);
			string line;
			// Reading stops at end of input. Blank lines and lines starting with "#" are skipped
			// without an echo.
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
					// An exception from a command prints "! " and its message, and the loop goes
					// on, so one bad line does not end the run.
					Console.WriteLine("! " + e.Message);
				}
			}
		}

		/// <summary>
		/// Runs one command.
		/// </summary>
		public static void Execute(string line)
		{
			// Splits at the first space only: "click Canvas Pause.OnOpen" gives "click" and
			// "Canvas Pause.OnOpen". A command with no argument gets "" as rest.
			string[] words = line.Split(new[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1].Trim() : "";
			switch(words[0])
			{
			case "wait":
				// An empty or malformed number makes float.Parse throw, which Main catches and
				// prints.
				Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "tap":
				// A tap is a hold lasting exactly one frame.
				Hold(Engine.FrameSec);
				break;
			case "hold":
				Hold(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "click":
				// Click, press, touch, leave, hit, pause changes and alert answers each step one
				// frame afterwards so their effects are run. Video only sets the next result and
				// runs no frame.
				Click(rest);
				Engine.Step();
				break;
			case "press":
				Press(rest);
				Engine.Step();
				break;
			case "drag":
				string[] drag = rest.Split(' ');
				// Drag takes a distance and an optional duration, which defaults to 0.5 seconds.
				Drag(float.Parse(drag[0], CultureInfo.InvariantCulture), drag.Length > 1 ? float.Parse(drag[1], CultureInfo.InvariantCulture) : 0.5f);
				break;
			case "touch":
			case "leave":
				Touch(rest, words[0] == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D");
				Engine.Step();
				break;
			case "hit":
				Hit(rest.Split(' '));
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
			case "adfail":
				// "adfail popup" fails the popup rectangle ad's next load; any other argument
				// fails the plain rectangle ad. Both report to the Init object.
				GameObject listener = FindObject("Init");
				if(rest == "popup")
				{
					ADGRectanglePopupSDK.FailNextReceive(listener);
				}
				else
				{
					ADGRectangleSDK.FailNextReceive(listener);
				}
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
			// The hold always lasts at least one frame, so "hold 0" still holds for FrameSec. A
			// final step with the mouse up lets scripts see the release.
			Engine.Run(Math.Max(seconds, Engine.FrameSec));
			Engine.MouseHeld = false;
			Engine.Step();
		}

		/// <summary>
		/// A button wired in the inspector: OBJECT COMPONENT.METHOD [ARG].
		/// </summary>
		static void Click(string rest)
		{
			// "Canvas Pause.OnOpen" means the object Canvas, the component whose type name is
			// Pause and the method OnOpen; any further words are arguments.
			string[] words = rest.Split(' ');
			GameObject go = FindObject(words[0]);
			string[] call = words[1].Split('.');
			Component target = go.GetComponents().First(c => c.GetType().Name == call[0]);
			// An overload is picked by parameter count alone, equal to the number of words after
			// the method. First throws if nothing matches.
			MethodInfo method = target.GetType().GetMethods().First(m => m.Name == call[1] && m.GetParameters().Length == words.Length - 2);
			// Each word is converted with its parameter's type, in order.
			object[] args = method.GetParameters().Select((p, i) => Argument(words[2 + i], p.ParameterType)).ToArray();
			method.Invoke(target, args);
		}

		/// <summary>
		/// "x,y" for a vector, an object's name for a component, a callback that prints
		/// "(callback ARG)" for an Action, else the text converted.
		/// </summary>
		static object Argument(string word, Type type)
		{
			if(type == typeof(Vector3))
			{
				// "1.5,2" becomes (1.5, 2, 0); z is always 0.
				float[] v = word.Split(',').Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(v[0], v[1], 0);
			}
			if(typeof(Component).IsAssignableFrom(type))
			{
				// The component is taken from the object with that name and may be null if the
				// object lacks it.
				return FindObject(word).GetComponent(type);
			}
			if(type == typeof(Action))
			{
				return (Action)(() => Console.WriteLine("(callback " + word + ")"));
			}
			// Any other parameter type is converted from the text with the invariant culture.
			return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
		}

		static IEnumerable<Component> GetComponents(this GameObject go)
		{
			// Filters the engine's component list by owning object.
			return Engine.Components.Where(c => c.gameObject == go);
		}

		/// <summary>
		/// An active object by name, else any live one.
		/// </summary>
		static GameObject FindObject(string name)
		{
			// GameObject.Find is tried first; the fallback takes the first object in
			// Engine.Objects with that name.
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
			// A path such as "Canvas/Popup/Pause/Close" walks children by name, and a numeric part
			// such as "Canvas/Popup/0" is taken as a child index. A part that parses as a number
			// is always read as an index.
			string[] parts = path.Split('/');
			Transform t = FindObject(parts[0]).transform;
			foreach(string part in parts.Skip(1))
			{
				int index;
				t = int.TryParse(part, out index) ? t.GetChild(index) : t.Find(part);
			}
			Button button = t.GetComponent<Button>();
			// Unlike Click, which calls the method directly, Press refuses a button that is hidden
			// in the hierarchy or not interactable and only prints a note.
			if(!button.gameObject.activeInHierarchy || !button.interactable)
			{
				Console.WriteLine("(" + path + " is not pressable)");
				return;
			}
			button.onClick.Invoke();
		}

		/// <summary>
		/// Drags the scroll view by dx over the seconds (half a second unless given) and lets go
		/// at dx / seconds a second.
		/// </summary>
		static void Drag(float dx, float seconds)
		{
			ScrollRect scroll = UnityEngine.Object.FindObjectOfType<ScrollRect>();
			// The number of frames is at least 1. With a FrameSec of 0.02, 0.5 seconds gives 25
			// frames, each moving the content by dx / 25.
			int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameSec));
			Engine.MouseHeld = true;
			for(int i = 0; i < frames; ++i)
			{
				scroll.content.localPosition += new Vector3(dx / frames, 0, 0);
				// Velocity is reset every frame to dx / seconds, so dragging 300 over 0.5 seconds
				// releases at 600 a second.
				scroll.velocity = new Vector2(dx / seconds, 0);
				Engine.Step();
			}
			// One more step with the mouse up lets the scroll view see the release.
			Engine.MouseHeld = false;
			Engine.Step();
		}

		/// <summary>
		/// Each active player and the objects tagged (or else named) target call each other's
		/// trigger handlers, as the physics engine does.
		/// </summary>
		static void Touch(string target, string message)
		{
			// Targets are found once, before any handler runs, so objects a handler hides or
			// creates do not change this pass.
			List<GameObject> others = Targets(target);
			foreach(Player player in ActivePlayers())
			{
				foreach(GameObject other in others)
				{
					Collider2D own = player.GetComponent<Collider2D>();
					// A target without a collider gets a CircleCollider2D so both sides have a
					// collider to pass.
					Collider2D theirs = other.GetComponent<Collider2D>() ?? other.AddComponent<CircleCollider2D>();
					player.gameObject.SendMessage(message, theirs);
					other.SendMessage(message, own);
					// An existing pair is removed first, so touching the same object twice keeps
					// one pair and a leave drops it.
					_Touching.RemoveAll(t => t.Item1 == own && t.Item2 == theirs);
					if(message == "OnTriggerEnter2D")
					{
						_Touching.Add(Tuple.Create(own, theirs));
					}
				}
			}
		}

		/// <summary>
		/// Player collider and other collider pairs that are entered and not yet left, kept across
		/// commands and scenes and read each frame by Stay.
		/// </summary>
		static List<Tuple<Collider2D, Collider2D>> _Touching = new List<Tuple<Collider2D, Collider2D>>();

		/// <summary>
		/// Triggers touched and not left get OnTriggerStay2D on both sides each frame.
		/// </summary>
		static void Stay()
		{
			// Pairs whose collider compares equal to null are dropped before sending.
			_Touching.RemoveAll(t => t.Item1 == null || t.Item2 == null);
			// Iterates over a copy, so handlers that change _Touching cannot break the loop.
			foreach(Tuple<Collider2D, Collider2D> t in _Touching.ToList())
			{
				t.Item1.SendMessage("OnTriggerStay2D", t.Item2);
				t.Item2.SendMessage("OnTriggerStay2D", t.Item1);
			}
		}

		/// <summary>
		/// Contacts in one step: each active player touches the objects tagged (or else named)
		/// NAME with the contact normal NX NY, for each NAME NX NY given.
		/// </summary>
		static void Hit(string[] words)
		{
			// Words come in groups of three, and an incomplete trailing group is ignored: "hit Bg
			// 0 1 Fixed -1 0" makes two contacts.
			for(int i = 0; i + 2 < words.Length; i += 3)
			{
				Vector2 normal = new Vector2(float.Parse(words[i + 1], CultureInfo.InvariantCulture), float.Parse(words[i + 2], CultureInfo.InvariantCulture));
				foreach(GameObject other in Targets(words[i]))
				{
					Collision2D collision = new Collision2D
					{
						collider = other.GetComponent<Collider2D>() ?? other.AddComponent<CircleCollider2D>(),
						contacts = new[] { new ContactPoint2D { normal = normal } },
					};
					foreach(Player player in ActivePlayers())
					{
						// Only the players get OnCollisionStay2D; the other object receives
						// nothing.
						player.gameObject.SendMessage("OnCollisionStay2D", collision);
					}
				}
			}
		}

		static List<Player> ActivePlayers()
		{
			// Only players that are active in the hierarchy take part in touches and hits.
			return Engine.Components.OfType<Player>().Where(p => p.gameObject.activeInHierarchy).ToList();
		}

		static List<GameObject> Targets(string target)
		{
			List<GameObject> found = Engine.Objects.Where(o => o.tag == target && o.activeInHierarchy).ToList();
			// Tags win: names are tried only when no active object has the tag. "SuctionBody" is
			// tagged Fixed, so it is found by name only if nothing carries a "SuctionBody" tag.
			return found.Count > 0 ? found : Engine.Objects.Where(o => o.name == target && o.activeInHierarchy).ToList();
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
				// PlayerManager.Instance is read here too; in stage scenes both managers sit on
				// the same Manager object.
				Console.WriteLine("status " + game.GameStatus + " retry " + GameManager.RetryCount + " respawn " + PlayerManager.Instance.IsRespawn + " timescale " + Time.timeScale);
			}
			foreach(Player player in Engine.Components.OfType<Player>())
			{
				Vector3 pos = player.transform.position;
				// The size shown is PlayerManager's shared SizeLevel, the same for every player.
				Console.WriteLine(string.Format("{0} active {1} pos {2:F2} {3:F2} size {4}", player.name, player.gameObject.activeSelf, pos.x, pos.y, PlayerManager.Instance.SizeLevel));
			}
			// Bodies belonging to anything but a player: gimmicks, the suction body and similar.
			foreach(Rigidbody2D body in Engine.Components.OfType<Rigidbody2D>().Where(b => b.GetComponent<Player>() == null))
			{
				Vector3 pos = body.transform.position;
				Console.WriteLine(string.Format("body {0} pos {1:F2} {2:F2} gravity {3}", body.name, pos.x, pos.y, body.gravityScale));
			}
			Loading loading = UnityEngine.Object.FindObjectOfType<Loading>();
			if(loading != null)
			{
				Transform screen = loading.transform.Find("Loading");
				Console.WriteLine(string.Format("loading {0} slider {1:F2} go {2} text {3}", screen.gameObject.activeSelf, screen.Find("Slider").GetComponent<Slider>().value,
					screen.Find("Go").GetComponent<Button>().interactable, screen.Find("Text").GetComponent<Text>().text));
			}
			if(SceneManager.GetActiveScene().name == "Top")
			{
				Console.WriteLine("newmark " + string.Join(" ", FindObject("NewMark").transform.Cast<Transform>().Select(t => t.name + " " + t.gameObject.activeSelf)));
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
				// Shows the first playing AudioSource under Bgm, or "none".
				AudioSource bgm = sound.transform.Find("Bgm").gameObject.GetComponents().OfType<AudioSource>().FirstOrDefault(a => a.isPlaying);
				Console.WriteLine(string.Format("bgm {0} volume {1:F2}", bgm != null ? bgm.clip.name : "none", bgm != null ? bgm.volume : 0));
			}
			Console.WriteLine("effects " + Engine.Objects.Count(o => o.name == "EffectDie(Clone)"));
			// An object counts as a popup when it is active in the hierarchy and its parent is
			// named "Popup", in any canvas.
			List<GameObject> popups = Engine.Objects.Where(o => o.activeInHierarchy && o.transform.parent != null && o.transform.parent.name == "Popup").ToList();
			Console.WriteLine("popups " + string.Join(",", popups.Select(o => o.name)));
			foreach(GameObject popup in popups)
			{
				foreach(Transform child in popup.transform)
				{
					Text text = child.GetComponent<Text>();
					// Newlines in a child's text print as "|".
					Console.WriteLine(string.Format("  {0}/{1} active {2}{3}", popup.name, child.name, child.gameObject.activeSelf, text != null ? " text " + text.text.Replace("\n", "|") : ""));
				}
			}
			SaveManager save = SaveManager.Instance;
			if(save != null)
			{
				Console.WriteLine(string.Format("config sound {0} push {1} review {2}", save.Config.IsSound, save.Config.IsPush, save.Config.IsReview));
				// Stage 0 is skipped. Stages 1 to 8 always print, as far as the array allows, and
				// later ones only while they stay released, so printing stops at the first
				// unreleased stage after 8.
				for(int no = 1; no < save.Stage.Length && (save.Stage[no].IsReleased || no <= 8); ++no)
				{
					SaveManager.StageData s = save.Stage[no];
					Console.WriteLine(string.Format("stage {0} released {1} clear {2} retry {3} grow {4} new {5}", no, s.IsReleased, s.IsClear, s.RetryCount, s.IsGrow, s.IsNewMark));
				}
			}
			if(StageManager.Instance != null && SceneManager.GetActiveScene().name == "Select")
			{
				Select select = UnityEngine.Object.FindObjectOfType<Select>();
				// The content's x position is cast to int, which truncates the fraction.
				Console.WriteLine(string.Format("select content x {0} prev {1} next {2} title {3} iconBaby {4} iconSelect {5}", (int)select.ScrollViewContent.localPosition.x,
					select.PrevButton.interactable, select.NextButton.interactable, select.TitleText.text, select.IconBaby.activeSelf, select.IconSelect.activeSelf));
				Collection collection = select.GetComponent<Collection>();
				Transform grow = collection.ImageBaby.transform.parent.Find("Grow");
				// A null Explain text prints as empty, and newlines print as a literal "\n".
				Console.WriteLine(string.Format("collection name {0} sprite {1} grow {2} play {3}", (collection.Explain.text ?? "").Replace("\n", "\\n"),
					collection.ImageBaby.sprite != null ? collection.ImageBaby.sprite.name : "none", grow.GetComponent<Button>().interactable, grow.GetComponent<Animator>().GetBool("Play")));
				foreach(StagePanel panel in Engine.Components.OfType<StagePanel>())
				{
					Transform unlock = panel.transform.Find("Unlock");
					Console.WriteLine(string.Format("panel {0} lock {1} unlock {2} clear {3} perfect {4} baby {5} new {6} at {7:F0} {8:F0} sprite {9}", panel.No,
						panel.transform.Find("Lock").gameObject.activeSelf, unlock.gameObject.activeSelf, unlock.Find("Clear").gameObject.activeSelf,
						unlock.Find("Perfect").gameObject.activeSelf, panel.transform.Find("Baby").gameObject.activeSelf, panel.transform.Find("Baby/New").gameObject.activeSelf, panel.transform.localPosition.x, panel.transform.localPosition.y,
						panel.ImageBaby.sprite != null ? panel.ImageBaby.sprite.name : "none"));
				}
			}
		}
	}
}
