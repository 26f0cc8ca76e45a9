//=================================================================================
// Stand-in for the Unity engine: 2D physics bodies (no collision detection: the host
// delivers contacts), renderers, animator, audio and camera.
//=================================================================================
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Engine types with a simplified model: Rigidbody2D.StepAll(dt) moves each live, active body
	/// by adding gravity and queued force to its velocity and that velocity to its position.
	/// Animator and AudioSource advance their own clocks in Tick, while colliders, contacts and
	/// raycasts only hold data.
	/// </summary>
	public enum ForceMode2D
	{
		Force,
		Impulse,
	}

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4,
		FreezePosition = 3,
		FreezeAll = 7,
	}

	public class Rigidbody2D : Component
	{
		Vector2 _Force;

		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1.0f;
		public float gravityScale { get; set; } = 1.0f;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }

		/// <summary>
		/// Force acts over the next fixed step; Impulse changes the velocity at once.
		/// </summary>
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if(isKinematic)
			{
				return;
			}
			if(mode == ForceMode2D.Impulse)
			{
				velocity += force / mass;
			}
			else
			{
				_Force += force;
			}
		}

		internal static void StepAll(float dt)
		{
			foreach(Component c in Engine.Components)
			{
				Rigidbody2D body = c as Rigidbody2D;
				if(body != null && !body._Destroyed && body.gameObject.activeInHierarchy)
				{
					body.Step(dt);
				}
			}
		}

		void Step(float dt)
		{
			Vector2 force = _Force;
			_Force = Vector2.zero;
			if(isKinematic)
			{
				return;
			}
			Vector2 v = velocity + Physics2D.gravity * gravityScale * dt + force / mass * dt;
			if((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
			{
				v.x = 0;
			}
			if((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
			{
				v.y = 0;
			}
			velocity = v;
			transform.position += (Vector3)(v * dt);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	public struct ContactPoint2D
	{
		public Vector2 normal { get; set; }
		public Vector2 point { get; set; }
	}

	/// <summary>
	/// A contact, built by the host (there is no collision detection here).
	/// </summary>
	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		/// <summary>
		/// No colliders are modelled, so a line never hits anything.
		/// </summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return new RaycastHit2D(); }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
	}

	public class Texture2D : Object
	{
		internal byte[] _Png;

		/// <summary>
		/// Gives a copy of bytes stored on the texture, where Unity encodes the texture's pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return (byte[])_Png.Clone(); }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Behaviour
	{
		Vector3[] _Positions = new Vector3[0];

		public int positionCount { get { return _Positions.Length; } }
		public Vector3 GetPosition(int index) { return _Positions[index]; }
		public void SetPositions(Vector3[] positions) { _Positions = (Vector3[])positions.Clone(); }
	}

	public struct AnimatorStateInfo
	{
		internal string _Name;

		public float normalizedTime { get; internal set; }
		public bool IsName(string name) { return _Name == name; }
	}

	/// <summary>
	/// One state, "Play", whose normalized time runs one per second of scaled time times speed
	/// while the animator is enabled.
	/// </summary>
	public class Animator : Behaviour
	{
		Dictionary<string, bool> _Bools = new Dictionary<string, bool>();
		float _Time;

		public float speed { get; set; } = 1.0f;
		public void SetBool(string name, bool value) { _Bools[name] = value; }
		public bool GetBool(string name) { bool v; return _Bools.TryGetValue(name, out v) && v; }

		/// <summary>
		/// The layer index is ignored, while Unity returns the state of the given layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { _Name = "Play", normalizedTime = _Time };
		}

		internal void Tick()
		{
			if(enabled)
			{
				_Time += Time.deltaTime * speed;
			}
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>
	/// Linear between keys, held flat outside them.
	/// </summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			if(keys.Length == 0)
			{
				return 0;
			}
			if(time <= keys[0].time)
			{
				return keys[0].value;
			}
			for(int i = 1; i < keys.Length; ++i)
			{
				if(time <= keys[i].time)
				{
					Keyframe a = keys[i - 1];
					Keyframe b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>
	/// Prints a line when a clip starts; a source that does not loop stops once its clip has
	/// played (audio runs in real time, not scaled time).
	/// </summary>
	public class AudioSource : Behaviour
	{
		bool _Playing;
		bool _Paused;
		float _Time;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1.0f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		public bool isPlaying { get { return _Playing && !_Paused; } }

		public void Play()
		{
			_Playing = true;
			_Paused = false;
			_Time = 0;
			Console.WriteLine("[sound] play " + clip.name);
		}

		public void Stop()
		{
			if(_Playing)
			{
				Console.WriteLine("[sound] stop " + clip.name);
			}
			_Playing = false;
			_Paused = false;
		}

		public void Pause()
		{
			_Paused = _Playing;
		}

		public void UnPause()
		{
			_Paused = false;
		}

		internal void Tick()
		{
			if(isPlaying && !loop)
			{
				_Time += Engine.FrameSec;
				if(_Time >= clip.length)
				{
					_Playing = false;
				}
			}
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5.0f;
		public bool orthographic { get; set; } = true;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				// Unity also requires the Camera component to be enabled, but this stub checks
				// only that its object is active.
				foreach(Component c in Engine.Components)
				{
					Camera cam = c as Camera;
					if(cam != null && cam.tag == "MainCamera" && cam.gameObject.activeInHierarchy)
					{
						return cam;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Orthographic projection: (0,0) is the view's bottom left, (1,1) its top right.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			// Only the camera's position is used, so a rotated camera maps like an unrotated one,
			// unlike Unity.
			Vector3 center = transform.position;
			float halfH = orthographicSize;
			float halfW = orthographicSize * aspect;
			return new Vector3(
				(position.x - (center.x - halfW)) / (halfW * 2),
				(position.y - (center.y - halfH)) / (halfH * 2),
				position.z - center.z);
		}
	}
}
