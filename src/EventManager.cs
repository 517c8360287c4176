/*
 * Topic-based publish-subscribe hub. Listeners register a callback under a topic string, and
 * Notify calls every callback registered for that topic, passing an optional data object or null.
 * Each topic's set is created on first use, so every method accepts topics that nobody has
 * registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventManager : Singleton<EventManager>
{
    public delegate void CallBackObserver(object  data);

    /// <summary>
    /// Each topic holds a set, so adding the same delegate twice registers it only once.
    /// </summary>
    private Dictionary<string, HashSet<CallBackObserver>> dictObserver = new Dictionary<string, HashSet<CallBackObserver>>();
    
    public void AddEvent(string topicName, CallBackObserver callbackObserver)
    {
      
        CreateListObserverForTopic(topicName).Add(callbackObserver);
    }

    public void RemoveEvent(string topicName, CallBackObserver callbackObserver) 
    {
        var setObserver = CreateListObserverForTopic(topicName);
        if(setObserver.Contains(callbackObserver)) 
        {
            setObserver.Remove(callbackObserver);
        }
    }

    public void Notify(string topicName, object Data)
    {
        var listObserver = CreateListObserverForTopic(topicName);
       
        foreach (var observer in new List<CallBackObserver>(listObserver))
        {
            observer.Invoke(Data);
        }        
    }
    
    public void Notify(string topicName)
    {
        var listObserver = CreateListObserverForTopic(topicName);

        foreach (var observer in new List<CallBackObserver>(listObserver))
        {
            observer.Invoke(null);
        }
    }

    /// <summary>
    /// RemoveEvent and Notify also go through here, so they leave an empty set behind for a topic
    /// that had no listeners.
    /// </summary>
    protected HashSet<CallBackObserver> CreateListObserverForTopic(string topicName)
    {
        if (!dictObserver.ContainsKey(topicName))
            dictObserver.Add(topicName, new HashSet<CallBackObserver>());

        return dictObserver[topicName];
    }
}
