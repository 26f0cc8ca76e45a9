/*
 * Runs audio from one persistent object. Awake builds AudioSource pools from the inspector lists.
 * It plays one looping BGM track at a time with curve-based fades and plays sound effects from a
 * pool for each type. Only the instance that Instance resolves to survives; others destroy their
 * own object. UpdateBgm recomputes the current track's volume every frame, scaled by
 * BgmConfigVolume, which Start sets from the saved config.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{
	public enum Bgm
	{
		Top,
		Select,
		Game,
		Clear,
		None,
	}

	public enum Se
	{
		Decide,
		Cancel,
		GameStart,
		Goal,
		Die,
		Large,
		Small,
		Clone,
		Dossun,
		Switch,
		Warp,
		ObjMove,
		Respawn,
		Bane,
	}

	private enum VolumeFade
	{
		None,
		In,
		Out,
	}

	[System.Serializable]
	public class SoundPool
	{
		public AudioClip Clip;
		public int Num;
	}

	public AnimationCurve BgmCurve;

	/// <summary>
	/// Entries map to enum values by position: the first PoolBgm entry becomes Top, the second
	/// Select, and so on, and PoolSe works the same way. The inspector order must match the enums.
	/// </summary>
	public SoundPool[] PoolBgm;
	public SoundPool[] PoolSe;

	public float BgmConfigVolume { get; set; }
	public Bgm PlayingBgm
	{
		get
		{
			return _PlayingBgm;
		}
	}

	Dictionary<Bgm, List<AudioSource>> _Bgm = new Dictionary<Bgm, List<AudioSource>>();
	Dictionary<Se, List<AudioSource>> _Se = new Dictionary<Se, List<AudioSource>>();

	float _DefaultBgmVolume = 1.0f;

	float _BgmFadeTime;
	VolumeFade _BgmVolFade;
	float _BgmCurveTimer;

	AudioSource _CurrentBgm;

	Bgm _PlayingBgm = Bgm.None;

	void Awake()
	{
		// A duplicate, for example one from a scene that has its own copy, removes itself.
		if(Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);

		var no = Bgm.Top;
		// Every BGM source sits on the child named "Bgm", each with its own instantiated clip.
		var bgmobj = transform.FindChild(NameBgmObj);
		foreach(var pool in PoolBgm)
		{
			List<AudioSource> list = new List<AudioSource>();
			for(int i=0; i<pool.Num; ++i)
			{
				var asobj = bgmobj.gameObject.AddComponent<AudioSource>();
				asobj.clip = Instantiate(pool.Clip);
				asobj.playOnAwake = false;
				asobj.loop = true;

				list.Add(asobj);
			}
			// Incrementing the enum steps to the next Bgm value for the next pool.
			_Bgm.Add(no++, list);
		}
		var se = Se.Decide;
		var seobj = transform.FindChild(NameSeObj);
		foreach(var pool in PoolSe)
		{
			List<AudioSource> list = new List<AudioSource>();
			for(int i=0; i<pool.Num; ++i)
			{
				var asobj = seobj.gameObject.AddComponent<AudioSource>();
				asobj.clip = Instantiate(pool.Clip);
				asobj.playOnAwake = false;

				list.Add(asobj);
			}
			_Se.Add(se++, list);
		}
	}

	void Start()
	{
		// The volume is either full or silent, depending on the saved sound setting.
		BgmConfigVolume = Singleton<SaveManager>.Instance.Config.IsSound ? 1.0f : 0.0f;
	}

	// Update is called once per frame
	void Update()
	{
		UpdateBgm();
		UpdateSe();
	}

	/// <summary>
	/// Loads the "SoundManager" prefab from Resources only when no instance can be found.
	/// </summary>
	public static void CreateInstance()
	{
		if(SoundManager.Instance == null)
		{
			var resobj = Resources.Load<GameObject>("SoundManager");
			var obj = Instantiate(resobj);
			obj.name = "SoundManager";
		}
	}

	readonly string NameBgmObj = "Bgm";
	readonly string NameSeObj = "Se";

	/// <summary>
	/// BGMを再生する
	/// </summary>
	/// <param name="bgm">BGM</param>
	/// <param name="time">フェードイン時間。time>0で有効。</param>
	public void PlayBgm(Bgm bgm, float time)
	{
		if(bgm == Bgm.None)
			return;

		// 同じ曲ならスルー
		if(_PlayingBgm == bgm)
		{
			return;
		}

		// 前曲を止める
		if(_CurrentBgm != null)
		{
			_CurrentBgm.Stop();
		}

		// 曲を再生する
		_PlayingBgm = bgm;
		// Only the first source in each BGM pool is ever used.
		_CurrentBgm = _Bgm[bgm][0];
		_CurrentBgm.Play();

		// The fade-in starts from silence, and UpdateBgm raises the volume along BgmCurve over
		// time seconds.
		if(time > 0.0f)
		{
			_CurrentBgm.volume = 0.0f;
			_BgmCurveTimer = 0.0f;
			_BgmVolFade = VolumeFade.In;
			_BgmFadeTime = time;
		}
		else
		{
			// Ends a fade-out still running from StopBgm, so it does not stop the new track.
			_BgmVolFade = VolumeFade.None;
			_CurrentBgm.volume = _DefaultBgmVolume * BgmConfigVolume;
		}
	}

	/// <summary>
	/// 再生途中のBGMを止める。
	/// </summary>
	/// <param name="time">移行時間。0ですぐに止める。</param>
	public void StopBgm(float time)
	{
		// Clearing this first lets a later PlayBgm of the same track restart it, and makes
		// PauseBgm and ResumeBgm return early.
		_PlayingBgm = Bgm.None;

		// With sound off, only _PlayingBgm changes and the source is not stopped.
		if(Singleton<SaveManager>.Instance.Config.IsSound)
		{
			if(time > 0.0f)
			{
				_BgmCurveTimer = 0.0f;
				_BgmVolFade = VolumeFade.Out;
				_BgmFadeTime = time;
			}
			else if(_CurrentBgm != null)
			{
				_CurrentBgm.Stop();
			}
		}
	}

	public void PauseBgm()
	{
		if(_PlayingBgm == Bgm.None)
			return;

		_CurrentBgm.Pause();
	}

	public void ResumeBgm()
	{
		if(_PlayingBgm == Bgm.None)
			return;
		
		_CurrentBgm.UnPause();
	}

	/// <summary>
	/// SEを鳴らす
	/// </summary>
	/// <param name="type">SEの種類</param>
	/// <returns>SEを判別するインデックス。PlayingSeで判定するのに使う。</returns>
	public int PlaySe(Se type)
	{
		if(Singleton<SaveManager>.Instance.Config.IsSound == false)
			return -1;

		try
		{
			// Plays the first idle source in the type's pool and returns its position, which
			// StopSe and PlayingSe use. With three sources and the first two busy, the result is
			// 2. If all are busy, nothing plays and -1 is returned; a type with no pool throws
			// KeyNotFoundException, which is caught and also gives -1.
			List<AudioSource> list = _Se[type];
			int sameindex = 0;
			foreach(var audioS in list)
			{
				if(audioS.isPlaying == false)
				{
					audioS.Play();
					return sameindex;
				}
				sameindex++;
			}
		}
		catch
		{
		}
		return -1;
	}


	/// <summary>
	/// 指定のSEを止める。
	/// </summary>
	/// <param name="type">SE</param>
	/// <param name="index">SE判別用のインデックス。PlaySeから取得して保存しておくこと。</param>
	public void StopSe(Se type, int index)
	{
		if(Singleton<SaveManager>.Instance.Config.IsSound == false)
			return;

		// A -1 from PlaySe lands here and is ignored.
		if(index < 0)
			return;

		try
		{
			_Se[type][index].Stop();
		}
		catch
		{
		}
	}

	/// <summary>
	/// 指定したインデックスのSEが再生中かどうかを判定する。
	/// </summary>
	/// <param name="type">SE</param>
	/// <param name="index">SE判別用のインデックス。PlaySeから取得して保存しておくこと。</param>
	/// <returns></returns>
	public bool PlayingSe(Se type, int index)
	{
		if(index < 0)
			return false;
		
		try
		{
			return _Se[type][index].isPlaying;
		}
		catch
		{
		}
		return false;
	}

	void UpdateBgm()
	{
		// Unity's bool check covers both a null reference and a destroyed AudioSource.
		if(!_CurrentBgm)
			return;

		float newvol = 0.0f;
		switch(_BgmVolFade)
		{
			case VolumeFade.In:
			{
				// The timer moves by deltaTime / fadeTime, so it reaches 1 after fadeTime seconds.
				// For example, 0.5 s at 60 fps adds about 1/30 per frame, which takes 30 frames.
				float cycle = 1.0f / _BgmFadeTime;
				_BgmCurveTimer += Time.deltaTime * cycle;
				if(_BgmCurveTimer >= 1.0f)
				{
					_BgmCurveTimer = 1.0f;
					_BgmVolFade = VolumeFade.None;
				}
				float evaluate = BgmCurve.Evaluate(_BgmCurveTimer);
				newvol = evaluate * _DefaultBgmVolume;
				break;
			}
			case VolumeFade.Out:
			{
				float cycle = 1.0f / _BgmFadeTime;
				_BgmCurveTimer += Time.deltaTime * cycle;
				if(_BgmCurveTimer >= 1.0f)
				{
					_BgmCurveTimer = 1.0f;
					_BgmVolFade = VolumeFade.None;
					_CurrentBgm.Stop();
				}
				// The fade-out reads the curve backwards from 1 to 0, and the source was stopped
				// above when the timer reached 1.
				float evaluate = BgmCurve.Evaluate(1.0f-_BgmCurveTimer);
				newvol =  evaluate * _DefaultBgmVolume;
				break;
			}
			default:
			{
				// A paused or stopped source gets volume 0; a playing one gets full default
				// volume.
				if(_CurrentBgm.isPlaying)
				{
					newvol = _DefaultBgmVolume;
				}
				break;
			}
		}

		// The config volume is applied last, so sound-off gives 0 whatever the fade state is.
		_CurrentBgm.volume = newvol * BgmConfigVolume;
	}

	void UpdateSe()
	{
	}
}
