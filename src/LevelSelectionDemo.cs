/*
 * Drives the level-selection menu. It holds the chosen level number that the gameplay scene's
 * GameManager reads, lets the player pick one of two modes (stored in PlayerPrefs as mode 1 or 2),
 * and enables each mode's level buttons up to its stored progress. Awake seeds the progress keys
 * before Start reads them to unlock buttons and winter mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionDemo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; GameManager reads the 1-based CurrentLevel through it.
    /// </summary>
    public static LevelSelectionDemo instance;
    public int CurrentLevel;
    public GameObject firstMode, SecondMode ,ModeSlection;
    public GameObject levelsButton,levelspanel,levelspanel2;

    public GameObject LoadingPanel,LoadingPanel1;

    public GameObject WinterMode,winterLock;

    public GameObject AllLevelsButton;

    private void Awake()
    {
      
        instance = this;
        if (!PlayerPrefs.HasKey ("CurrentLevel"))
        {
            PlayerPrefs.SetInt("CurrentLevel",1);
        }
        if (!PlayerPrefs.HasKey("levels"))
        {
            // levels starts at 0 and levels2 at 15 because they are also the inclusive upper
            // bounds of the button loops in levelStatus, so each panel starts with its first
            // button open.
            PlayerPrefs.SetInt ("levels", 0);
        }
        if (!PlayerPrefs.HasKey("levels2"))
        {
            PlayerPrefs.SetInt ("levels2", 15);
        }
    }
    void Start()
    {
        levelStatus();
        if(PlayerPrefs.GetString("lockwinter")=="FalsButton")
        {
            winterLock.SetActive(false);
            WinterMode.GetComponentInChildren<Button>().interactable =true;
        }
        // Having 14 or more stored as the highest first-mode level (finishing level 15 stores 15)
        // unlocks winter mode.
        if(PlayerPrefs.GetInt ("levels")>=14)
        {
            winterLock.SetActive(false);
            WinterMode.GetComponentInChildren<Button>().interactable =true;
        }
        print("level is   "+PlayerPrefs.GetInt("levels"));
    }
    void Update()
    {
        if( AllLevelsButton.GetComponentInChildren<Button> ().interactable = true)
        {
             if(PlayerPrefs.GetString ("AllLevels") == "true")
             {
                  AllLevelsButton.GetComponentInChildren<Button> ().interactable = false;
             }
        }
    }

    public void onClickBack()
    {
        MenuManager.instance.MenuPanel.SetActive(true);
        MenuManager.instance.LevelSelectionPanel.SetActive(false);
    }

    public void OnClickNext()
    {

    }

    

    public void OnClickLevel(int level)
    {
       SDKManager.GetInstance ().AdShowRequest_Unity (7, 2001);
        // The button's level number becomes CurrentLevel before gameplay loads, and GameManager
        // reads it in Start.
        CurrentLevel = level;
        print("CurrentLevel = "+CurrentLevel);
        LoadingPanel.SetActive(true);
        MenuManager.instance.LevelSelectionPanel.SetActive(false);
        // Needs a MenuManager on the same GameObject.
        GetComponent<MenuManager>().LoadGamePlay();
        Invoke("AddCall2",2f);
    }
    public void AddCall2()
    {
        print("loading add call from main to Gamwplay");
    }
    public void OnClickFirstMode()
    {
        SDKManager.GetInstance ().AdShowRequest_Unity (7, 2001);
        firstMode.SetActive(true);
        ModeSlection.SetActive(false);
        levelsButton.SetActive(true);
        // mode decides which progress key GameManager writes when a level is completed.
        PlayerPrefs.SetInt("mode",1);
    }

    public void OnClickSecondMode()
    {
        SDKManager.GetInstance ().AdShowRequest_Unity (7, 2001);
        ModeSlection.SetActive(false);
        levelsButton.SetActive(true);
        SecondMode.SetActive(true);
         PlayerPrefs.SetInt("mode",2);
    }

    public void OnClickLevelsBack()
    {
        ModeSlection.SetActive(true);
        firstMode.SetActive(false);
        SecondMode.SetActive(false);
        levelsButton.SetActive(false);
    }
    public void OnClickBackMode()
    {
        MenuManager.instance.MenuPanel.SetActive(true);
        LoadingPanel.SetActive(false);
    }
    public void OnclickBackLevels()
    {
        ModeSlection.SetActive(true);
        LoadingPanel1.SetActive(false);
    }
    public void levelStatus()
    {
        // The loop is inclusive: with levels = 3, buttons 0 to 3 open, meaning levels 1 to 4, the
        // completed ones plus the next.
        for(int i=0;i<=PlayerPrefs.GetInt("levels");i++)
     {
        levelspanel.transform.GetChild(i).GetComponent<Button>().interactable =true;
      }
      // Second-mode buttons are addressed from child 15 upward, so levelspanel2 needs at least
      // levels2 + 1 children; the default of 15 opens only child 15.
      for(int i=15;i<=PlayerPrefs.GetInt("levels2");i++)
     {
        levelspanel2.transform.GetChild(i).GetComponent<Button>().interactable =true;
      }   
    }
}
