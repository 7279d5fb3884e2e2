using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Messenger's table of listeners by event name. All listeners under one name share one
/// signature.
/// </summary>
public static class MessengerInternal
{
    public static readonly MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;

    private static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener(string eventType, Delegate callback)
    {
        Delegate listeners;
        eventTable.TryGetValue(eventType, out listeners);
        CheckSignature(eventType, listeners, callback.GetType());
        eventTable[eventType] = Delegate.Combine(listeners, callback);
    }

    /// <summary>
    /// Removing the last listener drops the name; removing from a name without listeners does
    /// nothing.
    /// </summary>
    public static void RemoveListener(string eventType, Delegate handler)
    {
        Delegate listeners;
        if (!eventTable.TryGetValue(eventType, out listeners))
        {
            return;
        }
        CheckSignature(eventType, listeners, handler.GetType());
        listeners = Delegate.Remove(listeners, handler);
        if (listeners == null)
        {
            eventTable.Remove(eventType);
        }
        else
        {
            eventTable[eventType] = listeners;
        }
    }

    /// <summary>
    /// The listeners as T, or null where there are none.
    /// </summary>
    public static T[] GetInvocationList<T>(string eventType)
    {
        Delegate listeners;
        if (!eventTable.TryGetValue(eventType, out listeners))
        {
            return null;
        }
        CheckSignature(eventType, listeners, typeof(T));
        return listeners.GetInvocationList().Cast<T>().ToArray();
    }

    public static void OnBroadcasting(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
        {
            throw new InvalidOperationException("Broadcasting " + eventType + " but no listener found");
        }
    }

    private static void CheckSignature(string eventType, Delegate listeners, Type type)
    {
        if (listeners != null && listeners.GetType() != type)
        {
            throw new InvalidOperationException("Listeners of " + eventType + " are " + listeners.GetType().Name + ", not " + type.Name);
        }
    }
}
