/*
 * Routes slot events by enum value to listeners registered per event, with message subclasses
 * carrying optional data. CallEvent queues each call, and only the outermost call drains the
 * queue. An event raised from inside a listener therefore runs after the current one finishes, not
 * nested inside it.
 */
using System;
using System.Collections.Generic;

public enum ESlotEvent
{
    SlotEventHighlightBigSymbolStart,
    SlotEventHighlightBigSymbolFinish,
    SlotEventLockButtons,
    SlotEventUnlockButtons,
    SlotEventLockSpinButton,
    SlotEventCanSpin,
    SlotEventSpin,
    SlotEventSkipWinAnimation,
    SlotEventFinishBonusGame,
    QueueEventResume,
    SlotEventBonusTimerStarted,
    SlotEventBonusTimerFinished,
    SlotEventBonusCollect,
}

public class EventMessage
{
}

public class MessageHightLightBigSymbols:EventMessage
{
    public int symbol_id;
    public int startReelId;
    public int width;
}

public class MessageFinishBonusGame:EventMessage
{
    public int selected_id;

    public MessageFinishBonusGame(int selected_id)
    {
        this.selected_id=selected_id;
    }
}

public class MessageSpin:EventMessage
{
    public int[] reels;

    public MessageSpin(int[] reels)
    {
        this.reels=reels;
    }
}

/// <summary>
/// Delivers slot events to their listeners in the order they were added. An event called while
/// another is being delivered waits in the queue and is delivered right after it.
/// </summary>
public static class EventAggregator
{
    static Dictionary<ESlotEvent,List<Action<EventMessage>>> listeners=new Dictionary<ESlotEvent,List<Action<EventMessage>>>();
    static Queue<KeyValuePair<ESlotEvent,EventMessage>> queue=new Queue<KeyValuePair<ESlotEvent,EventMessage>>();
    static bool delivering;

    public static void AddListener(ESlotEvent e,Action<EventMessage> listener)
    {
        if(!listeners.ContainsKey(e))
            listeners[e]=new List<Action<EventMessage>>();
        listeners[e].Add(listener);
    }

    /// <summary>
    /// Remove drops only the first matching entry, so a listener added twice still hears each event
    /// once more; an unknown listener or event is ignored.
    /// </summary>
    public static void RemoveListener(ESlotEvent e,Action<EventMessage> listener)
    {
        if(listeners.ContainsKey(e))
            listeners[e].Remove(listener);
    }

    public static void CallEvent(ESlotEvent e,EventMessage message=null)
    {
        queue.Enqueue(new KeyValuePair<ESlotEvent,EventMessage>(e,message));
        if(delivering)
            return;

        delivering=true;
        while(queue.Count>0)
        {
            KeyValuePair<ESlotEvent,EventMessage> next=queue.Dequeue();
            if(listeners.ContainsKey(next.Key))
            {
                // ToArray copies the list, so a listener may add or remove listeners during
                // delivery, and the change applies from the next event.
                foreach(Action<EventMessage> listener in listeners[next.Key].ToArray())
                    listener(next.Value);
            }
        }
        delivering=false;
    }

    /// <summary>Drops the events still waiting to be delivered.</summary>
    public static void ClearQueue()
    {
        // Called from a listener, it cancels every event queued behind the one being delivered.
        queue.Clear();
    }
}
