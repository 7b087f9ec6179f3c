using UnityEngine;

public class SlotGame:MonoBehaviour
{
    public static SlotGame current;
    public int free_spins;
    public UIReel[] reels;

    void Awake()
    {
        current=this;
    }

    /// <summary>The indices of the reels that the next spin turns.</summary>
    public int[] GetReelsForSpin()
    {
        int[] ids=new int[reels.Length];
        for(int i=0;i<ids.Length;i++)
            ids[i]=i;
        return ids;
    }
}
