using UnityEngine;

/// <summary>Switches the wheel's flares between spinning and winning.</summary>
public class UIFlareController:MonoBehaviour
{
    public GameObject spinFlares;
    public GameObject winFlares;

    public void SpinMode()
    {
        spinFlares.SetActive(true);
        winFlares.SetActive(false);
    }

    public void WinMode()
    {
        spinFlares.SetActive(false);
        winFlares.SetActive(true);
    }
}
