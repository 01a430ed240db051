using System;
using System.Collections.Generic;

/// <summary>
/// Sends named events to the handlers added for them. An event sent with waitForHandler that nobody
/// listens to yet waits for the first handler added for its name.
/// </summary>
public static class EventDispatcher
{
	static Dictionary<string, List<Action<string, object>>> handlers = new Dictionary<string, List<Action<string, object>>>();
	static Dictionary<string, List<object>> waitingEvents = new Dictionary<string, List<object>>();
	
	public static void AddHandler(string eventName, Action<string, object> handler)
	{
		if (!handlers.ContainsKey(eventName))
		{
			handlers[eventName] = new List<Action<string, object>>();
		}
		handlers[eventName].Add(handler);
		
		if (waitingEvents.ContainsKey(eventName))
		{
			List<object> waiting = waitingEvents[eventName];
			waitingEvents.Remove(eventName);
			foreach (object param in waiting)
			{
				handler(eventName, param);
			}
		}
	}
	
	public static void RemoveHandler(string eventName, Action<string, object> handler)
	{
		if (handlers.ContainsKey(eventName))
		{
			handlers[eventName].Remove(handler);
		}
	}
	
	public static void SendEvent(string eventName)
	{
		SendEvent(eventName, null, false);
	}
	
	public static void SendEvent(string eventName, object param)
	{
		SendEvent(eventName, param, false);
	}
	
	public static void SendEvent(string eventName, object param, bool waitForHandler)
	{
		if (handlers.ContainsKey(eventName) && handlers[eventName].Count > 0)
		{
			// a handler may add or remove handlers while the event is sent
			foreach (Action<string, object> handler in handlers[eventName].ToArray())
			{
				handler(eventName, param);
			}
		}
		else if (waitForHandler)
		{
			if (!waitingEvents.ContainsKey(eventName))
			{
				waitingEvents[eventName] = new List<object>();
			}
			waitingEvents[eventName].Add(param);
		}
	}
}
