/*
 * Counts seconds down each frame, raising the started event on Start and, once, the finished event
 * at zero; clearing current there, or a newer timer's Start, stops this one.
 */
using UnityEngine;

/// <summary>The lobby's countdown to the next daily bonus.</summary>
public class TimerDailyBonus:MonoBehaviour
{
    public static TimerDailyBonus current;
    public float seconds;

    void Start()
    {
        current=this;
        EventAggregator.CallEvent(ESlotEvent.SlotEventBonusTimerStarted);
    }

    void Update()
    {
        if(current!=this)
            return;

        seconds-=Time.deltaTime;
        if(seconds<=0)
        {
            seconds=0;
            current=null;
            EventAggregator.CallEvent(ESlotEvent.SlotEventBonusTimerFinished);
        }
    }
}
