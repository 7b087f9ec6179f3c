using UnityEngine;

public enum EButtonState
{
    normal,
    disabled,
}

/// <summary>A button: NGUI's OnClick message calls OnButtonClick.</summary>
public class SpriteButtonControl:MonoBehaviour
{
    void OnClick()
    {
        OnButtonClick();
    }

    public virtual void OnButtonClick()
    {
    }

    /// <summary>A disabled button's collider is off, so no more clicks reach it.</summary>
    public void SetButtonState(EButtonState state)
    {
        collider.enabled=state!=EButtonState.disabled;
    }
}
