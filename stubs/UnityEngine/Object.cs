//=================================================================================
// Stand-in for the Unity engine: objects, game objects, components and transforms.
// A destroyed object compares equal to null and is false as a bool, as in Unity.
//=================================================================================
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool _Destroyed;
		string _Name = "";

		public virtual string name { get { return _Name; } set { _Name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a._Destroyed;
			bool bn = (object)b == null || b._Destroyed;
			if(an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// Plain reference equality, so a destroyed object does not Equals null, unlike Unity,
		/// whose Equals follows the same null-or-destroyed rule as ==.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives only the name, whereas Unity's ToString appends the type in parentheses after the
		/// name.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		/// <summary>
		/// Keeps the root of obj's game object across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			// Marks the root even when obj sits under a parent, while Unity applies
			// DontDestroyOnLoad only to root game objects.
			go.transform.root.gameObject._Persistent = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		internal Object CloneObject() { return (Object)MemberwiseClone(); }

		public static Object FindObjectOfType(Type type)
		{
			foreach(Component c in Engine.Components)
			{
				if(type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
				{
					return c;
				}
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _Components = new List<Component>();
		internal bool _ActiveSelf = true;
		internal bool _Persistent;
		internal Action<GameObject> _Builder;
		internal Type[] _RootComponents;
		Transform _Transform;

		public string tag { get; set; }
		public int layer { get; set; }
		public Transform transform { get { return _Transform; } }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tag = "Untagged";
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			_Transform = rect ? new RectTransform() : new Transform();
			_Transform._GameObject = this;
			_Components.Add(_Transform);
			Engine.Add(this);
			foreach(Type type in components)
			{
				if(type != typeof(RectTransform))
				{
					AddComponent(type);
				}
			}
		}

		/// <summary>
		/// A prefab template: Instantiate builds a new copy with build.
		/// </summary>
		internal GameObject(string name, Action<GameObject> build)
		{
			this.name = name;
			_Builder = build;
		}

		public bool activeSelf { get { return _ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if(_Destroyed || !_ActiveSelf || _Transform == null)
				{
					return false;
				}
				Transform parent = _Transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if(_ActiveSelf == value)
			{
				return;
			}
			_ActiveSelf = value;
			if(activeInHierarchy)
			{
				Engine.AwakeTree(this);
			}
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._GameObject = this;
			_Components.Add(c);
			Engine.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach(Component c in _Components)
			{
				if(!c._Destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// Calls the method by name on every script of this object; inactive objects get none.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			if(!activeInHierarchy)
			{
				return;
			}
			foreach(Component c in _Components.ToArray())
			{
				if(c is MonoBehaviour && !c._Destroyed)
				{
					Engine.Send(c, methodName, value);
				}
			}
		}

		/// <summary>
		/// Finds an active object by name.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject go in Engine.Objects)
			{
				// Matches the whole name only, so a "a/b" path never matches, unlike Unity's
				// GameObject.Find, which walks a path when the name contains '/'.
				if(go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject _GameObject;

		public GameObject gameObject { get { return _GameObject; } }
		public Transform transform { get { return _GameObject.transform; } }
		public string tag { get { return _GameObject.tag; } set { _GameObject.tag = value; } }
		public override string name { get { return _GameObject.name; } set { _GameObject.name = value; } }

		public Component GetComponent(Type type) { return _GameObject.GetComponent(type); }
		public T GetComponent<T>() { return _GameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { _GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _GameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _Awoken;
		internal bool _Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform _Parent;
		internal List<Transform> _Children = new List<Transform>();
		Vector3 _LocalPosition;
		Quaternion _LocalRotation = Quaternion.identity;
		Vector3 _LocalScale = Vector3.one;

		public Transform parent { get { return _Parent; } set { SetParent(value); } }
		public Transform root { get { return _Parent == null ? this : _Parent.root; } }
		public int childCount { get { return _Children.Count; } }
		public Transform GetChild(int index) { return _Children[index]; }
		public IEnumerator GetEnumerator() { return _Children.ToArray().GetEnumerator(); }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if(_Parent != null)
			{
				_Parent._Children.Remove(this);
			}
			_Parent = parent;
			if(parent != null)
			{
				parent._Children.Add(this);
			}
			if(worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			if(gameObject.activeInHierarchy)
			{
				Engine.AwakeTree(gameObject);
			}
		}

		internal void Detach()
		{
			if(_Parent != null)
			{
				_Parent._Children.Remove(this);
				_Parent = null;
			}
		}

		public Vector3 localPosition { get { return _LocalPosition; } set { _LocalPosition = value; } }
		public Quaternion localRotation { get { return _LocalRotation; } set { _LocalRotation = value; } }
		public Vector3 localScale { get { return _LocalScale; } set { _LocalScale = value; } }
		public Vector3 lossyScale { get { return _Parent == null ? _LocalScale : Vector3.Scale(_Parent.lossyScale, _LocalScale); } }

		public Vector3 position
		{
			get { return _Parent == null ? _LocalPosition : _Parent.TransformPoint(_LocalPosition); }
			set { _LocalPosition = _Parent == null ? value : _Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _Parent == null ? _LocalRotation : _Parent.rotation * _LocalRotation; }
			set { _LocalRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
		}

		/// <summary>
		/// Read-only here, whereas Unity's Transform.up and right can also be set to turn the
		/// transform.
		/// </summary>
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}

		/// <summary>
		/// Finds a child by name, or by a "a/b" path of child names, inactive children too.
		/// </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach(string part in path.Split('/'))
			{
				t = t._Children.Find(c => c.name == part && !c._Destroyed);
				if(t == null)
				{
					return null;
				}
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour Owner;
		internal Stack<IEnumerator> Routines = new Stack<IEnumerator>();
		internal object Wait;
		internal int Frame;
		internal bool Done;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public abstract class PropertyAttribute : Attribute { }
}
