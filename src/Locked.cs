/*
 * Swaps this object's UI Image sprite to LockedImage at startup when the saved LevelsUnlocked
 * count is below LevelNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class Locked : MonoBehaviour
{
 

    public Sprite LockedImage;
    public int LevelNumber;


    // Use this for initialization
    void Start ()
    {
	    if( PlayerPrefs.GetInt("LevelsUnlocked") < LevelNumber)
	    {

	        gameObject.GetComponent<Image>().sprite = LockedImage;

        }
        
	}


}
