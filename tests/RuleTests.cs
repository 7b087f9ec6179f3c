/*
 * Tests the static EventAggregator's delivery rules (call order, removal, events raised during
 * delivery, ClearQueue) and the JSON reader's nested objects and int arrays. Each event test
 * removes every listener it added before it asserts, so no listener carries over into later tests.
 * Parallel runs are switched off for the whole assembly because these tests and StartTests share
 * static state: the aggregator's listeners and, in StartTests, the Engine and the redirected
 * Console output.
 */
using System;
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

public class RuleTests
{
    [Fact]
    public void EventAggregatorCallsListenersInOrderAndNotOnceRemoved()
    {
        List<string> calls=new List<string>();
        Action<EventMessage> first=m=>calls.Add("first");
        Action<EventMessage> second=m=>calls.Add("second");
        EventAggregator.AddListener(ESlotEvent.SlotEventCanSpin,first);
        EventAggregator.AddListener(ESlotEvent.SlotEventCanSpin,second);
        EventAggregator.CallEvent(ESlotEvent.SlotEventCanSpin);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventCanSpin,first);
        EventAggregator.CallEvent(ESlotEvent.SlotEventCanSpin);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventCanSpin,second);

        Assert.Equal(new[]{"first","second","second"},calls);
    }

    [Theory]
    [InlineData(false,new[]{"spin","spin after","skip"})]
    [InlineData(true,new[]{"spin","spin after"})]
    public void EventAggregatorQueuesAnEventCalledDuringDeliveryAndClearQueueDropsIt(bool clear,string[] expected)
    {
        List<string> calls=new List<string>();
        Action<EventMessage> spin=m=>
        {
            calls.Add("spin");
            EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation);
            if(clear)
                EventAggregator.ClearQueue();
        };
        Action<EventMessage> spinAfter=m=>calls.Add("spin after");
        Action<EventMessage> skip=m=>calls.Add("skip");
        EventAggregator.AddListener(ESlotEvent.SlotEventSpin,spin);
        EventAggregator.AddListener(ESlotEvent.SlotEventSpin,spinAfter);
        EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation,skip);
        EventAggregator.CallEvent(ESlotEvent.SlotEventSpin);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin,spin);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin,spinAfter);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation,skip);

        Assert.Equal(expected,calls);
    }

    [Fact]
    public void JSONReadsNestedObjectsAndIntArrays()
    {
        JSON json=new JSON("{\"player\":{\"coins\":150},\"array\":[3,1,4]}");

        Assert.Equal(150,json.ToJSON("player").fields["coins"].GetInt32());
        Assert.Equal(new[]{3,1,4},json.ToArray<int>("array"));
    }
}
