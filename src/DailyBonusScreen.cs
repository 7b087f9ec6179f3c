/*
 * Runs the daily bonus wheel. Start locks the slot buttons and fills the prize labels from the
 * static prizes table, Spin turns the wheel to the stop for win_id, and OnWheelFinish shows the
 * won count. Collect posts to the server, updates the player from the reply and returns to the
 * lobby. The lobby button and the collect button below drive these flows, one through an event and
 * one through a direct call.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusScreen:MonoBehaviour
{
    public UIFlareController flareController;
    public UILabel[] labelPrizes;
    public Transform wheelTransform;
    public UILabel labelWin;
    public Transform winWindow;

    public static Dictionary<int,WheelPrize> prizes;
    WheelPrize prize;
    public static int win_id=2;
    public AudioClip rotationAudioClip;
    public AudioClip stopAudioClip;
    public AudioClip collectBonusClip;


    void Start()
    {
		EventAggregator.CallEvent(ESlotEvent.SlotEventLockButtons);

        // With no prizes table the labels keep their text and Transition.Set(false) is not called.
        if(prizes==null)
            return;

        // win_id must be a key of prizes or this lookup throws. Label i shows the prize keyed i+1,
        // so keys start at 1.
        prize=prizes[win_id];
        for(int i=0;i<labelPrizes.Length;i++)
        {
            if(prizes.ContainsKey(i+1))
            labelPrizes[i].text=prizes[i+1].count.ToString();
        }

		Transition.Set(false);
    }

    public void Spin()
    {
        // For win_id 2 the angle is (11-2+20)*36 = 1044 degrees.
        float angle=(11-win_id+20)*36;
        Quaternion rot=new Quaternion();
        rot.eulerAngles=new Vector3(0,0,angle);
        TweenRotation r=TweenRotation.Begin(wheelTransform.gameObject,3.0f,rot);
        // The quaternion keeps the angle only modulo 360, so writing to.z back restores the full
        // 1044 and the wheel makes extra whole turns before it stops.
        r.to.z=angle;
        r.method=UITweener.Method.EaseOut;
        r.onFinishAction=OnWheelFinish;
        flareController.SpinMode();

        SoundFX s =SoundFX.PlaySound(rotationAudioClip,false,true);
        if(s)s.volume=1.5f;
    }

    void OnWheelFinish()
    {
        flareController.WinMode();
        labelWin.text=prize.count.ToString();
        TweenPosition.Begin(winWindow.gameObject,0.6f,new Vector3(0,-266,0));
        SoundFX s=SoundFX.PlaySound(stopAudioClip,false,true);
        if(s)s.volume=1.5f;
    }

    public void Collect()
    {
        SoundFX.PlaySound(collectBonusClip,false,true);
        // The window only slides away on success; on failure the lobby loads straight away.
        GameServer.current.Request("bonus/daily_collect","POST",delegate(RequestData result) {

            if(result.isSuccess)
            {
                if(result.Result.fields.ContainsKey("player"))
                {
                    Player.UpdatePlayer(result.Result.ToJSON("player"));
                }

                var t=TweenPosition.Begin(winWindow.gameObject,0.6f,new Vector3(0,-520,0));
                t.onFinishAction=OnCollectEnd;
            }
            else
            {
                OnCollectEnd();
            }
        });
    }

    void OnCollectEnd()
    {
        Transition.Set(true);
        Game.LoadLobby();
    }
}


public class UIButtonLobbyCollectBonus:SpriteButtonControl
{
    void Awake()
    {
        EventAggregator.AddListener(ESlotEvent.SlotEventBonusTimerStarted,OnBonusTimerStarted);
        EventAggregator.AddListener(ESlotEvent.SlotEventBonusTimerFinished,OnBonusTimerFinished);
    }

    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventBonusTimerStarted,OnBonusTimerStarted);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventBonusTimerFinished,OnBonusTimerFinished);
    }

    void Start()
    {
        // The started event may have fired before this listener existed, so an existing timer
        // hides the button at once.
        if(TimerDailyBonus.current!=null)OnBonusTimerStarted(null);
    }

    void OnBonusTimerStarted(EventMessage mes)
    {
        this.collider.enabled=false;
        this.renderer.enabled=false;
    }

    void OnBonusTimerFinished(EventMessage mes)
    {
        this.collider.enabled=true;
        this.renderer.enabled=true;
    }

    public override void OnButtonClick()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventBonusCollect);
        // Only the collider is turned off, so the button stays visible but ignores clicks until a
        // timer event sets it again.
        this.collider.enabled=false;
    }
}

public class UIDailyBonusCollectButton:SpriteButtonControl
{

    public DailyBonusScreen bonusScreen;

    public override void OnButtonClick()
    {
        // The button is put in its disabled state before the request starts, so the click leads to
        // one Collect call.
        SetButtonState(EButtonState.disabled);
        bonusScreen.Collect();
    }
}

public class WheelPrize
{
    public int count;
}
