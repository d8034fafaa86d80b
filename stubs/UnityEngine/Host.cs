// Plain stand-in of the Unity engine's frame loop, clock, keyboard and console. Host is the host
// program's side: it steps frames and clears the scene; contacts are delivered by the host itself
// with SendMessage("OnTriggerEnter", collider) or SendMessage("OnCollisionEnter", collision).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public static class Time
	{
		public static float deltaTime, smoothDeltaTime, unscaledDeltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public static class Input
	{
		internal static KeyCode[] _pressed = new KeyCode[0];

		public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(_pressed, key) >= 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroys = new List<Object>();

		// Steps one frame of the given seconds; the keys count as pressed in this frame only.
		public static void Step(float seconds, params KeyCode[] pressed)
		{
			Input._pressed = pressed;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = Time.smoothDeltaTime = seconds * Time.timeScale;
			Component[] todo;
			do
			{
				while ((todo = all(c => !c._awoken)).Length > 0)
				{
					foreach (Component c in todo)
					{
						c._awoken = true;
						call(c, "Awake", new object[0]);
					}
				}
				// Those that a Start adds are awoken and started in this frame too.
				foreach (Component c in todo = all(c => !c._started))
				{
					c._started = true;
					call(c, "Start", new object[0]);
				}
			}
			while (todo.Length > 0);
			foreach (string method in new[] { "Update", "LateUpdate" })
			{
				foreach (Component c in all(c => true))
				{
					Behaviour b = c as Behaviour;
					if (c && c.gameObject.active && (b == null || b.enabled))
					{
						call(c, method, new object[0]);
					}
				}
			}
			foreach (Object o in destroys.ToArray())
			{
				destroyNow(o);
			}
			destroys.Clear();
			Input._pressed = new KeyCode[0];
		}

		// Empties the scene and puts the physics and the clock back to their defaults.
		public static void Clear()
		{
			foreach (GameObject go in objects)
			{
				go._destroyed = true;
				go.components.ForEach(c => c._destroyed = true);
			}
			objects.Clear();
			destroys.Clear();
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			Time.timeScale = 1f;
		}

		static Component[] all(Func<Component, bool> which)
		{
			return objects.ToArray().SelectMany(o => o.components).Where(which).ToArray();
		}

		internal static void destroyNow(Object o)
		{
			if (!o)
			{
				return;
			}
			o._destroyed = true;
			GameObject go = o as GameObject;
			if (go != null)
			{
				go.transform.children.ToList().ForEach(t => destroyNow(t.gameObject));
				go.components.ToList().ForEach(destroyNow);
				go.transform.parent = null;
				objects.Remove(go);
			}
			else
			{
				Component c = (Component)o;
				c.gameObject.components.Remove(c);
				call(c, "OnDestroy", new object[0]);
			}
		}

		// Calls a component's method of that name, public or not, as the engine does by name.
		internal static void call(Component target, string method, object[] args)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
				                           null, args.Select(a => a.GetType()).ToArray(), null);
				if (m != null)
				{
					m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
					return;
				}
			}
		}
	}
}
