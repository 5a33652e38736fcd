using UnityEngine;

/// <summary>
/// The passenger of a level, on its stage: reaching it with the player's car completes the level.
/// </summary>
public class gamepeople : MonoBehaviour
{
    public static bool isgameplay;
    public static bool isLevelComplete;
    /// <summary>
    /// The level-complete screen, the one that holds the Next button.
    /// </summary>
    public GameObject LevelComplete;

    void Start()
    {
        isgameplay = true;
        isLevelComplete = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "player")
        {
            isLevelComplete = true;
            LevelComplete.SetActive(true);
        }
    }
}
