/*
 * Runs a shoot-an-asteroid bonus game. The ship turns toward clicks, and the first asteroid
 * clicked becomes the pick: it is shot after half a second and blown up in a timed sprite
 * sequence. Its free-spin count is shown, then the counts of the other asteroids, and two seconds
 * later the finish window. OnClickFinishBonusGame reports the picked index and fades the dialog
 * out, and OnDestroy then locks buttons and fires a spin. SpaceShotController moves an object
 * steadily toward a far point along a direction.
 */
using System.Collections;
using UnityEngine;

public class SpaceBonusGameController : UIDialogBase
{
    public UIPanel StartWindow,FinishWindow;
    public UILabel labelWin;
    public Font winLabelsFont;

    public GameObject spaceShip;
    public GameObject shot;

    public GameObject[] asteroids=new GameObject[0];

    /// <summary>
    /// These are defaults for five asteroids; InitBonusGame replaces them, and entries are matched
    /// to asteroids by index.
    /// </summary>
    int[] free_spins_count=new int[]{1,2,3,4,5};

    GameObject target;

    int selected_id;

    Vector3 shipDirection=Vector3.zero;
    /// <summary>
    /// Set false on the first asteroid click and never set back, so only one asteroid can be picked
    /// and later clicks no longer turn the ship.
    /// </summary>
    bool canShot=true;

    void Awake()
    {
        TweenAlpha.Begin(StartWindow.gameObject,0.8f,1.0f);
    }

	void Start () 
	{
        FinishWindow.alpha=1.0f;
        FinishWindow.gameObject.SetActive(false);

        // Gives the ship a direction to face before the first click.
        RotateTo(new Vector3(0,0.3f,0));
	}

    public void OnClickStartGame()
    {
        TweenAlpha.Begin(StartWindow.gameObject,0.5f,0.0f);
        Destroy(StartWindow.gameObject,0.6f);
    }

    public void InitBonusGame(JSON json)
    {
        free_spins_count=json.ToArray<int>("array");
    }

