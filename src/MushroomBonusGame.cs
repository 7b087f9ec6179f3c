/*
 * Runs a pick-one-basket bonus game. InitBonusGame gives each basket its coin count and StartGame
 * unlocks the baskets. A click locks every basket and starts a timed coroutine that reveals the
 * chosen basket, then the others, then the finish window. FinishGame reports the picked index,
 * resumes and clears the event queue and fades the game out; OnDestroy then starts the next spin
 * when free spins remain. Baskets reach the game through its static instance.
 */
using System.Collections;
using UnityEngine;

public class RedHatBasketController:MonoBehaviour
{
    public BoxCollider _collider;
    public UITexture wraptexture;
    public UITexture prizetexture;
    int coins_count;

    // Use this for initialization
    void Start ()
    {
    
    }

    public void Init(int count)
    {
        coins_count=count;
        // Baskets start locked, and StartGame unlocks them.
        LockBasket(true);
    }

    public void OnBasketClick()
    {
        RedHatBousGame.instance.OnClickBasket(this);
    }

    public void LockBasket(bool _lock)
    {
        _collider.enabled=!_lock;
    }

    public void AnimateWin(bool win)
    {
        TweenAlpha.Begin(wraptexture.gameObject,0.5f,0);
        StartWinLabel(win);
    }

    void StartWinLabel(bool win)
    {
        // The label starts 1 pixel tall, and TweenHeight grows it over one second to 120 for the
        // picked basket or 100 for the others; the same value sets the font size.
        int height=win?120:100;
        UILabel l=gameObject.AddChild<UILabel>();
        l.transform.localPosition=new Vector3(0,0,-1);
        l.text=coins_count.ToString();
        l.trueTypeFont=RedHatBousGame.instance.font;
        l.fontSize=height;
        l.color=win?Color.green:Color.white;
        l.SetDimensions(400,1);
        l.effectStyle=UILabel.Effect.Shadow;
        l.alpha=1.0f;
   
        TweenHeight.Begin(l,1.0f,height);

    }
}

public class RedHatBousGame:MonoBehaviour
{
    public Font font;
    public static RedHatBousGame instance;
    public RedHatBasketController[] baskets;
    public UIPanel startWindow,finishWindow;
    public UILabel winLabel;
    int[] win_count=new int[5];
    int selected_id=-1;
    
    public void InitBonusGame(JSON json)
    {
        // The array needs at least five entries and baskets needs five elements. win_count[i]
        // belongs to baskets[i], and the index reported by FinishGame follows that order.
        win_count=json.ToArray<int>("array");

        for(int i=0;i<5;i++)
        {
            baskets[i].Init(win_count[i]);
        }
    }

    void Awake()
    {
        instance=this;
		// The panel starts almost transparent and fades to full over 0.8 seconds.
		GetComponent<UIPanel>().alpha=0.1f;
        TweenAlpha.Begin(gameObject,0.8f,1f);
    }

    void Start()
    {
        finishWindow.alpha=1.0f;
        finishWindow.gameObject.SetActive(false);

        startWindow.alpha=0;
        TweenAlpha.Begin(startWindow.gameObject,0.5f,1.0f);
    }

    public void StartGame()
    {
        TweenAlpha.Begin(startWindow.gameObject,0.5f,0.0f);
        // The 0.6 second delay lets the 0.5 second fade finish before the window is destroyed.
        Destroy(startWindow.gameObject,0.6f);

        foreach(RedHatBasketController b in baskets)
        {
            b.LockBasket(false);
            b.gameObject.GetComponent<UITexture>().color=Color.white;
        }
    }


    public void OnClickBasket(RedHatBasketController sender)
    {
        // Every basket is locked before the coroutine starts, so only the first click counts.
        selected_id=System.Array.IndexOf(baskets,sender);
        foreach(RedHatBasketController b in baskets)
            b.LockBasket(true);

        StartCoroutine(GameProcess(sender));
    }

    IEnumerator GameProcess(RedHatBasketController sender)
    {
        yield return new WaitForSeconds(0.5f);
        sender.AnimateWin(true);

        yield return new WaitForSeconds(1f);
        foreach(RedHatBasketController basket in baskets)
        {
            if(basket!=sender)
            {
                basket.AnimateWin(false);
            }
        }

        yield return new WaitForSeconds(3f);
        // The finish window appears 4.5 seconds after the click: 0.5 before the pick is revealed,
        // 1 before the others and 3 before this. The &value placeholder is replaced in the label
        // itself, so it can be filled only once.
        winLabel.text=winLabel.text.Replace("&value",win_count[selected_id].ToString());
        finishWindow.gameObject.SetActive(true);


    }

    public void FinishGame()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventFinishBonusGame,new MessageFinishBonusGame(selected_id));
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume);
        // Both branches clear the queue. Buttons are unlocked and spinning allowed only when no
        // free spins remain, because otherwise OnDestroy starts the next spin.
        if(SlotGame.current.free_spins>0)
        {
            EventAggregator.ClearQueue();
        }
        else
        {
            EventAggregator.ClearQueue();
            EventAggregator.CallEvent(ESlotEvent.SlotEventUnlockButtons);
            EventAggregator.CallEvent(ESlotEvent.SlotEventCanSpin);
        }

        TweenAlpha.Begin(finishWindow.gameObject,0.5f,0.0f);
        Destroy(finishWindow.gameObject,0.6f);
       
        TweenAlpha t=TweenAlpha.Begin(gameObject,0.5f,0.0f);
        t.delay=0.5f;
        // The object is destroyed after 1 second, since its fade waits 0.5 seconds and lasts 0.5.
        Destroy(gameObject,1.0f);
    }

    void OnDestroy()
    {	
		
        // OnDestroy runs however the object is destroyed, so any destroy with free spins left
        // fires a spin.
        if(SlotGame.current.free_spins>0)
        {
			EventAggregator.CallEvent(ESlotEvent.SlotEventLockSpinButton);
			EventAggregator.CallEvent(ESlotEvent.SlotEventLockButtons);
			MessageSpin mes=new MessageSpin(new int[0]);
            mes.reels=SlotGame.current.GetReelsForSpin();
			EventAggregator.CallEvent(ESlotEvent.SlotEventSpin,mes);
            EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation);
        }
    }
}
