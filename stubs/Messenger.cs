// Small replacement of the messenger script the game broadcasts its events with: listeners are
// kept by event name, and a broadcast calls each listener of that name with its arguments.
using System;
using System.Collections.Generic;

public static class Messenger<T>
{
	static readonly Dictionary<string, Action<T>> _listeners = new Dictionary<string, Action<T>>();

	public static void AddListener(string eventType, Action<T> handler)
	{
		Action<T> d;
		_listeners.TryGetValue(eventType, out d);
		_listeners[eventType] = d + handler;
	}

	public static void Broadcast(string eventType, T arg1)
	{
		Action<T> d;
		if (_listeners.TryGetValue(eventType, out d)) d(arg1);
	}
}

public static class Messenger<T, U>
{
	static readonly Dictionary<string, Action<T, U>> _listeners = new Dictionary<string, Action<T, U>>();

	public static void AddListener(string eventType, Action<T, U> handler)
	{
		Action<T, U> d;
		_listeners.TryGetValue(eventType, out d);
		_listeners[eventType] = d + handler;
	}

	public static void Broadcast(string eventType, T arg1, U arg2)
	{
		Action<T, U> d;
		if (_listeners.TryGetValue(eventType, out d)) d(arg1, arg2);
	}
}
