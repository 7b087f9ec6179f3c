/*
 * Builds each test screen in code and wires its fields as an editor scene would. Root makes a
 * screen's top object inactive, and the builder adds and fills components under it. It then
 * activates the object once, so those components wake with their fields already set. Root and
 * Timer each add an EventLog that prints every slot event. The three bonus-game builders first
 * make an active SlotGame with five reels outside the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out each screen's objects in code, as its scene would: objects stay inactive while their
/// fields are set, then are activated. Art, fonts and clips are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The position is set after parenting, so x and y are local to the parent; a null parent,
    /// allowed by ?., leaves a top-level object.
    /// </summary>
    static GameObject Child(string name,GameObject parent,float x=0,float y=0)
    {
        GameObject go=new GameObject(name);
        go.transform.parent=parent?.transform;
        go.transform.localPosition=new Vector3(x,y);
        return go;
    }

    static T Add<T>(GameObject parent,string name,float x=0,float y=0) where T:Component
    {
        return Child(name,parent,x,y).AddComponent<T>();
    }

    static GameObject Root(string name)
    {
        // Each call adds another EventLog, so two screens built in one run would print every event
        // twice.
        new GameObject("EventLog").AddComponent<EventLog>();
        GameObject root=new GameObject(name);
        // Components added while the root is inactive don't wake until the SetActive(true) at the
        // end of each builder.
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// Five reels 200 apart around x 0: -400, -200, 0, 200, 400.
    /// </summary>
    static UIReel[] Reels(GameObject parent)
    {
        UIReel[] reels=new UIReel[5];
        for(int i=0;i<reels.Length;i++)
            reels[i]=Add<UIReel>(parent,"Reel"+i,(i-2)*200);
        return reels;
    }

    /// <summary>
    /// The SlotGame lives outside the screen root and is active at once, so it wakes before
    /// free_spins and reels are set.
    /// </summary>
    static void Slot(int free_spins)
    {
        SlotGame slot=new GameObject("SlotGame").AddComponent<SlotGame>();
        slot.free_spins=free_spins;
        slot.reels=Reels(slot.gameObject);
    }

    /// <summary>
    /// Returns the label and hands the panel out through window, so a builder fills two fields in
    /// one call.
    /// </summary>
    static UILabel Window(GameObject root,string name,out UIPanel window,string text)
    {
        window=Add<UIPanel>(root,name);
        UILabel label=Add<UILabel>(window.gameObject,"Label");
        label.text=text;
        return label;
    }

    /// <summary>Delivers a click as NGUI would: only to an active object whose collider is on.</summary>
    public static bool Click(Component hit,string function="OnClick",Component target=null,object value=null)
    {
        // The checks run in order, so a missing component stops before gameObject is read; every
        // clicked object needs a collider.
        if(!hit||!hit.gameObject.activeInHierarchy||!hit.collider.enabled)
            return false;
        (target??hit).gameObject.SendMessage(function,value);
        return true;
    }

    /// <summary>
    /// Timer doesn't use Root, so it adds its own EventLog, and its object is active at once.
    /// </summary>
    public static TimerDailyBonus Timer(float seconds)
    {
        new GameObject("EventLog").AddComponent<EventLog>();
        TimerDailyBonus timer=new GameObject("TimerDailyBonus").AddComponent<TimerDailyBonus>();
        timer.seconds=seconds;
        return timer;
    }

    public static UIButtonLobbyCollectBonus LobbyButton()
    {
        // Collider and renderer are added before the button, so they're already there when the
        // button wakes.
        GameObject go=new GameObject("CollectBonusButton");
        go.AddComponent<BoxCollider>();
        go.AddComponent<Renderer>();
        return go.AddComponent<UIButtonLobbyCollectBonus>();
    }

    public static UIDailyBonusCollectButton Daily(int win_id,float[] prizes,string url)
    {
        // Prizes are static and keyed from 1, so prizes 100 250 become ids 1 and 2.
        DailyBonusScreen.win_id=win_id;
        DailyBonusScreen.prizes=new Dictionary<int,WheelPrize>();
        for(int i=0;i<prizes.Length;i++)
            DailyBonusScreen.prizes[i+1]=new WheelPrize{count=(int)prizes[i]};

        GameObject root=Root("DailyBonusScreen");
        DailyBonusScreen screen=root.AddComponent<DailyBonusScreen>();
        // One placeholder clip, one second long, serves all three sounds.
        screen.rotationAudioClip=screen.stopAudioClip=screen.collectBonusClip=new AudioClip{length=1};
        screen.flareController=Add<UIFlareController>(root,"Flares");
        screen.flareController.spinFlares=Child("SpinFlares",screen.flareController.gameObject);
        screen.flareController.winFlares=Child("WinFlares",screen.flareController.gameObject);
        screen.wheelTransform=Child("Wheel",root).transform;
        screen.labelPrizes=new UILabel[10];
        for(int i=0;i<10;i++)
        {
            screen.labelPrizes[i]=Add<UILabel>(screen.wheelTransform.gameObject,"Prize"+(i+1));
            screen.labelPrizes[i].text="?";
        }
        // The win window starts at y -800; Program prints its y to follow it.
        screen.winWindow=Child("WinWindow",root,0,-800).transform;
        screen.labelWin=Add<UILabel>(screen.winWindow.gameObject,"LabelWin");
        UIDailyBonusCollectButton collect=Add<UIDailyBonusCollectButton>(screen.winWindow.gameObject,"CollectButton");
        collect.gameObject.AddComponent<BoxCollider>();
        collect.bonusScreen=screen;
        // The GameServer sits under the root, so it wakes on activation with the stub server's url
        // already set.
        Add<GameServer>(root,"GameServer").url=url;
        Add<Transition>(root,"Transition");
        root.SetActive(true);
        return collect;
    }

    public static RedHatBousGame Baskets(int free_spins)
    {
        Slot(free_spins);
        GameObject root=Root("RedHatBousGame");
        root.AddComponent<UIPanel>();
        RedHatBousGame game=root.AddComponent<RedHatBousGame>();
        game.font=new Font();
        game.startWindow=Add<UIPanel>(root,"StartWindow");
        game.winLabel=Window(root,"FinishWindow",out game.finishWindow,"You won &value coins!");
        game.baskets=new RedHatBasketController[5];
        for(int i=0;i<5;i++)
        {
            GameObject b=Child("Basket"+i,root,(i-2)*250);
            b.AddComponent<UITexture>();
            game.baskets[i]=b.AddComponent<RedHatBasketController>();
            game.baskets[i]._collider=b.AddComponent<BoxCollider>();
            game.baskets[i].wraptexture=Add<UITexture>(b,"Wrap");
            game.baskets[i].prizetexture=Add<UITexture>(b,"Prize");
        }
        root.SetActive(true);
        return game;
    }

    public static SnowBonusGameController Diggers()
    {
        Slot(0);
        GameObject root=Root("SnowBonusGame");
        // The root's collider lets Click reach the game object itself.
        root.AddComponent<BoxCollider>();
        SnowBonusGameController game=root.AddComponent<SnowBonusGameController>();
        game.winLabelsFont=new Font();
        game.StartWindow=Add<UIPanel>(root,"StartWindow");
        game.labelWin=Window(root,"FinishWindow",out game.FinishWindow,"You won &value free spins!");
        for(int i=0;i<4;i++)
        {
            // Diggers stand at x -600 and y 300, 100, -100 and -300; each crystal is 1100 further
            // right, at x 500 under the root.
            GameObject d=Child("Digger"+i,root,-600,300-i*200);
            SnowDiggerController digger=d.AddComponent<SnowDiggerController>();
            digger._collider=d.AddComponent<BoxCollider>();
            digger.diggerSprite=Add<UISprite>(d,"Dwarf");
            digger.holeSprite=Add<UISprite>(d,"Hole");
            digger.crystalSprite=Add<UISprite>(d,"Crystal",1100);
            game.diggers.Add(digger);
        }
        root.SetActive(true);
        return game;
    }

    public static SpaceBonusGameController Asteroids()
    {
        Slot(0);
        GameObject root=Root("SpaceBonusGame");
        root.AddComponent<BoxCollider>();
        SpaceBonusGameController game=root.AddComponent<SpaceBonusGameController>();
        game.winLabelsFont=new Font();
        game.StartWindow=Add<UIPanel>(root,"StartWindow");
        game.labelWin=Window(root,"FinishWindow",out game.FinishWindow,"You won &value free spins!");
        game.spaceShip=Child("Ship",root,0,-400);
        game.shot=Child("Shot",game.spaceShip);
        game.asteroids=new GameObject[5];
        for(int i=0;i<5;i++)
        {
            // Asteroids sit at y 300 and x -500 to 500 in steps of 250, each with a collider for
            // Click.
            game.asteroids[i]=Add<UISprite>(root,"Asteroid"+i,(i-2)*250,300).gameObject;
            game.asteroids[i].AddComponent<BoxCollider>();
        }
        // UICamera's fields are static, so this camera serves every later click until another
        // screen replaces it.
        UICamera.currentCamera=Add<Camera>(root,"Camera");
        UICamera.currentCamera.gameObject.AddComponent<UICamera>();
        root.SetActive(true);
        return game;
    }

    public static MafiaBigAnimationController BigSymbols()
    {
        GameObject root=Root("BigSymbols");
        MafiaBigAnimationController controller=root.AddComponent<MafiaBigAnimationController>();
        controller.reels=Reels(root);
        // Only symbols 4 and 7 get animations: 4 lasts 2 s with max width 0, and 7 lasts 1.5 s
        // with max width 500.
        controller.animationInfo=new[]{BigSymbol(4,2.0f,0),BigSymbol(7,1.5f,500)};
        root.SetActive(true);
        return controller;
    }

    static BigAnimationInfo BigSymbol(int symbol_id,float time,int max_width)
    {
        // The prefab is an inactive template, as a prefab asset is never awake in a scene.
        GameObject prefab=new GameObject("BigSymbol"+symbol_id);
        prefab.SetActive(false);
        Add<BigAnimationMask>(prefab,"Mask");
        return new BigAnimationInfo{symbol_id=symbol_id,animationPrefab=prefab,animateTime=time,audioClip=new AudioClip{length=time},max_animation_width=max_width};
    }

    public static SpaceShotController Shot()
    {
        return new GameObject("Shot").AddComponent<SpaceShotController>();
    }

    public static U2DCameraResizer CameraResizer()
    {
        GameObject go=new GameObject("Camera");
        go.AddComponent<Camera>();
        return go.AddComponent<U2DCameraResizer>();
    }
}

/// <summary>Prints every slot event that the rest of the game receives.</summary>
public class EventLog:MonoBehaviour
{
    /// <summary>
    /// The delegates are kept so OnDestroy removes the exact ones that were added; a new lambda
    /// wouldn't match.
    /// </summary>
    Dictionary<ESlotEvent,Action<EventMessage>> handlers=new Dictionary<ESlotEvent,Action<EventMessage>>();

    void Awake()
    {
        foreach(ESlotEvent e in Enum.GetValues(typeof(ESlotEvent)))
        {
            // Each pass captures its own e, so every handler logs the event it was added for.
            handlers[e]=m=>Record(e,m);
            EventAggregator.AddListener(e,handlers[e]);
        }
    }

    void OnDestroy()
    {
        foreach(KeyValuePair<ESlotEvent,Action<EventMessage>> h in handlers)
            EventAggregator.RemoveListener(h.Key,h.Value);
    }

    void Record(ESlotEvent e,EventMessage message)
    {
        string text=e.ToString();
        // Only finish-bonus and spin messages add details, as in 'SlotEventSpin reels 0,1,2,3,4';
        // others print the name alone.
        if(message is MessageFinishBonusGame finish)
            text+=" "+finish.selected_id;
        if(message is MessageSpin spin)
            text+=" reels "+string.Join(",",spin.reels);
        Console.WriteLine("  event: "+text);
    }
}
