// Plain stand-in of the Unity engine's object model (Unity 3.x API): objects, components and
// transforms, only the members the game's scripts call. Not the engine; Host.cs runs its frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool _destroyed;

		// A destroyed object tests false, as the scripts' `if (_soundPlayer)` expects.
		public static implicit operator bool(Object o) { return o != null && !o._destroyed; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object o) { Host.destroys.Add(o); }

		public static void DestroyImmediate(Object o) { Host.destroyNow(o); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public string tag = "Untagged";
		public bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Inactive children are searched too in this stub, while Unity's overload without
		/// includeInactive skips inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = components.OfType<T>().ToList();
			foreach (Transform child in transform.children)
			{
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		// Calls the named method, by reflection, on each component that has it.
		public void SendMessage(string methodName, object value = null)
		{
			object[] args = value == null ? new object[0] : new object[] { value };
			foreach (Component c in components.ToArray())
			{
				Host.call(c, methodName, args);
			}
		}

		public void SendMessageUpwards(string methodName, object value = null)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				t.gameObject.SendMessage(methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		internal bool _awoken, _started;

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		// Calls OnEnable or OnDisable when the value changes.
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					Host.call(this, value ? "OnEnable" : "OnDisable", new object[0]);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}

		/// <summary>
		/// This stub only adds up the parents' positions, while Unity's world position also applies
		/// each parent's rotation and scale.
		/// </summary>
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>
		/// Only a direct child's exact name matches in this stub, while Unity's Find also follows
		/// paths split by '/'.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
		public Transform FindChild(string name) { return Find(name); }

		public void Rotate(Vector3 axis, float angle)
		{
			rotation = Quaternion.Euler(0f, 0f, rotation.eulerAngles.z + axis.z * angle);
		}

		// Moves along the object's own axes.
		public void Translate(float x, float y, float z)
		{
			float a = rotation.eulerAngles.z * Mathf.Deg2Rad;
			localPosition += new Vector3(x * Mathf.Cos(a) - y * Mathf.Sin(a), x * Mathf.Sin(a) + y * Mathf.Cos(a), z);
		}
	}

	public class Camera : Behaviour
	{
		// The camera of the active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				GameObject go = Host.objects.FirstOrDefault(o => o.active && o.CompareTag("MainCamera"));
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
