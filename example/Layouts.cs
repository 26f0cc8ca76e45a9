//=================================================================================
// The host's scene layouts and prefabs: just the objects, names, tags, components,
// references and children that the game's scripts look up (engine scenes are not written).
//=================================================================================
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using PrefabInPrefabAsset;

namespace Example
{
	/// <summary>
	/// Builds, for each scene and prefab name, only the object tree that the game's scripts look
	/// up: names, tags, components and the references wired between them. Program calls Register
	/// before it loads "Init" by name, so every builder is known by the time a scene is requested.
	/// </summary>
	public static class Layouts
	{
		/// <summary>
		/// Registers Init, Top, Select, every stage of Resources/Stage.txt and the prefabs.
		/// </summary>
		public static void Register()
		{
			// Scene builders take no argument and create their root objects directly, while the
			// prefab builders registered below are handed a root object to fill.
			Engine.RegisterScene("Init", BuildInit);
			Engine.RegisterScene("Top", BuildTop);
			Engine.RegisterScene("Select", BuildSelect);
			// The stage list is read from Resources/Stage.txt beside the executable, one name a
			// line; blank lines are skipped and names are trimmed, so "  Stage1 " registers as
			// "Stage1". If the file is missing, File.ReadAllLines throws and the prefabs below are
			// never registered.
			string stages = Path.Combine(AppContext.BaseDirectory, "Resources", "Stage.txt");
			foreach(string name in File.ReadAllLines(stages))
			{
				if(name.Trim().Length > 0)
				{
					// Every stage name shares BuildStage, so every stage scene gets the same
					// layout.
					Engine.RegisterScene(name.Trim(), BuildStage);
				}
			}
			Engine.RegisterPrefab("SoundManager", BuildSoundManager);
			// Only StagePanel is registered with an extra component type, typeof(RectTransform);
			// SoundManager and EffectDie pass none.
			Engine.RegisterPrefab("StagePanel", BuildStagePanel, typeof(RectTransform));
			// EffectDie is built inline as a bare Animator plus AnimAutoDelete; Program's state
			// output counts its instances by the name "EffectDie(Clone)".
			Engine.RegisterPrefab("EffectDie", root =>
			{
				root.AddComponent<Animator>();
				root.AddComponent<AnimAutoDelete>();
			});
		}

		//---------------------------------------
		// 部品
		//---------------------------------------
		static GameObject Obj(string name, GameObject parent, params Type[] components)
		{
			// A null parent leaves the object at the root. SetParent with worldPositionStays false
			// keeps the new object's local transform instead of shifting it to preserve its world
			// position.
			GameObject go = new GameObject(name, components);
			if(parent != null)
			{
				go.transform.SetParent(parent.transform, false);
			}
			return go;
		}

		static GameObject Hidden(string name, GameObject parent, params Type[] components)
		{
			// Children later added under a hidden object stay active themselves but are inactive
			// in the hierarchy until this object is switched on.
			GameObject go = Obj(name, parent, components);
			go.SetActive(false);
			return go;
		}

		static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

		static GameObject At(GameObject go, float x, float y, string tag = null)
		{
			// Positions are always in the z = 0 plane, and the tag is set only when one is passed.
			// The same object is returned so calls can be nested, as in At(Obj(...), x, y, tag).
			go.transform.position = new Vector3(x, y, 0);
			if(tag != null)
			{
				go.tag = tag;
			}
			return go;
		}

		static Button Button(string name, GameObject parent, Action onClick)
		{
			// Every button gets a RectTransform. A null onClick leaves it with no listener, which
			// is how the stage panel's buttons are made; otherwise the lambda calls onClick at
			// click time.
			Button button = Add<Button>(Obj(name, parent, typeof(RectTransform)));
			if(onClick != null)
			{
				button.onClick.AddListener(() => onClick());
			}
			return button;
		}

		static Text Text(string name, GameObject parent) { return Add<Text>(Obj(name, parent, typeof(RectTransform))); }

