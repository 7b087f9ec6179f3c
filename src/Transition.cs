using UnityEngine;

/// <summary>The scene's transition curtain: Set shows or hides its object.</summary>
public class Transition:MonoBehaviour
{
    public static Transition current;

    void Awake()
    {
        current=this;
    }

    public static void Set(bool show)
    {
        if(current)
            current.gameObject.SetActive(show);
    }
}
