/*
 * Runs one scripted scenario picked by the first argument and prints what the screen holds after
 * each step. Each scenario builds its objects through Scenes and takes one 1/60 s step before
 * driving them. It then alternates clicks, sent messages or direct calls with Engine.Run waits.
 * Clicks go through Scenes.Click, so a printed false means the target was gone, inactive or had
 * its collider off.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for one screen. It lays the screen out, makes the calls and
/// clicks that the rest of the game and the screen's buttons would make, runs frames until each
/// step is over, and prints what the screen shows.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Every argument after the scenario name is parsed as a float except the word collected,
        // wherever it stands, so 'daily 2 100 250 collected' gives n = [2, 100, 250]. A word that
        // isn't a number throws FormatException, and parsing follows the current culture.
        float[] n=args.Skip(1).Where(a=>a!="collected").Select(float.Parse).ToArray();
        switch(args.FirstOrDefault())
        {
            case "lobby": Lobby(n[0]); break;
            // For daily, n[0] is the 1-based id of the winning prize and the rest are the prize
            // amounts in id order.
            case "daily": Daily((int)n[0],n.Skip(1).ToArray(),args.Contains("collected")); break;
            // For baskets the layout is pick, five counts, free spins: 'baskets 2 10 20 30 40 50
            // 3' picks basket 2 of counts 10,20,30,40,50 with 3 free spins, and fewer than seven
            // numbers throws at n[6].
            case "baskets": Baskets((int)n[0],Counts(n,5),(int)n[6]); break;
            case "diggers": Diggers((int)n[0],Counts(n,4)); break;
            case "asteroids": Asteroids((int)n[0],Counts(n,5)); break;
            case "bigsymbol": BigSymbol((int)n[0],(int)n[1],(int)n[2]); break;
            case "shot": Shot(n[0],n[1],n[2]); break;
            case "camera": CameraViewport((int)n[0],(int)n[1],n[2]); break;
            default: Console.WriteLine("usage: see README.md"); return 1;
        }
        return 0;
    }

    /// <summary>
    /// Joins up to count values after n[0] with commas for splicing into JSON text; a short n just
    /// gives fewer values.
    /// </summary>
    static string Counts(float[] n,int count)
    {
        return string.Join(",",n.Skip(1).Take(count));
    }

    public static string Label(Component c)
    {
        UILabel l=c.GetComponentInChildren<UILabel>();
        // ' (green)' is added only for a color exactly equal to Color.green; with no label at all
        // the result is '-'.
        return l?l.text+(l.color.Equals(Color.green)?" (green)":""):"-";
    }

    static void Lobby(float seconds)
    {
        Scenes.Timer(seconds);
        UIButtonLobbyCollectBonus button=Scenes.LobbyButton();
        Engine.Run(1/60f);
        Console.WriteLine("timer running: button collider "+button.collider.enabled+", renderer "+button.renderer.enabled+"; click reaches it: "+Scenes.Click(button));
        Engine.Run(seconds);
        Console.WriteLine("timer over: button collider "+button.collider.enabled+", renderer "+button.renderer.enabled);
        Console.WriteLine("click reaches it: "+Scenes.Click(button));
        Console.WriteLine("second click reaches it: "+Scenes.Click(button));
    }

    static void Daily(int win_id,float[] prizes,bool collected)
    {
        // The prize given to StubGameServer is prizes[win_id-1], or 0 for an id outside
        // 1..prizes.Length, so win_id 2 with prizes 100 250 300 gives 250.
        StubGameServer server=new StubGameServer(1000,win_id>0&&win_id<=prizes.Length?(int)prizes[win_id-1]:0);
        server.collected=collected;
        Console.WriteLine("game server at "+server.url+", player coins "+server.coins+(collected?", paid today already":""));
        UIDailyBonusCollectButton collect=Scenes.Daily(win_id,prizes,server.url);
        DailyBonusScreen screen=collect.bonusScreen;
        Engine.Run(1/60f);
        Console.WriteLine("prizes: "+string.Join(" ",screen.labelPrizes.Select(l=>l.text))+"; transition shown: "+Transition.current.gameObject.activeSelf);
        screen.Spin();
        Engine.Run(1/60f);
        Console.WriteLine("spinning: spin flares "+screen.flareController.spinFlares.activeSelf+", win flares "+screen.flareController.winFlares.activeSelf);
        Engine.Run(3.7f);
        Console.WriteLine("wheel stopped at "+screen.wheelTransform.rotation.eulerAngles.z+" degrees; win flares "+screen.flareController.winFlares.activeSelf+"; win label "+screen.labelWin.text+"; win window y "+screen.winWindow.localPosition.y);
        Console.WriteLine("collect clicked: "+Scenes.Click(collect));
        Engine.Run(1f);
        // 'not updated' is printed while Player.fields has no coins key, and a null
        // loadedLevelName prints none.
        Console.WriteLine("player coins: "+(Player.fields.ContainsKey("coins")?Player.fields["coins"].ToString():"not updated")+"; win window y "+screen.winWindow.localPosition.y+"; transition shown: "+Transition.current.gameObject.activeSelf+"; level loaded: "+(Application.loadedLevelName??"none"));
    }

    static void Baskets(int pick,string counts,int free_spins)
    {
        RedHatBousGame game=Scenes.Baskets(free_spins);
        Engine.Run(1/60f);
        // Counts arrive as an object such as {"array":[10,20,30,40,50]}; SendMessage calls
        // InitBonusGame on every script of the game object.
        game.gameObject.SendMessage("InitBonusGame",new JSON("{\"array\":["+counts+"]}"));
        // This pick comes before StartGame, so its result shows whether baskets take clicks that
        // early.
        Console.WriteLine("pick before start reaches a basket: "+Scenes.Click(game.baskets[pick],"OnBasketClick"));
        game.StartGame();
        Engine.Run(0.7f);
        Console.WriteLine("picked basket "+pick+": "+Scenes.Click(game.baskets[pick],"OnBasketClick"));
        Engine.Run(5f);
        Console.WriteLine("baskets: "+string.Join(" | ",game.baskets.Select(Label))+"; finish window shown: "+game.finishWindow.gameObject.activeSelf+"; "+game.winLabel.text);
        game.FinishGame();
        Engine.Run(1.1f);
        // !game turns true once the object is destroyed, as Unity's bool test treats a destroyed
        // object as null.
        Console.WriteLine("game closed: "+!game);
    }

    static void Diggers(int pick,string counts)
    {
        SnowBonusGameController game=Scenes.Diggers();
        SnowDiggerController[] diggers=game.diggers.ToArray();
        Engine.Run(1/60f);
        game.gameObject.SendMessage("InitBonusGame",new JSON("{\"win_items\":["+counts+"]}"));
        // The result of this early click isn't printed; the dwarf's x after 0.5 s shows whether it
        // reacted.
        Scenes.Click(diggers[pick]);
        Engine.Run(0.5f);
        Console.WriteLine("pick before start: digger moved to x "+diggers[pick].diggerSprite.transform.localPosition.x);
        game.OnStartDigGame();
        Engine.Run(0.7f);
        Console.WriteLine("picked digger "+pick+": "+Scenes.Click(diggers[pick]));
        Engine.Run(7f);
        Console.WriteLine("diggers: "+string.Join(" | ",diggers.Select(d=>Label(d.crystalSprite)+(d.holeSprite.color.Equals(Color.white)?"":" (green hole)")))+"; finish window shown: "+game.FinishWindow.gameObject.activeSelf+"; "+game.labelWin.text);
        game.FinishBonusGame();
        Engine.Run(1.1f);
        Console.WriteLine("game closed: "+!game);
    }

    static void Asteroids(int pick,string counts)
    {
        SpaceBonusGameController game=Scenes.Asteroids();
        Engine.Run(1/60f);
        game.gameObject.SendMessage("InitBonusGame",new JSON("{\"array\":["+counts+"]}"));
        game.OnClickStartGame();
        Engine.Run(0.7f);
        // The touch is placed at the screen's vertical middle and 400 px right of centre; the
        // click then goes to the game root, whose collider Scenes added.
        UICamera.currentTouch.pos=new Vector2(Screen.width*0.5f+400,Screen.height*0.5f);
        Scenes.Click(game);
        Engine.Run(0.5f);
        Console.WriteLine("click on empty space: ship turned to "+game.spaceShip.transform.rotation.eulerAngles.z.ToString("0")+" degrees, shot fired: "+(game.shot.transform.parent!=game.spaceShip.transform));
        // The hit test uses the asteroid's transform, but OnAsteroidClick is sent to the game with
        // the asteroid object as its value.
        Scenes.Click(game.asteroids[pick].transform,"OnAsteroidClick",game,game.asteroids[pick]);
        Engine.Run(0.2f);
        // A second pick on the next asteroid, with index 4 wrapping to 0, comes 0.2 s after the
        // first and before the long wait.
        Scenes.Click(game.asteroids[(pick+1)%5].transform,"OnAsteroidClick",game,game.asteroids[(pick+1)%5]);
        Engine.Run(4.5f);
        Console.WriteLine("shot asteroid "+pick+": ship turned to "+game.spaceShip.transform.rotation.eulerAngles.z+" degrees; asteroids: "+string.Join(" | ",game.asteroids.Select(a=>Label(a.transform)))+"; finish window shown: "+game.FinishWindow.gameObject.activeSelf+"; "+game.labelWin.text);
        game.OnClickFinishBonusGame();
        Engine.Run(1.1f);
        Console.WriteLine("game closed: "+!game);
    }

    static void BigSymbol(int symbol_id,int start,int width)
    {
        MafiaBigAnimationController controller=Scenes.BigSymbols();
        Engine.Run(1/60f);
        Console.WriteLine("animation time of symbol "+symbol_id+": "+BigAnimationController.GetAnimationTime(symbol_id));
        EventAggregator.CallEvent(ESlotEvent.SlotEventHighlightBigSymbolStart,new MessageHightLightBigSymbols{symbol_id=symbol_id,startReelId=start,width=width});
        Engine.Run(0.7f);
        BigAnimationMask mask=controller.GetComponentInChildren<BigAnimationMask>();
        // Only an active mask under the controller is found, since GetComponentInChildren skips
        // inactive objects; no mask prints 'no animation'.
        Console.WriteLine(mask?"animation at "+controller.activePrefabInstance.transform.localPosition+", mask width "+mask.transform.localScale.x:"no animation");
        EventAggregator.CallEvent(ESlotEvent.SlotEventHighlightBigSymbolFinish);
        Engine.Run(0.7f);
        Console.WriteLine("after finish: "+(controller.GetComponentInChildren<BigAnimationMask>()?"animation still shown":"animation gone"));
    }

    static void Shot(float x,float y,float seconds)
    {
        SpaceShotController shot=Scenes.Shot();
        shot.Go(new Vector3(x,y));
        Engine.Run(seconds);
        Console.WriteLine("shot at "+shot.transform.position+" after "+seconds+" s");
    }

    static void CameraViewport(int width,int height,float scale)
    {
        Screen.SetResolution(width,height,false);
        U2DCameraResizer resizer=Scenes.CameraResizer();
        resizer.scale=scale;
        Engine.Run(1/60f);
        Console.WriteLine("camera rect "+resizer.m_camera.rect);
    }
}