		//---------------------------------------
		// Init
		//---------------------------------------
		static void BuildInit()
		{
			// The whole Init scene is one object carrying the start-up script with the ad,
			// notification, push and analytics components. Program's "adfail" command looks this
			// object up by the name "Init".
			GameObject init = new GameObject("Init");
			Add<Init>(init);
			Add<AdInterstitial>(init);
			Add<LocalNotificationController>(init);
			Add<ParsePushReceiver>(init);
			Add<AdBanner>(init);
			Add<AdFive>(init);
			Add<AdRectangle>(init);
			Add<AdRectanglePopup>(init);
			Add<GoogleAnalyticsV4>(init);
		}

		//---------------------------------------
		// Top
		//---------------------------------------
		static void BuildTop()
		{
			// The Canvas is created first because Manager points UIManager at it.
			GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
			Manager(canvas);
			Add<PopupUI>(canvas);
			Setting setting = Add<Setting>(canvas);
			// The inner Hidden call runs first, so a hidden "Popup" is made under the canvas and
			// then a hidden "Setting" under it: the path Canvas/Popup/Setting.
			GameObject popup = Hidden("Setting", Hidden("Popup", canvas), typeof(RectTransform));
			// Setting keeps direct references to its Sound and Push texts rather than finding them
			// by name.
			setting.Sound = Text("Sound", popup);
			setting.Push = Text("Push", popup);
			Button("Close", popup, setting.OnClose);
			Button("SettingButton", canvas, setting.OnOpen);

			GameObject topObj = new GameObject("Top", typeof(RectTransform));
			Top top = Add<Top>(topObj);
			Button("Start", topObj, top.OnStart);
			Button("Collection", topObj, top.OnCollection);
			Button("Ranking", topObj, top.OnRanking);
			// Help is wired through a lambda because OnHelp takes an argument, here always true.
			Button("Help", topObj, () => top.OnHelp(true));

			// NewMark is a separate root whose two children start hidden; the Top section of
			// Program's state output prints each child's activeSelf.
			NewMark mark = Add<NewMark>(new GameObject("NewMark"));
			mark.Mark = new GameObject[] { Hidden("Mark0", mark.gameObject), Hidden("Mark1", mark.gameObject) };
		}

		static GameObject Manager(GameObject canvas)
		{
			// Creates a root "Manager" holding a UIManager pointed at the given canvas and a
			// StageManager. The object is returned so BuildStage can add its game managers to it.
			GameObject manager = new GameObject("Manager");
			Add<UIManager>(manager).Canvas = canvas;
			Add<StageManager>(manager);
			return manager;
		}

		//---------------------------------------
		// Select
		//---------------------------------------
		static void BuildSelect()
		{
			// Select, Collection, Share and PopupUI sit on one object, which is also the canvas
			// handed to UIManager. Program's state output finds Collection through
			// select.GetComponent.
			GameObject selectObj = new GameObject("Select", typeof(RectTransform));
			Manager(selectObj);
			Select select = Add<Select>(selectObj);
			Collection collection = Add<Collection>(selectObj);
			Add<Share>(selectObj);
			Add<PopupUI>(selectObj);

			// The Collection popup lives at Select/Popup/Collection. Program finds Grow through
			// ImageBaby's parent, so Baby and Grow must stay siblings.
			GameObject popup = Hidden("Collection", Hidden("Popup", selectObj), typeof(RectTransform));
			Button grow = Button("Grow", popup, collection.OnGrow);
			// Program reads the "Play" bool from this Animator in its state output.
			Add<Animator>(grow.gameObject);
			collection.ImageBaby = Add<Image>(Obj("Baby", popup, typeof(RectTransform)));
			collection.Explain = Text("Explain", popup);
			Button("Close", popup, collection.OnClose);

			GameObject view = Obj("ScrollView", selectObj, typeof(RectTransform));
			// The ScrollRect's content and Select.ScrollViewContent are the same transform, so
			// moving scroll.content, as Program's drag does, moves what Select reads.
			select.ScrollRect = Add<ScrollRect>(view);
			select.ScrollViewContent = (RectTransform)Obj("Content", view, typeof(RectTransform)).transform;
			select.ScrollRect.content = select.ScrollViewContent;
			select.PrevButton = Button("Prev", selectObj, select.OnPrevPage);
			select.NextButton = Button("Next", selectObj, select.OnNextPage);
			select.TitleText = Text("Title", selectObj);
			// IconBaby and IconSelect both call OnCollection; Select keeps their GameObjects, not
			// the buttons.
			select.IconBaby = Button("IconBaby", selectObj, select.OnCollection).gameObject;
			select.IconSelect = Button("IconSelect", selectObj, select.OnCollection).gameObject;
			Button("Back", selectObj, select.OnBack);
		}