    public void OnClick()
    {
        if(!canShot)
            return;
        
        // The touch's screen position becomes a world point, so it can be measured against the
        // ship's world position.
        RotateTo(UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos));
    }

    void RotateTo(Vector3 dir)
    {
        shipDirection=dir-spaceShip.transform.position;
    }

    void Update()
    {
        // Slerp clamps its factor at 1. At 60 fps, 20*deltaTime is about 0.33 of the remaining
        // turn per frame, and at 20 fps or below the ship snaps to the direction.
        spaceShip.transform.rotation=Quaternion.Slerp(spaceShip.transform.rotation,Quaternion.LookRotation(shipDirection,Vector3.right), 20*Time.deltaTime);
    }

    public void OnAsteroidClick(GameObject sender)
    {
        if(!canShot)
            return;
        
        canShot=false;

        selected_id=System.Array.IndexOf(asteroids,sender);
        target=sender;
        RotateTo(sender.transform.position);
        StartCoroutine(WaitAndShot());
    }

    IEnumerator WaitAndShot()
    {
        // The half second lets the ship turn toward the target before the shot starts.
        yield return new WaitForSeconds(0.5f);
        ShotTo();
    }

    void ShotTo()
    {
        // With the shot parented to the asteroid, tweening its local position to zero lands it on
        // the asteroid's origin even if the asteroid moves.
        shot.transform.parent=target.transform;
        TweenPosition.Begin(shot,0.5f,Vector3.zero,null).onFinishAction=OnShotEnd;
    }

    void OnShotEnd()
    {
        // The shot object is destroyed after a single use, and canShot keeps ShotTo from running
        // again.
        Destroy(shot);
        StartCoroutine(BadaBoom());
    }

    private IEnumerator BadaBoom()
    {
        UISprite asteroid=target.GetComponent<UISprite>();
        UISprite boomSprite1=CreateBoomSprite(asteroid,"mg_bam_01",Vector3.one*0.5f,0.3f);
        TweenScale.Begin(boomSprite1.gameObject,0.2f,Vector3.one*2.0f);
        yield return new WaitForSeconds(0.2f);

        // A zero size hides the asteroid image beneath the blast frames that follow.
        asteroid.SetDimensions(0,0);
        CreateBoomSprite(asteroid,"mg_bam_02",Vector3.one*2,0.2f);

        yield return new WaitForSeconds(0.1f);
        CreateBoomSprite(asteroid,"mg_bam_03",Vector3.one*2,0.2f);

        yield return new WaitForSeconds(0.1f);
        CreateBoomSprite(asteroid,"mg_bam_04",Vector3.one*2,0.2f);


        yield return new WaitForSeconds(0.3f);
        // Counted from the shot's arrival: 0.2 s to the hide, 0.1 and 0.1 to the next two frames,
        // 0.3 to the picked count, 0.5 more to the other counts and 2 to the finish window, 3.2
        // seconds in all.
        ShowFreeSpinsCount(target,free_spins_count[selected_id],true);

        yield return new WaitForSeconds(0.5f);
        for(int i=0;i<asteroids.Length;i++)
        {
            if(i!=selected_id)
            ShowFreeSpinsCount(asteroids[i],free_spins_count[i],false);
        }

        StartCoroutine(WaitAndShowFinishWindow());
    }

    UISprite CreateBoomSprite(UISprite parent,string spr_name,Vector3 scale,float time)
    {
        UISprite boomSpr=parent.gameObject.AddChild<UISprite>();
        // The blast sprite sits one depth above the asteroid so it draws on top. It fades to zero
        // over time and remains as an invisible child.
        boomSpr.depth=parent.depth+1;
        boomSpr.atlas=parent.atlas;
        boomSpr.spriteName=spr_name;
        boomSpr.transform.localScale=scale;

        TweenAlpha.Begin(boomSpr.gameObject,time,0);

        return boomSpr;
    }

    private void ShowFreeSpinsCount(GameObject go,int free_count,bool is_win)
    {
        UILabel l=NGUITools.AddWidget<UILabel>(go);
        l.trueTypeFont=winLabelsFont;
        l.text=free_count.ToString();
        l.fontSize=is_win?100:80;
        l.SetDimensions(200,100);
        l.color=is_win?Color.green:Color.white;
        l.effectStyle=UILabel.Effect.Shadow;
        l.effectDistance=new Vector2(3,3);
        l.alpha=0;

        // Labels start fully transparent and fade in over 0.3 seconds.
        TweenAlpha.Begin(l.gameObject,0.3f,1.0f);
    }

    IEnumerator WaitAndShowFinishWindow()
    {
        yield return new WaitForSeconds(2.0f);
        // &value is replaced in the label itself, so it can be filled only once.
        labelWin.text=labelWin.text.Replace("&value",free_spins_count[selected_id].ToString());
        FinishWindow.gameObject.SetActive(true);
        TweenAlpha.Begin(FinishWindow.gameObject,0.5f,1.0f);
    }

    public void OnClickFinishBonusGame()
    {
        EventAggregator.CallEvent(ESlotEvent.SlotEventFinishBonusGame,new MessageFinishBonusGame(selected_id));
        EventAggregator.CallEvent(ESlotEvent.QueueEventResume);
        EventAggregator.ClearQueue();

        TweenAlpha.Begin(FinishWindow.gameObject,0.5f,0.0f);
        Destroy(FinishWindow.gameObject,0.6f);
       
        TweenAlpha t=TweenAlpha.Begin(gameObject,0.5f,0.0f);
        t.delay=0.5f;
        // The dialog is destroyed after 1 second, since its fade waits 0.5 seconds and lasts 0.5.
        Destroy(gameObject,1.0f);

    }

    void OnDestroy()
    {	
		EventAggregator.CallEvent(ESlotEvent.SlotEventLockSpinButton);
		EventAggregator.CallEvent(ESlotEvent.SlotEventLockButtons);
		EventAggregator.CallEvent(ESlotEvent.SlotEventSpin);
			EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation);
    }

    public override void OnBackClick()
    {
    }
}


public class SpaceShotController:MonoBehaviour
{
    bool started=false;
    Vector3 target;

    public void Go(Vector3 direction)
    {
        // The target is the direction times 1000, so the object keeps moving along that line.
        // MoveTowards covers 10 units per second and stops once it reaches the target.
        target=direction*1000f;
        started=true;
    }

    void Update()
    {
        if(!started)
            return;

        transform.position=Vector3.MoveTowards(transform.position,target,Time.deltaTime*10);
    }
}
