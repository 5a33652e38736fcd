using UnityEngine;

/// <summary>
/// A pedestrian: hitting it with the player's car fails the level, in Manger.Update.
/// </summary>
public class civilian : MonoBehaviour
{
    public static bool isdied;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "player")
        {
            isdied = true;
        }
    }
}
