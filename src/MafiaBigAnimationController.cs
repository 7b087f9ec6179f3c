/*
 * Plays a big-symbol animation across a run of reels. On the start event it places the symbol's
 * prefab midway between the first and last covered reel, caps the reveal width and opens the mask
 * found under this controller. On the finish event it closes the mask and then destroys the
 * prefab. currentMask and activePrefabInstance hold the animation in progress between those two
 * events.
 */
using UnityEngine;

public class MafiaBigAnimationController:BigAnimationController {
    BigAnimationMask currentMask;

    public override void OnAnimateBigSymbol(EventMessage mes)
    {
        MessageHightLightBigSymbols anim_mes=(MessageHightLightBigSymbols)mes;

        if(!anim_dict.ContainsKey(anim_mes.symbol_id))
        {
            return;
        }

        // Example: with reels at x -400, -200, 0, 200 and 400, start 0 and width 3, the center x
        // is -400 + (0 - -400)*0.5 = -200, y stays 0, and the width is 200*3 = 600.
        Vector2 center=GetAnimationCenter(anim_mes.startReelId,anim_mes.width);
        float max_width=GetAnimationMaxWidth(anim_mes.startReelId,anim_mes.width);

        BigAnimationInfo info=anim_dict[anim_mes.symbol_id];

        // A max_animation_width of 0 or less means there is no cap.
        if(info.max_animation_width>0&&max_width>info.max_animation_width)
            max_width=info.max_animation_width;

        activePrefabInstance=(GameObject)Instantiate(info.animationPrefab,center,Quaternion.identity);
        activePrefabInstance.transform.parent=transform;
        activePrefabInstance.transform.localScale=Vector2.one;
        // Instantiate placed the object at center in world space; after parenting, localPosition
        // puts it at center relative to this controller.
        activePrefabInstance.transform.localPosition=center;

        // The lookup runs after the prefab is parented, so a mask inside the new prefab can be
        // found. FadeIn runs before that mask's Start, which reads the width.
        currentMask=GetComponentInChildren<BigAnimationMask>();
        if(currentMask!=null)
        {
            currentMask.FadeIn(max_width);
        }

        if(info.audioClip!=null)
        {
            SoundFX.PlaySound(info.audioClip,false,true);
        }
    }

    Vector2 GetAnimationCenter(int start,int width)
    {
        Vector2 pos=Vector2.zero;

        Vector2 start_position=reels[start].transform.localPosition;
        Vector2 end_position=reels[start+width-1].transform.localPosition;

        pos.x=start_position.x+(end_position.x-start_position.x)*0.5f;

        return pos;
    }

    float GetAnimationMaxWidth(int start,int width)
    {
        Vector2 start_position=reels[0].transform.localPosition;
        // Spacing comes from reels 0 and 1 whatever start is, so the width assumes that all
        // neighbouring reels are spaced the same.
        return (reels[1].transform.localPosition.x-start_position.x)*width;
    }

    public override void OnAnimateBigSymbolFinish (EventMessage mes)
    {
        if(currentMask!=null)
        {
            currentMask.FadeOut(OnFinishAnimation);
        }
        else
        {
            // Without a mask the prefab instance is removed straight away.
            OnFinishAnimation();
        }
    }

    void OnFinishAnimation()
    {
        if(activePrefabInstance!=null)
        {
            Destroy(activePrefabInstance);
        }

        currentMask=null;
        activePrefabInstance=null;
    }

}
