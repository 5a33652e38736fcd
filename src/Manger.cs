/*
 * Drives the menu flow, level unlocking and in-level countdown from one MonoBehaviour. UI buttons
 * call the public methods to move from car selection to level selection and into play, where a
 * stages component on the same object is started and the matching terrain is shown. Progress lives
 * in PlayerPrefs: Next raises LevelsUnlocked, writes per-level flags and reloads the scene, and
 * Awake reads those flags to hide lock overlays. Static fields such as LeveleSelected, carnum and
 * isnext carry choices across those reloads, so Start can reopen the right level panel. Update
 * handles the Escape key, ticks the timer and raises the fail panel on timeout or a civilian
 * death.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Manger : MonoBehaviour
{
    /// <summary>
    /// Static, so the chosen car index outlasts the scene reloads done by Restart, home and Next.
    /// </summary>
    public static int carnum = 0;
    public GameObject Terrain;
    public GameObject terrain2;
    public GameObject stages1;
    public GameObject stages2;
    public GameObject stages3;
    public GameObject Playui;
    public GameObject Menui;
    public GameObject carslt;
    public GameObject levelslt;
    public GameObject rccam;
    public GameObject pausepanel;
    public GameObject quitpanel;
    public GameObject failed;
    public GameObject Back;
    public RCC_CarControllerV3 obj;
    [SerializeField]
    Text Timetext;
    bool timeUp = false;
    float TimeRemaining = 180;
    bool gameplay = false;
    [SerializeField]
    GameObject MiniMap;
    /// <summary>
    /// Set when a level starts; the countdown in Update runs only while this is true.
    /// </summary>
    bool m_startTimer;
    public float m_startingMinutes = 3.0F;
    float m_miliseconds;
    float m_seconds;
    float m_mins;
    /// <summary>
    /// Countdown total in hundredths of a second, because Update subtracts Time.deltaTime * 100
    /// from it each frame.
    /// </summary>
    float m_totalmiliseconds;
    public static int envirnum;

    /// <summary>
    /// Runs on every scene load, including the reloads from Next, so lock overlays reflect the
    /// progress saved before the reload.
    /// </summary>
    void Awake()
    {
        // Each flag is written by Next when the level before it is finished, so levels 10, 18 to
        // 20 and 22 to 30 map to otherlock indices 0 to 12 in that order; otherlock needs at least
        // 13 entries.
        if(PlayerPrefs.GetInt("Level10") == 10)
        {
            otherlock[0].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level18") == 18)
        {
            otherlock[1].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level19") == 19)
        {
            otherlock[2].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level20") == 20)
        {
            otherlock[3].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level22") == 22)
        {
            otherlock[4].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level23") == 23)
        {
            otherlock[5].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level24") == 24)
        {
            otherlock[6].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level25") == 25)
        {
            otherlock[7].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level26") == 26)
        {
            otherlock[8].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level27") == 27)
        {
            otherlock[9].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level28") == 28)
        {
            otherlock[10].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level29") == 29)
        {
            otherlock[11].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level30") == 30)
        {
            otherlock[12].SetActive(false);
        }

        // On a first run the key is missing, so level 1 becomes the only unlocked level.
        if (!PlayerPrefs.HasKey("LevelsUnlocked"))
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 1);
        }
        // LevelTwo and LevelThree are written by Next when levels 8 and 16 are finished.
        if (PlayerPrefs.GetInt("LevelTwo", 0) == 1)
        {
            LevelTwolocked.SetActive(false);
        }
        if (PlayerPrefs.GetInt("LevelThree", 0) == 1)
        {
            LevelThreelocked.SetActive(false);
        }
    }


    /// <summary>
    /// Awake has already applied the lock state by the time this runs.
    /// </summary>
    void Start()
    {
        
        // isnext is set by Next just before the reload, so after finishing a level the player
        // lands back on the level panel for its range: levels below 10 open panel 0, 10 to 19 open
        // panel 1, 20 and above open panel 2.
        if (isnext)
        {
            if (LeveleSelected < 10)
            {
           
                carslt.SetActive(false);
                levelslt.SetActive(false);
                levelselectedpanel[0].SetActive(true);
            }
            else if (LeveleSelected >= 10 && LeveleSelected < 20)
            {
             
                carslt.SetActive(false);
                levelslt.SetActive(false);
                levelselectedpanel[1].SetActive(true);
            }
            else if(LeveleSelected >= 20)
            {
          
                carslt.SetActive(false);
                levelslt.SetActive(false);
                levelselectedpanel[2].SetActive(true);
            }
        }
        // Pause, home and the fail path leave timeScale near zero, and timeScale is global, so the
        // reloaded scene needs it set back to 1.
        Time.timeScale = 1f; 
        // Resets the countdown to m_startingMinutes before any level is started.
        Init(m_startingMinutes);
    }
    /// <summary>
    /// Static, so the chosen level survives the reload in Next and is still readable in Start.
    /// </summary>
    public static int LeveleSelected;
    [SerializeField]
    GameObject[] levelselectedpanel;
    /// <summary>
    /// Cleared by BackLevelSelection so a later reload does not jump back into a level panel.
    /// </summary>
    public static bool isnext = false;
    /// <summary>
    /// Example: 3 minutes gives 3 * 60 * 100 = 18000 hundredths in the total, and the display
    /// starts from 3 minutes.
    /// </summary>
    public void Init(float p_startingTime)
    {

        m_totalmiliseconds = (p_startingTime) * 60f * 100f;
        m_mins = p_startingTime;
    }
    [SerializeField]
    GameObject LevelTwolocked;
    [SerializeField]
    GameObject LevelThreelocked;
    [SerializeField]
    GameObject[] otherlock;

    /// <summary>
    /// Opens an external store page in the browser; tuktuk below does the same for another page.
    /// </summary>
    public void limo()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.armysniper&hl=en");
    }

    public void tuktuk()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dinosaurhunter&hl=en");
    }

    void AdShow()
    {
        Time.timeScale = 0.0001f;
   
    }

    /// <summary>
    /// Time is slowed almost to a stop rather than set to zero; resume restores it to 1.
    /// </summary>
    public void pause()
    {
        pausepanel.SetActive(true);
        MiniMap.SetActive(false);
        Time.timeScale = 0.00001f; 
        AdsManager.Instance.ShowUnityHeyzappApplovinAdmobStartapp();
    }

    /// <summary>
    /// Steps back from level selection to car selection.
    /// </summary>
    public void bck()
    {
        levelslt.SetActive(false);
        carslt.SetActive(true);
    }

    /// <summary>
    /// Delegates to the car controller, which Update fills in by tag once gameplay starts, so obj
    /// must be found before this is pressed.
    /// </summary>
    public void change()
    {
        obj.controls();

    }

    /// <summary>
    /// Undoes pause: normal time, minimap back, pause panel hidden.
    /// </summary>
    public void resume()
    {
        Time.timeScale = 1f;
        MiniMap.SetActive (true);
        pausepanel.SetActive(false);
    }


    public void quit()
    {
        quitpanel.SetActive(true);
    }
    public void yes()
    {

        Application.Quit();
    }
    [SerializeField]
    GameObject QuitePanel;
    /// <summary>
    /// Closes both quit panels, since Escape in Update opens QuitePanel while the quit button opens
    /// quitpanel.
    /// </summary>
    public void no()
    {
        quitpanel.SetActive(false);
        QuitePanel.SetActive(false);
    }

    /// <summary>
    /// Reloads the current scene after requesting an ad; Start then restores timeScale to 1.
    /// </summary>
    public void home()
    {
        Time.timeScale = 0.0001f;
        AdsManager.Instance.ShowAppLovinStartappadmob();
        Application.LoadLevel(Application.loadedLevel);
    }
    public void Restart()
    {
        Application.LoadLevel(Application.loadedLevel);

    }

    /// <summary>
    /// Stores the car choice in the static carnum, then moves on to level selection.
    /// </summary>
    public void carselect(int i)
    {
      
        carnum = i;
        carslt.SetActive(false);
        levelslt.SetActive(true);
    }

    /// <summary>
    /// Hides every level panel and clears the gameplay and isnext flags, so the next scene load
    /// starts at level selection.
    /// </summary>
    public void BackLevelSelection()
    {
      
        foreach (GameObject panel in levelselectedpanel)
        {
            panel.SetActive(false);
        }
        levelslt.SetActive(true);
        if (gamepeople.isgameplay)
        {
            gamepeople.isgameplay = false;
        }
        isnext = false;

    }

    /// <summary>
    /// Starts the level already held in LeveleSelected: levels up to 20 use Terrain, 21 to 30 use
    /// terrain2, and any value above 30 starts nothing.
    /// </summary>
    public void ShowEqual()
    {
        if(LeveleSelected <= 20)
        {
            levelslt.SetActive(false);
            Menui.SetActive(false);
            m_startTimer = true;
            Playui.SetActive(true);
            Terrain.SetActive(true);
            // Needs a stages component on this same GameObject; it sets up the level once the
            // terrain is active.
            GetComponent<stages>().myStart();
            Playui.SetActive(true);
            gameplay = true;
            MiniMap.SetActive(true);
            AdsManager.Instance.ShowAdmobUnity();
        }
        else if(LeveleSelected > 20 && LeveleSelected <= 30)
        {
            levelslt.SetActive(false);
            Playui.SetActive(true);
            Menui.SetActive(false);
            m_startTimer = true;
            terrain2.SetActive(true);
            GetComponent<stages>().myStart();
            Playui.SetActive(true);
            gameplay = true;
            MiniMap.SetActive(true);
            AdsManager.Instance.ShowAdmobUnity();
        }
       
    }


    /// <summary>
    /// Starts the given level without checking LevelsUnlocked; every level above 20 uses terrain2,
    /// with no upper limit.
    /// </summary>
    public void levelSelectionOther(int levelnum)
    {

        LeveleSelected = levelnum;
        if(LeveleSelected <= 20)
        {
            levelslt.SetActive(false);
            Menui.SetActive(false);
            m_startTimer = true;
            Playui.SetActive(true);
            Terrain.SetActive(true);
            GetComponent<stages>().myStart();
            Playui.SetActive(true);
            gameplay = true;
            MiniMap.SetActive(true);
            AdsManager.Instance.ShowAdmobUnity();
        }
        else if(LeveleSelected > 20)
        {
            levelslt.SetActive(false);
            Playui.SetActive(true);
            Menui.SetActive(false);
            m_startTimer = true;
            terrain2.SetActive(true);
            GetComponent<stages>().myStart();
            Playui.SetActive(true);
            gameplay = true;
            MiniMap.SetActive(true);
            AdsManager.Instance.ShowAdmobUnity();
        }

    }


    /// <summary>
    /// Starts a level from the menu only if it is unlocked; values above 30 pass the check but
    /// start nothing.
    /// </summary>
    public void levelSelection(int levelnum)
    {
        // Example: with LevelsUnlocked at 5, asking for level 7 returns here and nothing changes.
        if (PlayerPrefs.GetInt("LevelsUnlocked") < levelnum)
        {

            return;
        }
        LeveleSelected = levelnum;
        if (LeveleSelected <= 20)
        {
          
            levelslt.SetActive(false);
            Menui.SetActive(false);
            m_startTimer = true;
            Playui.SetActive(true);
            Terrain.SetActive(true);
            GetComponent<stages>().myStart();
            Playui.SetActive(true);
            gameplay = true;
            MiniMap.SetActive(true);
            AdsManager.Instance.ShowAdmobUnity();
        }
        else if(LeveleSelected > 20 && LeveleSelected <=30 )
        {
  
            levelslt.SetActive(false);
            Playui.SetActive(true);
            Menui.SetActive(false);
            m_startTimer = true;
            terrain2.SetActive(true);
            GetComponent<stages>().myStart();
            Playui.SetActive(true);
            gameplay = true;
            MiniMap.SetActive(true);
            AdsManager.Instance.ShowAdmobUnity();
        }

    }

    /// <summary>
    /// Called when a level is finished: saves progress, then reloads the scene with isnext set so
    /// Start reopens the level panel.
    /// </summary>
    public void Next()
    {
        isnext = true;
   
        int currentlevelnum = PlayerPrefs.GetInt("LevelsUnlocked");
        if (LeveleSelected != 9 || LeveleSelected != 17 
           || LeveleSelected != 18 || LeveleSelected != 19)
        {
            // Unlocking advances only when the finished level is the highest unlocked one.
            // Example: LevelsUnlocked 5, finished level 5 gives 6; replaying level 3 leaves it at
            // 5.
            if (LeveleSelected == currentlevelnum)
            {
                PlayerPrefs.SetInt("LevelsUnlocked", (currentlevelnum + 1));

            }
        }
        

        // Each branch stores the flag Awake checks to hide a lock overlay on the next load; levels
        // not listed here write no flag.
        if (LeveleSelected == 8)
        {
            PlayerPrefs.SetInt("LevelTwo", 1);
        }
        else if (LeveleSelected == 16)
        {
            PlayerPrefs.SetInt("LevelThree", 1);
        }
        else if (LeveleSelected == 9)
        {
            PlayerPrefs.SetInt("Level10", 10);
        }
        else if (LeveleSelected == 17)
        {
            PlayerPrefs.SetInt("Level18", 18);

        }
        else if (LeveleSelected == 18)
        {
            PlayerPrefs.SetInt("Level19", 19);
        }
        else if (LeveleSelected == 19)
        {
            PlayerPrefs.SetInt("Level20", 20);
        }
        else if (LeveleSelected == 21)
        {
            PlayerPrefs.SetInt("Level22", 22);
        }
        else if (LeveleSelected == 22)
        {
            PlayerPrefs.SetInt("Level23", 23);
        }
        else if (LeveleSelected == 23)
        {
            PlayerPrefs.SetInt("Level24", 24);
        }
        else if (LeveleSelected == 24)
        {
            PlayerPrefs.SetInt("Level25", 25);
        }
        else if (LeveleSelected == 25)
        {
            PlayerPrefs.SetInt("Level26", 26);
        }
        else if (LeveleSelected == 26)
        {
            PlayerPrefs.SetInt("Level27", 27);
        }
        else if (LeveleSelected == 27)
        {
            PlayerPrefs.SetInt("Level28", 28);
        }
        else if (LeveleSelected == 28)
        {
            PlayerPrefs.SetInt("Level29", 29);
        }
        else if (LeveleSelected == 29)
        {
            PlayerPrefs.SetInt("Level30", 30);
        }
        


            // PlayerPrefs values set above are read back by Awake and Start in the reloaded scene.
            Application.LoadLevel(Application.loadedLevel);
        

    }
  

    /// <summary>
    /// Values 1 to 3 open level panels 0 to 2; any other value opens none but still hides level
    /// selection.
    /// </summary>
    public void eviroselect(int i)
    {
        envirnum = i;
        if (envirnum == 1)
        {
            levelselectedpanel[0].SetActive(true);
        }
        else if ( envirnum == 2)
        {
            levelselectedpanel[1].SetActive(true);
        }
        else if(envirnum == 3)
        {
            levelselectedpanel[2].SetActive(true);
        }
        levelslt.SetActive(false);
    }


    public void No()
    {
        QuitePanel.SetActive(false);


    }
    public void Yes()
    {
        Application.Quit();


    }

    /// <summary>
    /// Input, countdown and fail checks run every frame; the countdown uses Time.deltaTime, so it
    /// slows along with timeScale.
    /// </summary>
    void Update()
    {

        // Only one Escape branch runs per frame. Outside play (Playui hidden) Escape toggles the
        // quit panel; during play it toggles pause, but not once the fail panel is up.
        if (Input.GetKeyDown(KeyCode.Escape) && !QuitePanel.activeSelf && !Playui.activeSelf)
        {
           
            QuitePanel.SetActive(true);
            AdsManager.Instance.ShowAppLovinUnityHeyzap();
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && QuitePanel.activeSelf)
        {
            QuitePanel.SetActive(false);

        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !failed.activeSelf && Playui.activeSelf && !pausepanel.activeSelf)
        {
            pause();

        }
        else if (Input.GetKeyDown(KeyCode.Escape) && Playui.activeSelf && pausepanel.activeSelf)
        {
            resume();

        }


        // The countdown stops once the total drops below zero, which hands over to the timeout
        // branch below.
        if (m_startTimer && m_totalmiliseconds >= 0)
        {

            // When the hundredths run out, a second is taken, or a minute is borrowed when seconds
            // are at zero. From 3 minutes with seconds at 0, the first frame borrows: mins 3
            // becomes 2 and seconds 59.
            if (m_miliseconds <= 0)
            {
                if (m_seconds <= 0)
                {
                    m_mins--;
                    m_seconds = 59f;
                }
                else
                {
                    
                        // While a level is complete the shown seconds stop counting down, although
                        // the total below keeps falling.
                        if (!gamepeople.isLevelComplete)
                        {
                            m_seconds--;
                        }

                    
                }

                // Hundredths restart at 99 after every second or borrowed minute.
                m_miliseconds = 99f;
            }
            m_miliseconds -= Time.deltaTime * 100;
            m_totalmiliseconds -= Time.deltaTime * 100;

        }
        else
        {
            // When the total runs out, the display is zeroed and timeUp is set, which raises the
            // fail panel below.
            if (m_totalmiliseconds <= 0 && !timeUp)
            {
                m_miliseconds = 0f;
                m_seconds = 0f;
                m_mins = 0f;
                timeUp = true;
            }
        }
        // Minutes and seconds are floats printed without padding, so 2 minutes 5 seconds shows as
        // 2:5.
        if ((int)m_miliseconds > 9)
        {
            Timetext.text = string.Format("{0}:{1}", m_mins, m_seconds);
        }
        else
        {
            Timetext.text = string.Format("{0}:{1}", m_mins, m_seconds);
        }


        // Hides the minimap whenever time is slowed below 0.2, which covers pause, the fail path
        // and ad calls.
        if (Time.timeScale < 0.2f && MiniMap.activeSelf)
        {
            MiniMap.SetActive(false);
        }

        if (TimeRemaining <= 0 && !timeUp)
        {
            timeUp = true;
        }


        // The player car is looked up by the "player" tag once gameplay begins; an object with
        // that tag has to exist at that point.
        if (obj == null && gamepeople.isgameplay)
        {
            obj = GameObject.FindGameObjectWithTag("player").GetComponent<RCC_CarControllerV3>();
        }
        if (civilian.isdied || (timeUp && !failed.activeSelf))
        {
            // Clearing the flag consumes the death so that path fires only once per death; timeUp
            // stays set, so a timeout fires it once, while the fail panel is not yet up.
            civilian.isdied = false;

            // Shows the fail panel, requests an ad and slows time almost to a stop; Restart or
            // home reloads the scene from here.
            failed.SetActive(true);
            print("only once");
            AdsManager.Instance.ShowHeyzappadmobunityApplovinStartapp();
            Time.timeScale = 0.00001f;
            MiniMap.SetActive(false);
        }
    }

}
