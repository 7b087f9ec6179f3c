/*
 * Keeps a lookup from symbol id to big-symbol animation settings and listens for the highlight
 * start and finish events so that subclasses can play those animations. Start fills the lookup
 * from the inspector array. The instance that woke last is kept statically, so GetAnimationTime
 * answers for that one only, and it returns 0 when there is no instance or the id is unknown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BigAnimationController:MonoBehaviour
{
    public UIReel[] reels;

    public BigAnimationInfo[] animationInfo;
    
    static BigAnimationController instance;

    public GameObject activePrefabInstance;

    public static float GetAnimationTime(int symbol_id)
    {
        if(instance && instance.anim_dict.ContainsKey(symbol_id))
        {
            return instance.anim_dict[symbol_id].animateTime;
        }

        return 0;
    }

    /// <summary>
    /// Start replaces this dictionary, so it holds entries only after Start has run; until then
    /// GetAnimationTime returns 0.
    /// </summary>
    public Dictionary<int,BigAnimationInfo> anim_dict=new Dictionary<int, BigAnimationInfo>();


    void Awake()
    {
        instance=this;
        // These listeners are removed in OnDestroy, and the two pairs must stay matched so that a
        // destroyed controller is not called.
        EventAggregator.AddListener(ESlotEvent.SlotEventHighlightBigSymbolStart,OnAnimateBigSymbol);
        EventAggregator.AddListener(ESlotEvent.SlotEventHighlightBigSymbolFinish,OnAnimateBigSymbolFinish);
    }

    void OnDestroy()
    {
        EventAggregator.RemoveListener(ESlotEvent.SlotEventHighlightBigSymbolStart,OnAnimateBigSymbol);
        EventAggregator.RemoveListener(ESlotEvent.SlotEventHighlightBigSymbolFinish,OnAnimateBigSymbolFinish);
    }

    // Use this for initialization
    void Start () 
	{
        anim_dict=new Dictionary<int, BigAnimationInfo>();

        foreach (BigAnimationInfo info in animationInfo)
        {
            // Add throws on a repeated symbol_id, so each entry must use its own id.
            anim_dict.Add(info.symbol_id,info);
        }

        // Symbol 0 shares the settings of symbol 4, and this indexer throws if no entry with id 4
        // was added.
        anim_dict[0]=anim_dict[4];
	}

    public virtual void OnAnimateBigSymbol(EventMessage mes)
    {

    }
	

    public virtual void OnAnimateBigSymbolFinish(EventMessage mes)
    {

    }

}
[Serializable]
public class BigAnimationInfo
{
    public int symbol_id;
    public GameObject animationPrefab;
    public float animateTime;
    public AudioClip audioClip;
    public int max_animation_width;
}
