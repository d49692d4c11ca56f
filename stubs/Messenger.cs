// Replacement for the Messenger event hub: listeners by event name and argument type.
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps one combined delegate per event name; broadcasting an unheard name does nothing.
/// </summary>
public static class Messenger<T>
{
	static Dictionary<string, Action<T>> listeners = new Dictionary<string, Action<T>>();

	public static void AddListener(string eventType, Action<T> handler)
	{
		Action<T> kept;
		listeners.TryGetValue(eventType, out kept);
		listeners[eventType] = kept + handler;
	}

	public static void RemoveListener(string eventType, Action<T> handler)
	{
		Action<T> kept;
		if (listeners.TryGetValue(eventType, out kept))
			listeners[eventType] = kept - handler;
	}

	public static void Broadcast(string eventType, T arg)
	{
		Action<T> kept;
		if (listeners.TryGetValue(eventType, out kept) && kept != null)
			kept(arg);
	}
}
