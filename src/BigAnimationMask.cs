/*
 * Grows an object's x scale from almost nothing to a given width over half a second, and on
 * request shrinks it back to zero and reports when the shrink ends.
 */
using UnityEngine;
using System;

public class BigAnimationMask:MonoBehaviour
{
    float max_width;

    void Awake()
    {
        // FadeIn must be called before Start reads max_width; otherwise the opening tween runs
        // from 0 to 0.
        Vector3 new_scale=transform.localScale;
        new_scale.x=0.01f;
        transform.localScale=new_scale;
    }

    void Start()
    {
        TweenValue.Begin(gameObject,0.5f,0,max_width,SetWidth);
    }

    public void FadeIn(float max_width)
    {
        this.max_width=max_width;
    }

    public void FadeOut(Action on_finished)
    {
        TweenValue.Begin(gameObject,0.5f,max_width,0,SetWidth).onFinishAction=on_finished;
    }

    void SetWidth(float val)
    {
        Vector3 new_scale=transform.localScale;
        new_scale.x=val;
        transform.localScale=new_scale;
    }
}
