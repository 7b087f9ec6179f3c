/*
 * Base for dialogs; each one must define its back click.
 */
using UnityEngine;

public abstract class UIDialogBase:MonoBehaviour
{
    public abstract void OnBackClick();
}
