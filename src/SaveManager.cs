/*
 * Persistent save store that outlives scene loads. It holds one ConfigData and 128 StageData slots
 * and writes them to Define.SAVE_FILE as fixed-size binary records. The singleton instance creates
 * a default file if none exists and then loads it in Awake, while any other copy destroys itself.
 * Callers change Config or Stage in place and then call Save, which rewrites the whole file.
 */
using System;
using System.IO;
using UnityEngine;

//=================================================================================
// セーブマネージャー
//=================================================================================
public class SaveManager : Singleton<SaveManager> {
  
	//---------------------------------------
	// コンフィグデータ
	//---------------------------------------
	[Serializable]
	public class ConfigData {
		public long Version;
		public bool IsReview = false;
		public bool IsTutorial = false;
		public bool IsSound = true;
		public bool IsPush = true;

		/// <summary>
		/// The field order here must match Load exactly and differs from the declaration order;
		/// inserting a field would shift every later value.
		/// </summary>
		public void Save(BinaryWriter w) {
			w.Write(Version);
			w.Write(IsSound);
			w.Write(IsPush);
			w.Write(IsReview);
			w.Write(IsTutorial);
		}
		public void Load(BinaryReader r) {
			Version = r.ReadInt64();
			IsSound = r.ReadBoolean();
			IsPush = r.ReadBoolean();
			IsReview = r.ReadBoolean();
			IsTutorial = r.ReadBoolean();
		}
	}

	//---------------------------------------
	// ステージデータ
	//---------------------------------------
	[Serializable]
	public class StageData {
		public bool IsReleased = false;
		public bool IsClear = false;
		public int RetryCount = 0;
		public bool IsGrow = false;
		public bool IsNewMark = true;

		/// <summary>
		/// Writes 1+1+4+1+1 = 8 bytes, well inside the 32-byte slot Save reserves; the reading
		/// order must stay the same.
		/// </summary>
		public void Save(BinaryWriter w) {
			w.Write(IsReleased);
			w.Write(IsClear);
			w.Write(RetryCount);
			w.Write(IsNewMark);
			w.Write(IsGrow);
		}
		public void Load(BinaryReader r) {
			IsReleased = r.ReadBoolean();
			IsClear = r.ReadBoolean();
			RetryCount = r.ReadInt32();
			IsNewMark = r.ReadBoolean();
			IsGrow = r.ReadBoolean();
		}
		/// <summary>
		/// dest is replaced with a new instance through ref, so the caller's variable ends up
		/// pointing at a fresh copy and the old object is untouched.
		/// </summary>
		public static void Copy(StageData src, ref StageData dest) {
			dest = new StageData();
			dest.IsReleased = src.IsReleased;
			dest.IsClear = src.IsClear;
			dest.RetryCount = src.RetryCount;
			dest.IsNewMark = src.IsNewMark;
			dest.IsGrow = src.IsGrow;
		}
	}

	//---------------------------------------
	// 定数
	//---------------------------------------
	static long Version = 2;
	/// <summary>
	/// Bytes reserved for the config block. Its fields use 8 + 4 × 1 = 12, leaving room to add more
	/// without moving the stage data.
	/// </summary>
	static readonly int CONFIG_SIZE = 256;
	/// <summary>
	/// Bytes reserved per stage record, so stage n starts at 256 + n × 32; stage 3 sits at offset
	/// 352.
	/// </summary>
	static readonly int STAGE_SIZE = 32;
	/// <summary>
	/// SaveUtility and Select address stages from index 1, but index 0 is saved like any other
	/// slot.
	/// </summary>
	static readonly int STAGE_MAX = 128;
  
	//---------------------------------------
	// メンバ変数
	//---------------------------------------
	[Button("Save", "セーブ")] public int SaveButton;
	[Button("Load", "ロード")] public int LoadButton;
	[Button("Reset", "リセット")] public int ResetButton;
	public ConfigData Config;
	public StageData[] Stage = new StageData[STAGE_MAX];

  
	//---------------------------------------
	// 初期化/解放
	//---------------------------------------
	void Awake() {
		// Any SaveManager that is not the singleton instance destroys itself before touching the
		// file.
		if(this != Singleton<SaveManager>.Instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		// InitData writes a default file, so on first launch the Load below reads back the
		// defaults just written.
		if(!File.Exists(Define.SAVE_FILE)) {
			// 初期化
			InitData();
		}
		Load();
	}
  
	void Start() {
	}
  
	void Update() {
	}

	public void Save() {
		// FileMode.Create truncates the old file, so every record is written again on each call.
		using(FileStream fs = new FileStream(Define.SAVE_FILE, FileMode.Create, FileAccess.Write)) {
			using(BinaryWriter w = new BinaryWriter(fs)) {
				int pos = 0;
				// コンフィグデータ
				Config.Save(w);
				pos += CONFIG_SIZE;
				// Seeking to the fixed offset makes each record start at its own slot whatever the
				// previous one wrote, and the gap between records is left as padding.
				w.Seek(pos, SeekOrigin.Begin);
				// ステージデータ
				foreach(StageData data in Stage) {
					data.Save(w);
					pos += STAGE_SIZE;
					w.Seek(pos, SeekOrigin.Begin);
				}
			}
		}
	}

	public void Load() {
		// Reset runs first so that any field the file does not supply keeps its default.
		Reset();
		try {
			using(FileStream fs = new FileStream(Define.SAVE_FILE, FileMode.Open, FileAccess.Read)) {
				using(BinaryReader r = new BinaryReader(fs)) {
					int pos = 0;
					// コンフィグデータ
					Config.Load(r);
					pos += CONFIG_SIZE;
					// The reader is positioned through the underlying stream, so each record is
					// read from its fixed offset.
					fs.Seek(pos, SeekOrigin.Begin);
					// ステージデータ
					foreach(StageData data in Stage) {
						data.Load(r);
						pos += STAGE_SIZE;
						fs.Seek(pos, SeekOrigin.Begin);
					}
				}
			}
		}
		catch { }
	}

	void Reset() {
		Config = new ConfigData();
		// Allocates new objects, so StageData references taken before a Load no longer reflect the
		// loaded data.
		Stage = new StageData[STAGE_MAX];
		for(int cnt = 0 ; cnt < STAGE_MAX ; ++cnt) {
			Stage[cnt] = new StageData();
		}
	}

	public void InitData() {
		Reset();
		// Version is stored only when defaults are created; Load takes whatever value the file
		// holds.
		Config.Version = Version;

		Config.IsSound = true;
		Config.IsPush = true;

		// Stage 1 is the only stage unlocked on a new save.
		Stage[1].IsReleased = true;

		Save();
	}

	/// <summary>
	/// Adds a SaveManager on a new GameObject when none exists; its Awake then loads the file or
	/// creates it.
	/// </summary>
	public static void CreateInstance() {
		if(Singleton<SaveManager>.Instance == null) {
			GameObject go = new GameObject("SaveManager");
			go.AddComponent<SaveManager>();
		}
	}

	/// <summary>
	/// Unlocks and clears every slot, index 0 included, and saves at once.
	/// </summary>
	public void DebugStageAllClear() {
		foreach(StageData data in Stage) {
			data.IsReleased = true;
			data.IsClear = true;
		}
		Save();
	}
}