		static void BuildStagePanel(GameObject root)
		{
			// Program's state output reads Lock, Unlock, Unlock/Clear, Unlock/Perfect, Baby and
			// Baby/New by these exact paths, so renaming any of them breaks it.
			root.AddComponent<Image>();
			StagePanel panel = Add<StagePanel>(root);
			Obj("Lock", root, typeof(RectTransform));
			GameObject unlock = Button("Unlock", root, null).gameObject;
			Text("Text", unlock);
			Obj("Perfect", unlock, typeof(RectTransform));
			Obj("Clear", unlock, typeof(RectTransform));
			GameObject baby = Button("Baby", root, null).gameObject;
			panel.ImageBaby = Add<Image>(baby);
			Obj("New", baby, typeof(RectTransform));
		}

		//---------------------------------------
		// SoundManager
		//---------------------------------------
		static void BuildSoundManager(GameObject root)
		{
			// Bgm and Se exist before SoundManager is added; Program finds Bgm by name to read its
			// playing AudioSource.
			Obj("Bgm", root);
			Obj("Se", root);
			SoundManager sound = Add<SoundManager>(root);
			// A linear curve from (0, 0) to (1, 1).
			sound.BgmCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
			// Background music gets one source per pool with 120-second clips; sound effects get
			// two sources per pool with one-second clips.
			sound.PoolBgm = Pools(typeof(SoundManager.Bgm), 1, 120);
			sound.PoolSe = Pools(typeof(SoundManager.Se), 2, 1);
		}

		static SoundManager.SoundPool[] Pools(Type names, int num, int seconds)
		{
			// Each pool is named after one enum name, so pool index i matches the enum's i-th
			// declared name.
			string[] list = Enum.GetNames(names);
			SoundManager.SoundPool[] pools = new SoundManager.SoundPool[list.Length];
			for(int i = 0; i < list.Length; ++i)
			{
				// Creates a mono clip at 44100 Hz, not streamed, with 44100 * seconds samples; 120
				// seconds gives 5,292,000 samples.
				pools[i] = new SoundManager.SoundPool { Num = num, Clip = AudioClip.Create(list[i], 44100 * seconds, 1, 44100, false) };
			}
			return pools;
		}

