/*
 * Runs Program.Main with each command split on spaces, captures everything it prints by
 * redirecting Console, and checks that it returns 0 and that each expected string appears in the
 * output. Three facts drive scenes directly through Scenes, EventAggregator and Engine.Run. The
 * constructor resets the Engine, and xUnit builds a new instance for each test, so each test
 * starts with no objects, no pending destroys or coroutines, and time 0.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each screen through the start and the branches it rests on: the start runs the screen as the
/// README says and what it prints is checked.
/// </summary>
public class StartTests
{
    public StartTests()
    {
        Engine.Reset();
    }

    /// <summary>
    /// Each row gives a command followed by any number of expected substrings, which bind to the
    /// params array. A substring can span several lines, which fixes the order of those lines, but
    /// separate substrings may appear in the output in any order.
    /// </summary>
    [Theory]
    [InlineData("bigsymbol 0 1 3","animation time of symbol 0: 2\n","animation at (0, 0, 0), mask width 600\n","animation gone")]
    [InlineData("bigsymbol 7 0 5","animation time of symbol 7: 1.5\n","mask width 500\n")]
    [InlineData("bigsymbol 5 0 3","animation time of symbol 5: 0\n","no animation")]
    [InlineData("daily 3 50 60 70 80","prizes: 50 60 70 80 ? ? ? ? ? ?;","spin flares True, win flares False","wheel stopped at 1008 degrees; win flares True; win label 70; win window y -266","player coins: 1070; win window y -520; transition shown: True; level loaded: Lobby")]
    [InlineData("daily 2 100 200 collected","win window y -266\ncollect clicked: True\nplayer coins: not updated; win window y -266; transition shown: True; level loaded: Lobby")]
    [InlineData("lobby 2","button collider False, renderer False; click reaches it: False","timer over: button collider True, renderer True\n  event: SlotEventBonusCollect\nclick reaches it: True\nsecond click reaches it: False")]
    [InlineData("baskets 2 10 20 30 40 50 0","before start reaches a basket: False","10 | 20 | 30 (green) | 40 | 50; finish window shown: True; You won 30 coins!","FinishBonusGame 2\n  event: QueueEventResume\n  event: SlotEventUnlockButtons\n  event: SlotEventCanSpin\ngame closed: True")]
    [InlineData("baskets 1 10 20 30 40 50 3","FinishBonusGame 1\n  event: QueueEventResume\n  event: SlotEventLockSpinButton\n  event: SlotEventLockButtons\n  event: SlotEventSpin reels 0,1,2,3,4\n  event: SlotEventSkipWinAnimation\ngame closed: True")]
    [InlineData("diggers 2 3 1 4 2","digger moved to x 0\n","3 | 1 | 4 (green hole) | 2; finish window shown: True; You won 4 free spins!","FinishBonusGame 2\n  event: QueueEventResume\n  event: SlotEventLockSpinButton\n  event: SlotEventLockButtons\n  event: SlotEventSpin\n  event: SlotEventSkipWinAnimation\ngame closed: True")]
    [InlineData("asteroids 3 1 2 3 4 5","turned to 45 degrees, shot fired: False\nshot asteroid","1 | 2 | 3 | 4 (green) | 5; finish window shown: True; You won 4 free spins!","FinishBonusGame 3\n  event: QueueEventResume\n  event: SlotEventLockSpinButton\n  event: SlotEventLockButtons\n  event: SlotEventSpin\n  event: SlotEventSkipWinAnimation\ngame closed: True")]
    [InlineData("shot 0 1 1","shot at (0, 10, 0) after 1 s")]
    [InlineData("camera 1296 1200 1","camera rect (x:0.25, y:0.25, width:0.5, height:0.5)")]
    public void TheStartShowsTheScreensResult(string command,params string[] expected)
    {
        StringWriter output=new StringWriter();
        Console.SetOut(output);
        Assert.Equal(0,Program.Main(command.Split(' ')));

        foreach(string text in expected)
            Assert.Contains(text,output.ToString());
    }

    [Fact]
    public void BigSymbolTimeIsZeroWithoutAController()
    {
        Assert.Equal(0,BigAnimationController.GetAnimationTime(4));
    }

    [Fact]
    public void BigSymbolWithoutAMaskIsRemovedAtTheFinish()
    {
        MafiaBigAnimationController controller=Scenes.BigSymbols();
        controller.animationInfo[1].animationPrefab=new GameObject("NoMask");
        // One frame runs Start and Update once before the events are sent.
        Engine.Run(1/60f);
        EventAggregator.CallEvent(ESlotEvent.SlotEventHighlightBigSymbolStart,new MessageHightLightBigSymbols{symbol_id=7,startReelId=0,width=2});
        GameObject shown=controller.activePrefabInstance;
        EventAggregator.CallEvent(ESlotEvent.SlotEventHighlightBigSymbolFinish);
        // Destroy only takes effect at the end of a frame in Engine.Run, so the instance can be
        // gone only after this frame.
        Engine.Run(1/60f);

        // The pattern is not null checks the reference itself and bypasses the overloaded ==. The
        // test therefore needs an instance to have been shown and then destroyed, which makes its
        // implicit bool false.
        Assert.True(shown is not null&&!shown);
    }

    [Fact]
    public void LobbyButtonHiddenWhenTheTimerStartedBeforeIt()
    {
        Scenes.Timer(2);
        // The timer runs six frames (0.1 s at 60 per second) before the button exists.
        Engine.Run(0.1f);
        UIButtonLobbyCollectBonus button=Scenes.LobbyButton();
        Engine.Run(1/60f);

        Assert.False(button.collider.enabled||button.renderer.enabled);
    }
}
