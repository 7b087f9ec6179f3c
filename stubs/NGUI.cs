// Stand-in for the NGUI toolkit (not NGUI): a small working replacement of the widgets and tweens
// that the game's scripts call. Nothing is drawn; the tweens move their values each frame.
using System;
using UnityEngine;

public class UIRect:MonoBehaviour
{
    public float alpha=1f;
}

public class UIWidget:UIRect
{
    public Color color=Color.white;
    public int depth;
    public int width=100;
    public int height=100;

    public void SetDimensions(int w,int h)
    {
        width=w;
        height=h;
    }
}

public class UILabel:UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
    }

    public string text="";
    public Font trueTypeFont;
    public int fontSize;
    public Effect effectStyle;
    public Vector2 effectDistance;
}

public class UISprite:UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture:UIWidget
{
}

public class UIPanel:UIRect
{
}

public class UIAtlas:MonoBehaviour
{
}

public class UISpriteAnimation:MonoBehaviour
{
    public int framesPerSecond;
    public string namePrefix;
}

/// <summary>The host sets the camera and the touch that a click came from.</summary>
public class UICamera:MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static Camera currentCamera;
    public static MouseOrTouch currentTouch=new MouseOrTouch();
}

public static class NGUITools
{
    /// <summary>
    /// Unlike NGUI's AddChild, which also resets local rotation and scale and copies the parent's
    /// layer, this stub sets only the parent and a zero position.
    /// </summary>
    public static T AddChild<T>(this GameObject parent) where T:Component
    {
        GameObject go=new GameObject(typeof(T).Name);
        go.transform.parent=parent.transform;
        go.transform.localPosition=Vector3.zero;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// NGUI's AddWidget also gives the new widget a depth above the widgets already under go; here
    /// depth stays 0.
    /// </summary>
    public static T AddWidget<T>(GameObject go) where T:UIWidget
    {
        return go.AddChild<T>();
    }
}

public abstract class UITweener:MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseOut,
        BounceIn,
    }

    public float duration=1f;
    public float delay;
    public Method method;
    public Action onFinishAction;
    float elapsed;

    /// <summary>Reuses and restarts the tween of this type on the object.</summary>
    protected static T Begin<T>(GameObject go,float duration) where T:UITweener
    {
        // In NGUI, Begin with a zero or negative duration applies the end value and disables the
        // tween at once; here that happens only on the next Update. This stub also plays each
        // tween once, with no loop or ping-pong style.
        T tween=go.GetComponent<T>()??go.AddComponent<T>();
        tween.duration=duration;
        tween.elapsed=0;
        tween.enabled=true;
        tween.onFinishAction=null;
        return tween;
    }

    void Update()
    {
        elapsed+=Time.deltaTime;
        if(elapsed<delay)
            return;
        float t=duration>0?Math.Min(1f,(elapsed-delay)/duration):1f;
        float factor=t;
        if(method==Method.EaseOut)
            factor=(float)Math.Sin(t*Math.PI*0.5);
        else if(method==Method.BounceIn)
            factor=1f-(float)Math.Abs(Math.Cos(t*Math.PI*2.5))*(1f-t);
        // from*(1-f)+to*f gives the end value exactly when f is 1.
        OnUpdate(factor);
        if(t<1f)
            return;
        enabled=false;
        onFinishAction?.Invoke();
    }

    protected abstract void OnUpdate(float f);
}

public class TweenAlpha:UITweener
{
    public float from,to;

    public static TweenAlpha Begin(GameObject go,float duration,float alpha)
    {
        TweenAlpha tween=Begin<TweenAlpha>(go,duration);
        UIRect rect=go.GetComponent<UIRect>();
        tween.from=rect?rect.alpha:1f;
        tween.to=alpha;
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        UIRect rect=GetComponent<UIRect>();
        if(rect)
            rect.alpha=from*(1-f)+to*f;
    }
}

public class TweenPosition:UITweener
{
    public Vector3 from,to;

    public static TweenPosition Begin(GameObject go,float duration,Vector3 pos,Action onFinished=null)
    {
        TweenPosition tween=Begin<TweenPosition>(go,duration);
        tween.from=go.transform.localPosition;
        tween.to=pos;
        tween.onFinishAction=onFinished;
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        transform.localPosition=from*(1-f)+to*f;
    }
}

/// <summary>from and to are Euler angles in degrees, so whole turns are kept.</summary>
public class TweenRotation:UITweener
{
    public Vector3 from,to;

    public static TweenRotation Begin(GameObject go,float duration,Quaternion rot)
    {
        TweenRotation tween=Begin<TweenRotation>(go,duration);
        tween.from=go.transform.rotation.eulerAngles;
        tween.to=rot.eulerAngles;
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        transform.rotation=Quaternion.Euler(from*(1-f)+to*f);
    }
}

public class TweenScale:UITweener
{
    public Vector3 from,to;

    public static TweenScale Begin(GameObject go,float duration,Vector3 scale)
    {
        TweenScale tween=Begin<TweenScale>(go,duration);
        tween.from=go.transform.localScale;
        tween.to=scale;
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        transform.localScale=from*(1-f)+to*f;
    }
}

public class TweenWidth:UITweener
{
    public int from,to;

    public static TweenWidth Begin(UIWidget widget,float duration,int width)
    {
        TweenWidth tween=Begin<TweenWidth>(widget.gameObject,duration);
        tween.from=widget.width;
        tween.to=width;
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        GetComponent<UIWidget>().width=(int)Math.Round(from*(1-f)+to*f);
    }
}

public class TweenHeight:UITweener
{
    public int from,to;

    public static TweenHeight Begin(UIWidget widget,float duration,int height)
    {
        TweenHeight tween=Begin<TweenHeight>(widget.gameObject,duration);
        tween.from=widget.height;
        tween.to=height;
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        GetComponent<UIWidget>().height=(int)Math.Round(from*(1-f)+to*f);
    }
}

public class TweenValue:UITweener
{
    public float from,to;
    public Action<float> onValue;

    public static TweenValue Begin(GameObject go,float duration,float from,float to,Action<float> onValue)
    {
        TweenValue tween=Begin<TweenValue>(go,duration);
        tween.from=from;
        tween.to=to;
        tween.onValue=onValue;
        return tween;
    }

    protected override void OnUpdate(float f)
    {
        onValue(from*(1-f)+to*f);
    }
}
