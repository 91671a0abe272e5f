/*
 * Keeps one multicast delegate per event type and calls it when that event is broadcast. Add
 * combines a callback into the stored delegate only when their delegate types match exactly.
 * Remove takes a callback out and drops the entry once it is empty. Broadcast looks the delegate
 * up as the Action type that its own arguments imply, so an Action<int> listener is never reached
 * by Broadcast<long>.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listeners by event type. A listener must take the same arguments as the broadcasts of its
/// event; a broadcast with other arguments is reported and skipped.
/// </summary>
public static class GameEventCenter
{
    /// <summary>
    /// Static, so listeners stay registered for the life of the program until they are removed.
    /// </summary>
    private static readonly Dictionary<Event_Type, Delegate> events = new Dictionary<Event_Type, Delegate>();

    public static void AddListener(Event_Type _type, Action _callback)
    {
        Add(_type, _callback);
    }

    public static void AddListener<T>(Event_Type _type, Action<T> _callback)
    {
        Add(_type, _callback);
    }

    public static void AddListener<T, X>(Event_Type _type, Action<T, X> _callback)
    {
        Add(_type, _callback);
    }

    public static void RemoveListener(Event_Type _type, Action _callback)
    {
        Remove(_type, _callback);
    }

    public static void RemoveListener<T>(Event_Type _type, Action<T> _callback)
    {
        Remove(_type, _callback);
    }

    public static void RemoveListener<T, X>(Event_Type _type, Action<T, X> _callback)
    {
        Remove(_type, _callback);
    }

    public static void Broadcast(Event_Type _type)
    {
        // An event with no listeners returns null here and does nothing, with no error.
        Get<Action>(_type)?.Invoke();
    }

    public static void Broadcast<T>(Event_Type _type, T _arg)
    {
        Get<Action<T>>(_type)?.Invoke(_arg);
    }

    public static void Broadcast<T, X>(Event_Type _type, T _arg1, X _arg2)
    {
        Get<Action<T, X>>(_type)?.Invoke(_arg1, _arg2);
    }

    private static void Add(Event_Type _type, Delegate _callback)
    {
        Delegate d;
        events.TryGetValue(_type, out d);
        // d is null when the event has no entry yet, so the first listener sets the type for that
        // event.
        if (d != null && d.GetType() != _callback.GetType())
        {
            Debug.LogErrorFormat("Listener of {0} takes {1}, not {2}", _type, d.GetType(), _callback.GetType());
            return;
        }
        // Combine with a null first argument returns the callback itself. Adding the same callback
        // twice makes it run twice per broadcast.
        events[_type] = Delegate.Combine(d, _callback);
    }

    private static void Remove(Event_Type _type, Delegate _callback)
    {
        Delegate d;
        if (events.TryGetValue(_type, out d))
        {
            // Removes the last matching copy. A callback that was never added leaves d unchanged,
            // and removing the only callback gives null.
            d = Delegate.Remove(d, _callback);
            if (d == null)
            {
                // Dropping the empty entry lets a later listener of a different type register for
                // this event.
                events.Remove(_type);
            }
            else
            {
                events[_type] = d;
            }
        }
    }

    private static D Get<D>(Event_Type _type) where D : Delegate
    {
        Delegate d;
        if (!events.TryGetValue(_type, out d))
        {
            return null;
        }
        D callback = d as D;
        if (callback == null)
        {
            // After this error the null return makes the broadcast call no one.
            Debug.LogErrorFormat("Broadcast of {0} with {1} does not match its listeners ({2})", _type, typeof(D), d.GetType());
        }
        return callback;
    }
}
