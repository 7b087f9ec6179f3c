/*
 * Runs a dig-to-reveal bonus game. After the start window is closed, a click on any digger locks
 * all of them and sets each one digging at a speed tied to its free-spin count. Each digger
 * reports back when it is done and is removed from the list; once the list is empty, the finish
 * window shows the chosen count two seconds later. FinishBonusGame reports the chosen index and
 * fades the dialog out, and OnDestroy then locks buttons and fires a spin. Diggers reach the
 * controller through the static current field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnowBonusGameController : UIDialogBase
{
    public static SnowBonusGameController current;
    public UIPanel StartWindow,FinishWindow;
    public UILabel labelWin;
    public Font winLabelsFont;
    public List<SnowDiggerController> diggers=new List<SnowDiggerController>();
    /// <summary>
    /// These are defaults for four diggers; InitBonusGame replaces them with the win_items array.
    /// </summary>
    private int[] free_spins_count=new int[]{1,2,3,4};
    float speed_coeff=0.5f;

    SnowDiggerController selectedDigger;
    int selected_id;
    bool started=false;

    void Awake()
    {
        current=this;
        TweenAlpha.Begin(StartWindow.gameObject,0.8f,1.0f);
    }

    void Start()
    {
        FinishWindow.alpha=1.0f;
        FinishWindow.gameObject.SetActive(false);

    }

    private void InitBonusGame(JSON json)
    {
        free_spins_count=json.ToArray<int>("win_items");
        int min_count=free_spins_count[0];

        foreach(SnowDiggerController c in diggers)
        {
            // Counts go to diggers by list position, so the array needs at least as many entries
            // as there are diggers; min_count ends up as the smallest count.
            c.freeSpinsCount=free_spins_count[diggers.IndexOf(c)];
            if(min_count>c.freeSpinsCount)
            {
                min_count=c.freeSpinsCount;
            }
        }

        // Dig time per digger is speed_coeff divided by its own count, so the lowest count takes
        // 4 seconds and higher counts finish sooner; with counts 1..4 the times are 4,
        // 2, 1.33 and 1 seconds.
        speed_coeff=min_count*4;
    }

    void OnDestroy()
    {
		EventAggregator.CallEvent(ESlotEvent.SlotEventLockSpinButton);
		EventAggregator.CallEvent(ESlotEvent.SlotEventLockButtons);
		EventAggregator.CallEvent(ESlotEvent.SlotEventSpin);
			EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation);
    }

    public void OnDiggerClick(SnowDiggerController sender)
    {
        // Clicks made before OnStartDigGame are ignored.
        if(!started)return;
        // The index is taken before any digger finishes. Later, OnDiggerFinished removes entries,
        // after which IndexOf would no longer match the order of free_spins_count.
        selected_id=diggers.IndexOf(sender);
        sender.holeSprite.color=new Color(0.39f,1.0f,0.27f);
        diggers.ForEach((SnowDiggerController d)=>{d._collider.enabled=false;});

        // Every digger digs, not only the chosen one, so all counts are revealed.
        diggers.ForEach((SnowDiggerController d)=>{
            d.StartDig(speed_coeff);
        });
    }

	
    public void OnStartDigGame()
    {
        TweenAlpha.Begin(StartWindow.gameObject,0.5f,0.0f);
        Destroy(StartWindow.gameObject,0.6f);
        started=true;

        // A BoxCollider on the dialog, if there is one, is turned off once the game starts.
        BoxCollider col=GetComponent<BoxCollider>();
        if(col!=null)
        {
            col.enabled=false;
        }
    }

    public void OnDiggerFinished(SnowDiggerController sender)
    {
        // The list also counts the diggers still digging. The largest count ends first because its
        // dig time is the shortest.
        diggers.Remove(sender);
        if(diggers.Count==0)
        {
            StartCoroutine(WaitAndShowFinishWindow());
        }
    }

    IEnumerator WaitAndShowFinishWindow()
    {
        yield return new WaitForSeconds(2.0f);
        labelWin.text=labelWin.text.Replace("&value",free_spins_count[selected_id].ToString());
        FinishWindow.gameObject.SetActive(true);
        TweenAlpha.Begin(FinishWindow.gameObject,0.5f,1.0f);
    }

    public void FinishBonusGame()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventFinishBonusGame,new MessageFinishBonusGame(selected_id));
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume);
        EventAggregator.ClearQueue();

        TweenAlpha.Begin(FinishWindow.gameObject,0.5f,0.0f);
        Destroy(FinishWindow.gameObject,0.6f);
       
        TweenAlpha t=TweenAlpha.Begin(gameObject,0.5f,0.0f);
        t.delay=0.5f;
        Destroy(gameObject,1.0f);
    }

    /// <summary>
    /// The empty override makes the back action do nothing while this dialog is open.
    /// </summary>
    public override void OnBackClick()
    {
    }
}


public class SnowDiggerController:MonoBehaviour
{
    public UISprite diggerSprite;
    public UISprite holeSprite;
    public UISprite crystalSprite;

    [Space(5)]
    public BoxCollider _collider;

    private bool started=false;
    public int freeSpinsCount;

    // Use this for initialization
    void Start ()
    {

    }
	
    void Update ()
    {
        if(started)
        {
            // The hole's width follows the digger: 178 at x 0 and 1138 at the tween's end x of
            // 960. OnFinish then widens it to 1190.
            holeSprite.SetDimensions((int)diggerSprite.transform.localPosition.x+178,158);
        }
    }

    public void StartDig(float speed_coeff)
    {
        started=true;
        // Example: speed_coeff 4 with a count of 2 gives a 2 second dig.
        float time=speed_coeff/freeSpinsCount;
        // The digger moves from its current spot to x 960, and OnFinish runs when it arrives.
        TweenPosition.Begin(diggerSprite.gameObject,time,new Vector3(960,0),null).onFinishAction=OnFinish;

        UISpriteAnimation anim=diggerSprite.gameObject.AddComponent<UISpriteAnimation>();
        anim.framesPerSecond=8;
        anim.namePrefix="mg_dwarf_";
    }

    void OnFinish()
    {
        started=false;
        // Removing the animation component stops the frames from cycling, so the fixed sprite name
        // set next stays in place.
        Destroy(diggerSprite.GetComponent<UISpriteAnimation>());
        diggerSprite.spriteName="mg_dwarf_01";

        TweenWidth.Begin(holeSprite,0.5f,1190);
        crystalSprite.transform.localScale=Vector3.one*1.3f;
        TweenScale.Begin(crystalSprite.gameObject,1.0f,Vector3.one).method=UITweener.Method.BounceIn;

        UILabel countLabel=crystalSprite.gameObject.AddChild<UILabel>();

        countLabel.SetDimensions(300,90);
        countLabel.trueTypeFont=SnowBonusGameController.current.winLabelsFont;
        countLabel.fontSize=90;
        countLabel.depth=3;
        countLabel.text=freeSpinsCount.ToString();
        // The count label grows from 0.01 to full scale over one second while it bounces to
        // (-400,-8).
        countLabel.transform.localScale=Vector3.one*0.01f;
        TweenScale.Begin(countLabel.gameObject,1.0f,Vector3.one);

        TweenPosition.Begin(countLabel.gameObject,1.0f,new Vector3(-400,-8f,0)).method=UITweener.Method.BounceIn;

        // The controller is told last, once this digger's reveal has been set up.
        SnowBonusGameController.current.OnDiggerFinished(this);
    }

    void OnClick()
    {
        SnowBonusGameController.current.OnDiggerClick(this);
    }

}
