/*
 * Controls a player ball through a swappable state machine: SetAction runs the current _Finish,
 * resets both delegates to no-ops, then calls an Init method that installs the next _Update and
 * _Finish. A player goes from spawn (wait, optional intro animation, first tap) to move, and from
 * move to dead, goal or warp; a finished warp returns to move. Collision callbacks collect contact
 * normals, and Update runs the state and then clears them. PlayerManager assigns each player an
 * index, only index 0 starts active, and its size level picks scale, mass, gravity, rise force and
 * warp launch speed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Random = UnityEngine.Random;

public class Player : MonoBehaviour
{
	const float MAX_SPEED = 2.0f;
	const float DeadSec = 0.2f;
	const float GoalReachDistance = 1.0f;
	const float GoalPassDistance = 1.5f;
	const float GoalPassDistanceSmall = 0.5f;
	const float GoalSpeed = 15.0f;
	const float WarpMoveSec = 0.5f;
	const float WarpMinScale = 0.25f;

	/// <summary>
	/// Only the direction matters, because UpdateMove normalises this vector.
	/// </summary>
	static Vector2 RiseDir = new Vector2(0.2f, 0.85f);
	static Vector2 SizeBase = new Vector2(72.0f, 64.0f);
	/// <summary>
	/// Tables indexed by size level 0 to 2. SetScale divides by SizeBase, so level 1 gives scale 1,
	/// level 0 about (0.22, 0.25) and level 2 about (1.78, 1.88).
	/// </summary>
	static Vector2[] SizeTable = new Vector2[]{new Vector2(16.0f, 16.0f), new Vector2(72.0f, 64.0f), new Vector2(128.0f, 120.0f)};
	static float[] Mass = new float[]{0.5f, 1.0f, 5.0f};
	static float[] Gravity = new float[]{0.25f, 0.5f, 1.5f};
	/// <summary>
	/// Scaled by deltaTime, so at level 1 and 60 fps each held frame adds a force of about 700 / 60
	/// ≈ 11.7.
	/// </summary>
	static float[] RisePower = new float[]{210.0f, 700.0f, 6300.0f};
	static float[] WarpPower = new float[]{3.0f, 4.0f, 8.0f};

	int _Index;
	Rigidbody2D _Rigid;
	CircleCollider2D _Collider;
	SpriteRenderer _SpritePlayer;
	Action _Update;
	Action _Finish;
	Action _LateUpdate;
	bool _IsCollBg;
	List<Vector2> _CollBgNormal;
	class GimmickCollData
	{
		public Vector2 Normal {get; set;}
		public Vector2 Velocity {get; set;}
	}
	List<GimmickCollData> _CollGimmickNormal;
	bool _IsMiddleDeadZone;
	float _TimerDead;
	Tail _Tail;
	Vector3 _GoalPos;
	Vector3 _DirGoal;
	Vector2 _PreScalingPos;
	bool _IsCheckScalingWall;
	Animator _Anim;
	GimmickWarp _FromWarp;
	GimmickWarp _ToWarp;
	Vector2 _PreWarpPos;
	float _TimerWarp;
	RigidbodyConstraints2D _SaveConstraints;
	int _SaveLayer;
	
	public Player()
	{
		_CollBgNormal = new List<Vector2>();
		_CollGimmickNormal = new List<GimmickCollData>();

		// Stays -1 until Start registers the player with PlayerManager.
		_Index = -1;
		_Update = Utility.Nothing;
		_Finish = Utility.Nothing;
		_LateUpdate = Utility.Nothing;
	}

	// Use this for initialization
	void Start()
	{
		_Rigid = GetComponent<Rigidbody2D>();
		_Collider = GetComponent<CircleCollider2D>();
		_SpritePlayer = GetComponent<SpriteRenderer>();

		_Index = PlayerManager.Instance.AddPlayer(this);
		// Only the player given index 0 starts active.
		gameObject.SetActive(_Index == 0);

		SetAction(InitSpawn);
	}
	
	// Update is called once per frame
	void Update()
	{
		_Update();
		
		// Cleared after the state runs, so the next physics step's collision callbacks start from
		// empty lists.
		_IsCollBg = false;
		_CollBgNormal.Clear();
		_CollGimmickNormal.Clear();
	}

	void LateUpdate()
	{
		_LateUpdate();
	}

	public void FixedUpdate()
	{
		// Only rightward speed is capped; leftward and vertical speed are left alone. For example,
		// a SpeedRate of 1.5 caps x at 3.
		float speed = MAX_SPEED * PlayerManager.Instance.SpeedRate;
		if(_Rigid.velocity.x > speed)
		{
			_Rigid.velocity = new Vector2(speed, _Rigid.velocity.y);
		}
	}

	public void Spawn()
	{
		SetAction(InitMove);
		_Rigid.isKinematic = false;
	}

	/// <summary>
	/// The old state's finish runs before the delegates reset, so an Init that sets no _Update
	/// leaves a no-op behind rather than the old update.
	/// </summary>
	void SetAction(Action act)
	{
		_Finish();
		_Update = Utility.Nothing;
		_Finish = Utility.Nothing;
		act();
	}

	void Dead()
	{
		// Keeps a second hazard from restarting the death sequence while it is already running.
		if(_Update == InitDead || _Update == UpdateDead || _Update == FinishDead)
		{
			return;
		}
		SetAction(InitDead);
	}

	public void TakeOverRigid(Rigidbody2D rigid)
	{
		_Rigid.velocity = rigid.velocity;
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		// Tags are parsed case-insensitively into Define.Tag; Enum.Parse throws if a tag matches
		// no name.
		switch((Define.Tag)Enum.Parse(typeof(Define.Tag), collision.tag, true))
		{
		case Define.Tag.Goal:
			// The status check makes the goal trigger only once, because it switches the status to
			// ClearEvent.
			if(GameManager.Instance.GameStatus == GameManager.Status.Game)
			{
				GameManager.Instance.GameStatus = GameManager.Status.ClearEvent;
				_GoalPos = collision.transform.position;
				SetAction(InitGoal);
			}
			break;
		case Define.Tag.Dead:
			Dead();
			break;
		case Define.Tag.Bane:
			float power = collision.GetComponent<GimmickBane>().Power;
			Vector3 addDir = transform.position - collision.transform.position;
			addDir = addDir.normalized * power;
			_Rigid.AddForce(addDir, ForceMode2D.Impulse);
			SoundManager.Instance.PlaySe(SoundManager.Se.Bane);
			break;

		case Define.Tag.Warp:
			if(GameManager.Instance.GameStatus == GameManager.Status.Game)
			{
				GimmickWarp warp = collision.GetComponent<GimmickWarp>();
				// Entering the partner of the warp just used starts no new warp, so arriving at
				// the exit does not send the ball back.
				if(_FromWarp == null || WarpManager.Instance.GetPair(_FromWarp) != warp)
				{
					SetAction(InitWarp);
					// Set after SetAction, because the previous warp's FinishWarp clears
					// _FromWarp.
					_FromWarp = warp;
				}
			}
			break;
		case Define.Tag.MiddleDeadZone:
			if(PlayerManager.Instance.SizeLevel == 1)
			{
				_IsMiddleDeadZone = true;
			}
			break;
		}
	}

	public void OnTriggerExit2D(Collider2D collision)
	{
		switch((Define.Tag)Enum.Parse(typeof(Define.Tag), collision.tag, true))
		{
		case Define.Tag.Warp:
			GimmickWarp warp = collision.GetComponent<GimmickWarp>();
			// Leaving the exit warp ends the warp; SetAction then runs FinishWarp, which restores
			// the layer and constraints.
			if(_ToWarp == warp)
			{
				SetAction(InitMove);
			}
			break;
		case Define.Tag.MiddleDeadZone:
			_IsMiddleDeadZone = false;
			break;
		}
	}

	public void OnCollisionStay2D(Collision2D collision)
	{
		OnCollisionCommon(collision);
	}

	public void OnCollisionExit2D(Collision2D collision)
	{
		OnCollisionCommon(collision);
	}

	void OnCollisionCommon(Collision2D collision)
	{
		switch((Define.Tag)Enum.Parse(typeof(Define.Tag), collision.collider.tag, true))
		{
		case Define.Tag.Bg:
			{
				_IsCollBg = true;
				if(collision.contacts.Length > 0)
				{
					foreach(var item in collision.contacts)
					{
						_CollBgNormal.Add(item.normal);
					}
				}
			}
			break;
		case Define.Tag.Dossun:
		case Define.Tag.Fixed:
			{
				if(collision.contacts.Length > 0)
				{
					foreach(var item in collision.contacts)
					{
						GimmickCollData gcoll = new GimmickCollData();
						gcoll.Normal = item.normal;
						gcoll.Velocity = collision.gameObject.GetComponent<GimmickBase>().Velocity;
						_CollGimmickNormal.Add(gcoll);
					}
				}
			}
			break;
		}
		// Crush test. A moving gimmick whose contact normal opposes a background normal (dot <
		// -0.7, more than about 134 degrees apart) kills; inside a middle dead zone, any moving
		// gimmick contact kills while touching background. Otherwise, two opposing gimmick
		// contacts kill if either one moves. For example, a floor normal (0,1) against a falling
		// block normal (0,-1) gives a dot of -1.
		if(_CollGimmickNormal.Count > 1 || _CollBgNormal.Count > 0)
		{
			bool isHit = false;
			foreach(var bgnormal in _CollBgNormal)
			{
				foreach(var gcoll in _CollGimmickNormal)
				{
					if(Vector2.Dot(bgnormal, gcoll.Normal) < -0.7f || _IsMiddleDeadZone)
					{
						if(gcoll.Velocity.SqrMagnitude() > 0.0f)
						{
							Dead();
							isHit = true;
							break;
						}
					}
				}
			}

			if(!isHit)
			{
				foreach(var gcoll1 in _CollGimmickNormal)
				{
					foreach(var gcoll2 in _CollGimmickNormal)
					{
						if(gcoll1 == gcoll2)
						{
							continue;
						}
						if(Vector2.Dot(gcoll1.Normal, gcoll2.Normal) < -0.7f)
						{
							if(gcoll1.Velocity.SqrMagnitude() > 0.0f || gcoll2.Velocity.SqrMagnitude() > 0.0f)
							{
								Dead();
								break;
							}
						}
					}
				}
			}
		}
	}

	void InitDead()
	{
		_Update = UpdateDead;
		_Finish = FinishDead;
		// Kinematic mode keeps physics from moving the body while it fades.
		_Rigid.isKinematic = true;
		_TimerDead = 0.0f;

		{
			GameObject asset = Resources.Load<GameObject>("EffectDie");
			GameObject effect = GameObject.Instantiate(asset);
			effect.transform.position = transform.position;
			effect.transform.localScale = transform.localScale;
		}

		// Takes the Tail of the first active child; if no child is active, _Tail keeps whatever it
		// held before.
		for(int i=0; i<transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if(child != null && child.gameObject.activeInHierarchy)
			{
				_Tail = child.GetComponent<Tail>();
				break;
			}
		}
		_Tail.SaveTailAlpha();
		_Collider.enabled = false;
		SoundManager.Instance.PlaySe(SoundManager.Se.Die);
	}

	void UpdateDead()
	{
		// Clamped so the fade ratio stays within 0 to 1; at 0.1 s the alpha is Lerp(1, 0, 0.5) =
		// 0.5.
		_TimerDead = Mathf.Min(_TimerDead + Time.deltaTime, DeadSec);
		if(_TimerDead >= DeadSec)
		{
			FinishDead();
		}
		else
		{
			var color = _SpritePlayer.color;
			color.a = Mathf.Lerp(1.0f, 0.0f, _TimerDead / DeadSec);
			_SpritePlayer.color = color;
			SetTailAlpha(color.a);
		}
	}

	void FinishDead()
	{
		_Update = Utility.Nothing;
		_Finish = Utility.Nothing;
		_SpritePlayer.color = Color.white;
		_Tail.RestoreTailAlpha();
		
		// Sprite colour and tail alpha are restored before the object is deactivated, and the
		// collider is re-enabled so the next activation starts whole.
		gameObject.SetActive(false);
		_Collider.enabled = true;
	}

	void SetTailAlpha(float a)
	{
		for(int i=0, childCount = _Tail.transform.childCount; i<childCount; ++i)
		{
			SpriteRenderer spr = _Tail.transform.GetChild(i).GetComponent<SpriteRenderer>();
			if(spr == null)
				continue;
			var color = spr.color;
			color.a = a;
			spr.color = color;
		}
	}
	
	void InitGoal()
	{
		_Update = UpdateGoal;
		_Finish = FinishGoal;
		_Rigid.isKinematic = true;
	}

	void UpdateGoal()
	{
		// Flies toward the goal at GoalSpeed until within GoalReachDistance, then hides the sprite
		// and carries on along the last direction.
		if(Vector2.Distance(_GoalPos, transform.position) <= GoalReachDistance)
		{
			_Update = UpdatePostGoal;
			GetComponent<SpriteRenderer>().enabled = false;
		}
		else
		{
			Vector3 dir = _GoalPos - transform.position;
			_DirGoal = dir.normalized;
			transform.position += _DirGoal * GoalSpeed * Time.deltaTime;
			transform.rotation = Quaternion.FromToRotation(Vector3.right, _DirGoal);
		}
	}

	void UpdatePostGoal()
	{
		// Overshoot past the goal is 1.5 units, or 0.5 at the minimum size, and the position is
		// then snapped to exactly that distance.
		float limit = GoalPassDistance;
		if(PlayerManager.Instance.SizeLevel == Define.MIN_SIZE_LEVEL)
		{
			limit = GoalPassDistanceSmall;
		}
		if(Vector2.Distance(_GoalPos, transform.position) >= limit)
		{
			transform.position = _GoalPos + _DirGoal * limit;
			FinishGoal();
		}
		else
		{
			transform.position += _DirGoal * GoalSpeed * Time.deltaTime;
			transform.rotation = Quaternion.FromToRotation(Vector3.right, _DirGoal);
		}
	}

	void FinishGoal()
	{
		_Update = Utility.Nothing;
		GameManager.Instance.Clear();
		for(int i=0; i<gameObject.transform.childCount; ++i)
		{
			gameObject.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	void InitMove()
	{
		_Update = UpdateMove;
		_Finish = FinishMove;
	}

	void UpdateMove()
	{
		if(UIManager.Instance.IsTapEnable())
		{
			if(Input.GetMouseButtonDown(0))
			{
				// A new tap while moving left cuts the leftward speed to 30%; for example, -2
				// becomes -0.6.
				if(_Rigid.velocity.x < 0.0f)
				{
					Vector2 vel = _Rigid.velocity;
					vel.x *= 0.3f;
					_Rigid.velocity = vel;
				}
			}
			// GetMouseButtonDown is included so the first press frame also adds lift.
			if(Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
			{
				float rise = RisePower[PlayerManager.Instance.SizeLevel];
				_Rigid.AddForce(RiseDir.normalized * rise * Time.deltaTime, ForceMode2D.Force);
			}
		}

		UpdateMoveRotation();
		CheckCameraViewport();
	}

	void FinishMove()
	{

	}

	void CheckCameraViewport()
	{
		Vector3 pos = gameObject.transform.position;
		// Tests the collider's right edge, so death comes only once the whole ball has left the
		// left side of the view.
		pos.x += _Collider.radius * gameObject.transform.localScale.x;
		Vector3 viewPos = Camera.main.WorldToViewportPoint(pos);
		if(viewPos.x < 0.0f)
		{
			Dead();
		}
	}

	void UpdateMoveRotation()
	{
		Vector2 vel = _Rigid.velocity;
		// Backward motion is ignored when choosing the facing, and touching background flattens
		// the facing to straight right.
		vel.x = Mathf.Max(vel.x, 0.0f);
		if(_IsCollBg)
		{
			vel.x = 1.0f;
			vel.y = 0.0f;
		}

		Quaternion q = Quaternion.FromToRotation(Vector3.right, vel.normalized);

		// Eases toward the target at a rate of 5 per second instead of snapping to it.
		transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 5.0f);
	}
	
	public void SetScale(int level)
	{
		// Levels outside 0 to 2 are ignored, matching the three-entry tables.
		if(level < 0 || level >= 3)
		{
			return;
		}

		Vector2 scale = SizeTable[level];
		scale.x = scale.x / SizeBase.x;
		scale.y = scale.y / SizeBase.y;
		transform.localScale = scale;

		_Rigid.mass = Mass[level];
		_Rigid.gravityScale = Gravity[level];

		// Remembers the position before resizing so the coroutine can test for colliders between
		// it and the current position.
		_PreScalingPos = transform.position;
		_IsCheckScalingWall = true;
		StartCoroutine(RoutineCheckScalingWall());
	}

	IEnumerator RoutineCheckScalingWall()
	{
		// Tests over up to 10 physics steps: a linecast hit on layer 8 or 9 between the current
		// and pre-scaling positions kills. InitWarp clears the flag to stop the test early.
		for(int cnt = 0; cnt < 10; ++cnt)
		{
			int mask = 1 << 8 | 1 << 9;
			if(Physics2D.Linecast(transform.position, _PreScalingPos, mask))
			{
				Dead();
			}

			yield return new WaitForFixedUpdate();
			
			if(!_IsCheckScalingWall)
			{
				break;
			}
		}
		_IsCheckScalingWall = false;
	}

	void InitSpawn()
	{
		_Update = UpdateSpawnWait;
		_Finish = FinishSpawn;
		_Rigid.isKinematic = true;
		_Collider.enabled = true;
	}

	void UpdateSpawnWait()
	{
		// At the start position the intro animation plays once loading has ended; elsewhere the
		// ball waits directly for a tap.
		if(PlayerManager.Instance.IsStartPosition)
		{
			if(GameManager.Instance.GameStatus != GameManager.Status.Loading)
			{
				_Update = UpdateSpawnPerformance;
				_Anim = GetComponent<Animator>();
				_Anim.enabled = true;
			}
		}
		else
		{
			_Update = UpdateSpawn;
		}
	}

	void UpdateSpawnPerformance()
	{
		var animInfo = _Anim.GetCurrentAnimatorStateInfo(0);
		// Waits until the Play state has played through once.
		if(animInfo.IsName("Play") && animInfo.normalizedTime >= 1.0f)
		{
			_Update = UpdateSpawn;
			_Anim.enabled = false;
		}
	}

	void UpdateSpawn()
	{
		// The first tap sets the status to Game and hands the ball over to physics-driven
		// movement.
		if(UIManager.Instance.IsTapEnable() && Input.GetMouseButton(0))
		{
			GameManager.Instance.GameStatus = GameManager.Status.Game;
			_Rigid.isKinematic = false;
			SetAction(InitMove);
		}
	}

	void FinishSpawn()
	{

	}

	void InitWarp()
	{
		_Update = UpdatePreWarp;
		_Finish = FinishWarp;
		_PreWarpPos = transform.position;
		_TimerWarp = 0.0f;
		
		// The layer is saved because UpdateWarp changes it, and FinishWarp puts it back.
		_SaveConstraints = _Rigid.constraints;
		_SaveLayer = gameObject.layer;
		// Position is frozen during the warp; the saved constraints are restored when it is
		// released, or by FinishWarp when the warp ends early.
		_Rigid.constraints = RigidbodyConstraints2D.FreezePosition;
		_IsCheckScalingWall = false;

		SoundManager.Instance.PlaySe(SoundManager.Se.Warp);
	}

	void UpdatePreWarp()
	{
		_TimerWarp += Time.deltaTime;
		if(_TimerWarp >= WarpMoveSec)
		{
			_Update = UpdateWarp;
			_ToWarp = WarpManager.Instance.GetPair(_FromWarp);
			// Moves the ball to the paired warp and raises the camera flag; UpdateWarp then waits
			// until GameManager clears that flag.
			transform.position = _ToWarp.transform.position;
			_TimerWarp = 0.0f;

			GameManager.Instance.IsWarpCamera = true;
		}
		else
		{
			// Slides from the entry position to the warp centre over WarpMoveSec while shrinking
			// by 5 per second down to 0.25; from scale 1 that floor is reached after 0.15 s.
			transform.position = Vector2.Lerp(_PreWarpPos, _FromWarp.transform.position, _TimerWarp / WarpMoveSec);
			
			float speed = 5.0f;
			Vector3 scale = transform.localScale;
			scale.x = Mathf.Max(scale.x - Time.deltaTime * speed, WarpMinScale);
			scale.y = Mathf.Max(scale.y - Time.deltaTime * speed, WarpMinScale);
			transform.localScale = scale;
		}
	}
	
	void UpdateWarp()
	{
		if(!GameManager.Instance.IsWarpCamera)
		{
			_Update = UpdateWaitWarp;
			// The exit warp's interval becomes a countdown before the launch.
			_TimerWarp = WarpManager.Instance.GetInterval(_ToWarp);

			gameObject.layer = 11;
		}
		CheckCameraViewport();
	}

	void UpdateWaitWarp()
	{
		_TimerWarp -= Time.deltaTime;
		if(_TimerWarp <= 0.0f)
		{
			_Update = UpdatePostWarp;
			_Rigid.constraints = _SaveConstraints;
			// Launches along the exit warp's up axis at a speed set by size level, for example 4
			// at level 1.
			_Rigid.velocity = _ToWarp.transform.up * WarpPower[PlayerManager.Instance.SizeLevel];
			_TimerWarp = 0.0f;
		}
	}

	void UpdatePostWarp()
	{
		//Lv0サイズがバグるから上書き
		Vector2 scale = SizeTable[PlayerManager.Instance.SizeLevel];
		scale.x = scale.x / SizeBase.x;
		scale.y = scale.y / SizeBase.y;
		transform.localScale = scale;

		_TimerWarp += Time.deltaTime;
		// After WarpMoveSec of free flight the state returns to move, and that switch runs
		// FinishWarp.
		if(_TimerWarp > WarpMoveSec)
		{
			SetAction(InitMove);
		}
	}

	void FinishWarp()
	{
		// Clearing both warps lets the next warp entered start a fresh warp.
		_ToWarp = _FromWarp = null;

		//Lv0サイズがバグるから上書き
		Vector2 scale = SizeTable[PlayerManager.Instance.SizeLevel];
		scale.x = scale.x / SizeBase.x;
		scale.y = scale.y / SizeBase.y;
		transform.localScale = scale;

		gameObject.layer = _SaveLayer;
		_Rigid.constraints = _SaveConstraints;
	}
}