		//---------------------------------------
		// ステージ
		//---------------------------------------
		static void BuildStage()
		{
			// The MainCamera tag is what lets Camera.main find it. An orthographic size of 9.6 is
			// half the view height, so 19.2 world units are visible vertically.
			GameObject cameraObj = At(new GameObject("Main Camera"), 0, 0, "MainCamera");
			Add<Camera>(cameraObj).orthographicSize = 9.6f;
			Add<CameraMove>(cameraObj);

			GameObject bg = At(new GameObject("Bg"), 0, 0, "Bg");
			// Four ground pieces 20 units apart, at x 0, 20, 40 and 60 with y -9, are all tagged
			// Bg like their parent.
			for(int i = 0; i < 4; ++i)
			{
				At(Obj("Ground" + i, bg), i * 20.0f, -9.0f, "Bg");
			}

			// The pause button's Update runs before the players', so a finger held on it is never a tap.
			GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
			// Pause is added here, and BuildStageCanvas later fetches it with GetComponent instead
			// of adding a second one.
			Add<Pause>(canvas);

			for(int i = 0; i < 3; ++i)
			{
				// All three players start at (-2, 0) with the Player tag.
				GameObject player = At(new GameObject("Player" + i), -2.0f, 0, "Player");
				// The middle size's gravity (its mass is the default 1), which Player applies only when the size changes.
				Add<Rigidbody2D>(player).gravityScale = 0.5f;
				Add<CircleCollider2D>(player);
				Add<SpriteRenderer>(player);
				// The Animator starts disabled.
				Add<Animator>(player).enabled = false;
				Add<Player>(player);
				GameObject tail = Obj("Tail", player);
				Add<Animator>(tail);
				Add<Tail>(tail);
				Add<SpriteRenderer>(Obj("Tail0", tail));
				Add<SpriteRenderer>(Obj("Tail1", tail));
			}

			// GameManager, PlayerManager and WarpManager share the Manager object with UIManager
			// and StageManager.
			GameObject manager = Manager(canvas);
			Add<GameManager>(manager);
			Add<PlayerManager>(manager);
			Add<WarpManager>(manager);
			BuildStageCanvas(canvas);
			BuildLoading();

			GameObject respawns = new GameObject("RespawnManager");
			Add<RespawnManager>(respawns);
			for(int i = 0; i < 2; ++i)
			{
				// Respawn points sit at x 10 and 25 (10 + i * 15).
				GameObject point = At(Obj("Respawn" + i, respawns), 10.0f + i * 15.0f, 0);
				// (SizeDef)(i * 2) gives Small (0) for i = 0 and Large (2) for i = 1, so Middle is
				// never used.
				Add<Respawn>(point).Size = (Define.SizeDef)(i * 2);
				GameObject line = Obj("Line", point);
				Add<LineRenderer>(line);
				Add<RespawnLine>(line);
			}

			// WarpIn and WarpOut share No 1, and WarpOut is turned -45 degrees about z.
			Add<GimmickWarp>(At(new GameObject("WarpIn"), 5.0f, 2.0f, "Warp")).No = 1;
			GameObject warpOut = At(new GameObject("WarpOut"), 20.0f, 4.0f, "Warp");
			warpOut.transform.rotation = Quaternion.Euler(0, 0, -45.0f);
			Add<GimmickWarp>(warpOut).No = 1;
			Add<GimmickBane>(At(new GameObject("Spring"), 8.0f, -3.0f, "Bane")).Power = 6.0f;
			// Goal and both dead zones carry only a tag and no components; Program's touch and hit
			// commands find them by tag and add a CircleCollider2D when none exists.
			At(new GameObject("Goal"), 16.0f, 0, "Goal");
			At(new GameObject("DeadZone"), 30.0f, -9.0f, "Dead");
			At(new GameObject("MiddleDeadZone"), 40.0f, 0, "MiddleDeadZone");

			// The Dossun body moves down at 2 units a second, while Block's body keeps a zero
			// velocity.
			Gimmick(At(new GameObject("Dossun"), 24.0f, 6.0f, "Dossun")).velocity = new Vector2(0, -2.0f);
			Gimmick(At(new GameObject("Block"), 26.0f, 6.0f, "Fixed"));

			GameObject suctionBody = At(new GameObject("SuctionBody"), 14.0f, 6.0f, "Fixed");
			// Zero gravity on the suction body; its Suction child is tagged Fixed as well.
			Add<Rigidbody2D>(suctionBody).gravityScale = 0;
			Add<Suction>(Obj("Suction", suctionBody)).tag = "Fixed";

			GameObject arrow = At(new GameObject("TutorialArrow"), 3.0f, 0);
			Add<SpriteRenderer>(arrow);
			Add<TutorialArrow>(arrow);
			GameObject tutorial = At(new GameObject("Tutorial"), 2.0f, 0, "Fixed");
			// The tutorial trigger is tagged Fixed and set to the Hold popup type.
			Add<TutorialGimmick>(tutorial).Type = TutorialPopup.PopupType.Hold;
			GameObject tutorialCanvas = new GameObject("CanvasTutorial", typeof(RectTransform));
			Add<TutorialPopup>(tutorialCanvas);
			// The tutorial popup starts hidden and holds Hold, Brake and Bg/Button.
			GameObject tutorialPopup = Hidden("Popup", tutorialCanvas, typeof(RectTransform));
			Obj("Hold", tutorialPopup);
			Obj("Brake", tutorialPopup);
			Obj("Button", Obj("Bg", tutorialPopup));

			Add<VirtualPrefab>(new GameObject(">PrefabInPrefab Block"));
		}

