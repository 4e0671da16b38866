/*
 * Routes integer event ids to lists of callbacks. An id must be registered through one of the Init
 * methods before Subscribe will accept callbacks for it. Subscribe ignores null callbacks, unknown
 * ids and duplicates. Publish calls every subscriber of an id in subscription order, skipping the
 * one passed as `ignore`. It catches and logs each callback's exception, so one failing callback
 * does not stop the rest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GenericEventManager {

    public delegate void GenericEventCallback(object eventObject);

    /// <summary>
    /// Maps event id to its subscribers. A key exists only after Init has registered that id, and
    /// its list starts empty.
    /// </summary>
    private Dictionary<int, List<GenericEventCallback>> callbacks = new Dictionary<int, List<GenericEventCallback>>();

    public GenericEventManager()
    {
    }

    public GenericEventManager(List<int> events)
    {
        Init(events);
    }

    public void Subscribe(int theEvent, GenericEventCallback callback)
    {
        // Callbacks for an id that was never registered are dropped silently, not queued.
        if (callback != null && this.callbacks.ContainsKey(theEvent))
        {
            List<GenericEventCallback> cur_callbacks = this.callbacks[theEvent];
            // Delegate equality compares method and target, so subscribing the same method of the
            // same object twice adds it once.
            if (!cur_callbacks.Contains(callback))
                cur_callbacks.Add(callback);
        }
    }

    public void Unsubscribe(int theEvent, GenericEventCallback callback)
    {
        if (this.callbacks.ContainsKey(theEvent))
        {
            this.callbacks[theEvent].Remove(callback);
        }
    }

    public void Publish(int theEvent)
    {
        // Resolves to the three-argument overload with no ignored callback and a null payload.
        Publish(theEvent, null);
    }

    public void Publish(int theEvent, GenericEventCallback ignore, object eventObject = null)
    {
        if (this.callbacks.ContainsKey(theEvent))
        {
            List<GenericEventCallback> cur_callbacks = this.callbacks[theEvent];
            // Count is read on every pass, so callbacks added to this list during the publish are
            // also called in this pass.
            for (int i = 0; i < cur_callbacks.Count; i++)
                if (cur_callbacks[i] != ignore)
                {
                    try
                    {
                        cur_callbacks[i](eventObject);
                    }
                    catch (Exception e)
                    {
                        // Logs the failure and moves on to the next subscriber instead of letting
                        // the exception reach the publisher.
                        Debug.LogError("ERROR (GenericEventManager): " + e.Message + "\r\n" + e.StackTrace);
                    }
                }
        }
    }

    /** This method checks whether the provided array holds the given item
    */
    private bool Contains(GenericEventCallback[] array, GenericEventCallback item)
    {
        // A null array is treated as not containing the item.
        if (array != null)
        {
            for (int i=0; i<array.Length; i++)
            {
                if (array[i] == item)
                    return true;
            }
        }
        return false;
    }

    /** This method registers every value of the enum T as an event.
    * Errors, such as an event that is already registered, are logged.
    */
    public void Init<T>()
    {
        try
        {
            Array arr = Enum.GetValues(typeof(T));
            for (int i = 0; i < arr.Length; i++)
            {
                // The boxed enum value is cast to int, which works for int-backed enums.
                // Dictionary.Add throws on an id that already exists; the catch below then ends
                // the loop, so the remaining values stay unregistered.
                callbacks.Add((int)arr.GetValue(i), new List<GenericEventCallback>());
            }
        }
        catch (Exception err)
        {
            Debug.LogError(err);
        }
    }

    public void Init(List<int> events)
    {
        for (int i = 0; i < events.Count; i++)
        {
            // There is no catch here, so a duplicate id, whether in the list or already
            // registered, throws ArgumentException to the caller.
            callbacks.Add(events[i], new List<GenericEventCallback>());
        }
    }
}
