using UnityEngine;

/// <summary>One reel of the slot machine; only its transform is read here.</summary>
public class UIReel:MonoBehaviour
{
}
