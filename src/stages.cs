using UnityEngine;

/// <summary>
/// Holds the level stages and the cars, and shows the chosen ones when a level starts.
/// </summary>
public class stages : MonoBehaviour
{
    /// <summary>
    /// The stage of level 1 first.
    /// </summary>
    public GameObject[] levels;
    public GameObject[] cars;

    public void myStart()
    {
        levels[Manger.LeveleSelected - 1].SetActive(true);
        cars[Manger.carnum].SetActive(true);
    }
}
