using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide messages keyed by enum value (type and value). Scenes never remove their listeners:
/// a handler whose object has been destroyed is dropped when its event is next broadcast.
/// </summary>
public static class EventManager
{
    static Dictionary<Enum, List<Delegate>> listeners = new Dictionary<Enum, List<Delegate>>();

    public static void AddListener(Enum evt, Action handler) { Add(evt, handler); }
    public static void AddListener<T>(Enum evt, Action<T> handler) { Add(evt, handler); }
    public static void AddListener<T1, T2>(Enum evt, Action<T1, T2> handler) { Add(evt, handler); }

    public static void Broadcast(Enum evt)
    {
        foreach (Delegate d in GetListeners(evt))
        {
            if (IsDestroyed(d))
                continue;
            Action action = d as Action;
            if (action == null)
                throw WrongSignature(evt, d);
            action();
        }
    }

    public static void Broadcast<T>(Enum evt, T arg)
    {
        foreach (Delegate d in GetListeners(evt))
        {
            if (IsDestroyed(d))
                continue;
            Action<T> action = d as Action<T>;
            if (action == null)
                throw WrongSignature(evt, d);
            action(arg);
        }
    }

    public static void Broadcast<T1, T2>(Enum evt, T1 arg1, T2 arg2)
    {
        foreach (Delegate d in GetListeners(evt))
        {
            if (IsDestroyed(d))
                continue;
            Action<T1, T2> action = d as Action<T1, T2>;
            if (action == null)
                throw WrongSignature(evt, d);
            action(arg1, arg2);
        }
    }

    static void Add(Enum evt, Delegate handler)
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(evt, out list))
        {
            list = new List<Delegate>();
            listeners.Add(evt, list);
        }
        if (!list.Contains(handler))
            list.Add(handler);
    }

    /// <summary>
    /// Drops handlers of destroyed objects, then answers a copy, so handlers may add listeners
    /// while the event is being sent.
    /// </summary>
    static List<Delegate> GetListeners(Enum evt)
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(evt, out list))
            return new List<Delegate>();

        list.RemoveAll(IsDestroyed);
        return new List<Delegate>(list);
    }

    static bool IsDestroyed(Delegate d)
    {
        return d.Target is UnityEngine.Object o && o == null;
    }

    static Exception WrongSignature(Enum evt, Delegate d)
    {
        return new InvalidOperationException(string.Format("EventManager: {0}.{1} listener {2} does not take the broadcast arguments",
            evt.GetType().Name, evt, d.GetType()));
    }
}
