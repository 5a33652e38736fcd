// A plain stand-in for the third-party car controller asset: no driving, only the control switch
// that the game calls.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    static readonly string[] modes = { "touch", "tilt", "steering wheel" };
    int mode;

    /// <summary>Steps to the next control mode and prints the one now in use.</summary>
    public void controls()
    {
        mode = (mode + 1) % modes.Length;
        print("controls: " + modes[mode]);
    }
}