		/// <summary>
		/// A gimmick whose body the stage moves (kinematic: its velocity is what the crush test reads).
		/// </summary>
		static Rigidbody2D Gimmick(GameObject go)
		{
			Add<GimmickBase>(go);
			Rigidbody2D body = Add<Rigidbody2D>(go);
			body.isKinematic = true;
			return body;
		}

		static void BuildStageCanvas(GameObject canvas)
		{
			Add<PopupUI>(canvas);
			Clear clear = Add<Clear>(canvas);
			GameOver gameOver = Add<GameOver>(canvas);
			RecommendVideo recommend = Add<RecommendVideo>(canvas);
			Pause pause = canvas.GetComponent<Pause>();
			Adpopup adpopup = Add<Adpopup>(canvas);
			Add<Share>(canvas);
			Button("PauseButton", canvas, pause.OnOpen);

			// Clear, GameOver, RecommendVideo, Pause and Adpopup are all hidden children of one
			// hidden "Popup"; Program's state output lists the active children of any object named
			// "Popup".
			GameObject popup = Hidden("Popup", canvas, typeof(RectTransform));
			GameObject clearUI = Hidden("Clear", popup, typeof(RectTransform));
			Text("Name", clearUI);
			Add<Image>(Obj("Baby", clearUI, typeof(RectTransform)));
			Obj("Perfect", clearUI, typeof(RectTransform));
			GameObject footer = Obj("Footer", clearUI, typeof(RectTransform));
			Button("Next", footer, clear.OnNextStage);
			Button("Menu", footer, clear.OnBackMenu);
			Button("Collection", footer, clear.OnCollection);

			GameObject gameOverUI = Hidden("GameOver", popup, typeof(RectTransform));
			Button("Retry", gameOverUI, gameOver.OnRetry);
			Button("Menu", gameOverUI, gameOver.OnBackMenu);

			GameObject recommendUI = Hidden("RecommendVideo", popup, typeof(RectTransform));
			Button("Watch", recommendUI, recommend.OnWatch);
			Button("Close", recommendUI, recommend.OnClose);

			GameObject pauseUI = Hidden("Pause", popup, typeof(RectTransform));
			((RectTransform)pauseUI.transform).sizeDelta = new Vector2(900, 1000);
			// The pause popup's Respawn button also gets an Animator.
			Add<Animator>(Button("Respawn", pauseUI, pause.OnRespawn).gameObject);
			Button("Retry", pauseUI, pause.OnRetry);
			Button("Menu", pauseUI, pause.OnBackMenu);
			Button("Top", pauseUI, pause.OnTop);
			Button("Close", pauseUI, pause.OnClose);

			Button("Tap", Hidden("Adpopup", popup, typeof(RectTransform)), adpopup.OnTap);
		}

		static void BuildLoading()
		{
			GameObject loading = new GameObject("Loading", typeof(RectTransform));
			Loading script = Add<Loading>(loading);
			GameObject screen = Hidden("Loading", loading, typeof(RectTransform));
			// The Go button starts non-interactable. Program's state output reads Loading/Slider,
			// Go and Text by these names.
			Button("Go", screen, script.OnTap).interactable = false;
			Add<Animator>(Text("Text", screen).gameObject);
			Add<Slider>(Obj("Slider", screen, typeof(RectTransform)));
		}
	}
}
