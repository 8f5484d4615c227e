/*
 * Runs one gameplay scene. On start it reads the level number held by LevelSelectionDemo and uses
 * it to choose the respawn point, level data, player car, environment, road texture and skybox,
 * then moves the tagged player onto that level's start point. After that it switches the UI
 * between gameplay, pause, level description, complete, failed and watch-video panels through
 * SetActivePanel, and freezes or restores Time.timeScale and the AudioListener alongside. Pause,
 * complete and failed screens first show a loading panel and only appear after timed Invoke calls,
 * with ad requests sent to SDKManager on the way. Level completion writes progress and cash to
 * PlayerPrefs, which LevelSelectionDemo later reads to unlock buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    [HideInInspector]
    public static GameManager instance;

    
    [Header("Game Manager")]
    public GameObject GamePlayPanel;
    public GameObject PausePanel;
    public GameObject WatchVideoPanel;
    public GameObject levelDescriptionPanel;
    public GameObject levelCompletePanel;
    public GameObject levelFailedPanel;
    public GameObject levelFailedPanelForTimeEnd;
    public GameObject loadingPanel;
    public GameObject controlPanel;
    public GameObject LoadingText;
    public GameObject LoadingText1;
    public GameObject Truckunloading;

    public GameObject RateUsPannel;
    public GameObject LevelsData;
    public GameObject playerpositions;
    public Transform Player;
    public GameObject PlayerCars;
    public GameObject[] truckColors;
    public GameObject[] env;
    public Material[] RoadMaterial;
    public Texture[] NewTextures;

    public Material[] skyboxes;
    public Sprite[] EngineOnOff;

    public Button EngineButton;


    /// <summary>
    /// These mirror the panel state written by SetActivePanel; Update reads isGamePlay and isPause
    /// to decide what Escape does.
    /// </summary>
    bool isGamePlay;
    bool isPause;
    bool isLevelDescription;
    bool isLevelComplete;
    bool islevelFailed;
    bool isLoading;
    /// <summary>
    /// Used instead of zero when freezing the game; at this scale, time-scaled movement and Invoke
    /// timers barely advance.
    /// </summary>
    private float ZeroTime = 0.000001F;

    public AudioClip[] MusicGroup;
    public AudioSource PlayAudio;

    [Header("Rain Levels Things")]
    public GameObject RainSound;
    public GameObject RainParticles;
    public GameObject SnowParticles;

    [Header("Player Respawn Process")]
    public GameObject RespawnPoints;
    public Quaternion TruckRotation;

    AsyncOperation ALLOperation;

    private void Awake () {
        instance = this;
    }

    void Start () {
        ChangeMusic ();
        // The scene can be reloaded while still frozen, for example after OnclickComplete set
        // ZeroTime and OnClickNext reloaded, so time is restored here.
        if (Time.timeScale < 1) {
            Time.timeScale = 1f;
        }

        // Level numbers start at 1 and child indices at 0, so level 16 activates child 15; each
        // container needs at least one child per level.
        RespawnPoints.transform.GetChild (LevelSelectionDemo.instance.CurrentLevel - 1).gameObject.SetActive (true);
        // SelectedPlayer is used directly as a 0-based child index; a missing key reads as 0 and
        // picks the first car.
        PlayerCars.transform.GetChild (PlayerPrefs.GetInt ("SelectedPlayer")).gameObject.SetActive (true);
        LevelsData.transform.GetChild (LevelSelectionDemo.instance.CurrentLevel - 1).gameObject.SetActive (true);

        // Levels 1 to 15 use the first environment and road texture, and level 16 and up use the
        // second plus snow particles; within each band, listed levels swap the skybox.
        if (LevelSelectionDemo.instance.CurrentLevel <= 15) {
            env [0].gameObject.SetActive (true);

            RoadMaterial [0].mainTexture = NewTextures [0];
            RoadMaterial [1].mainTexture = NewTextures [0];
            RoadMaterial [2].mainTexture = NewTextures [0];

            RenderSettings.skybox = skyboxes [0];
            if (LevelSelectionDemo.instance.CurrentLevel == 3 || LevelSelectionDemo.instance.CurrentLevel == 6 || LevelSelectionDemo.instance.CurrentLevel == 9 || LevelSelectionDemo.instance.CurrentLevel == 12 || LevelSelectionDemo.instance.CurrentLevel == 15) {
                RenderSettings.skybox = skyboxes [2];
            }
            // This check runs after the one above, so level 15, which is listed in both, ends with
            // skyboxes[1].
            if (LevelSelectionDemo.instance.CurrentLevel == 2 || LevelSelectionDemo.instance.CurrentLevel == 5 || LevelSelectionDemo.instance.CurrentLevel == 8 || LevelSelectionDemo.instance.CurrentLevel == 13 || LevelSelectionDemo.instance.CurrentLevel == 15) {
                RenderSettings.skybox = skyboxes [1];
            }
        }

        else if (LevelSelectionDemo.instance.CurrentLevel >= 16) {
            env [1].gameObject.SetActive (true);

            RoadMaterial [0].mainTexture = NewTextures [1];
            RoadMaterial [1].mainTexture = NewTextures [1];
            RoadMaterial [2].mainTexture = NewTextures [1];

            RenderSettings.skybox = skyboxes [3];
            SnowParticles.SetActive (true);
            if (LevelSelectionDemo.instance.CurrentLevel == 16 || LevelSelectionDemo.instance.CurrentLevel == 19 || LevelSelectionDemo.instance.CurrentLevel == 22 || LevelSelectionDemo.instance.CurrentLevel == 26) {
                RenderSettings.skybox = skyboxes [4];
            }
            if (LevelSelectionDemo.instance.CurrentLevel == 18 || LevelSelectionDemo.instance.CurrentLevel == 21 || LevelSelectionDemo.instance.CurrentLevel == 25 || LevelSelectionDemo.instance.CurrentLevel == 28) {
                RenderSettings.skybox = skyboxes [5];
            }
        }

        print ("Current level now == " + LevelSelectionDemo.instance.CurrentLevel);
        print ("Selected Player  == " + PlayerPrefs.GetInt ("SelectedPlayer"));
        // The lookup runs after the selected car is activated, because FindGameObjectWithTag only
        // returns active objects.
        Player = GameObject.FindGameObjectWithTag ("Player").transform;


        // Start position and rotation come from child CurrentLevel - 1 of playerpositions; for
        // example, level 1 uses child 0.
        Player.transform.position = playerpositions.transform.GetChild (LevelSelectionDemo.instance.CurrentLevel - 1).transform.position;
        Player.transform.rotation = playerpositions.transform.GetChild (LevelSelectionDemo.instance.CurrentLevel - 1).transform.rotation;
        // Only levels 3, 8, 13, 18, 23 and 28, every fifth level from 3, show the gameplay panel
        // here.
        if (LevelSelectionDemo.instance.CurrentLevel == 3 || LevelSelectionDemo.instance.CurrentLevel == 8 || LevelSelectionDemo.instance.CurrentLevel == 13 || LevelSelectionDemo.instance.CurrentLevel == 18 || LevelSelectionDemo.instance.CurrentLevel == 23 || LevelSelectionDemo.instance.CurrentLevel == 28) {
            GamePlayPanel.SetActive (true);
        }



        // Purchased unlocks are stored as the string "true" and hide the matching tagged object,
        // which relies on an active object carrying that tag.
        if (PlayerPrefs.GetString ("AllLevels") == "true") {
            GameObject.FindGameObjectWithTag ("AllLevels").gameObject.SetActive (false);
        }

        if (PlayerPrefs.GetString ("alltrucks") == "true") {
            GameObject.FindGameObjectWithTag ("alltrucks").gameObject.SetActive (false);
        }

      

    }

    void Update () {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            // During gameplay Escape starts the delayed pause flow; from pause, or while
            // LoadingText shows, it hides LoadingText and returns straight to gameplay.
            if (isGamePlay) {
                showPause ();
            } else if (isPause || LoadingText.activeSelf) {
                LoadingText.SetActive (false);
                showGameplay ();
            }
        }

        // Nothing below runs while no active object is tagged Player.
        if (GameObject.FindGameObjectWithTag ("Player") == null) {
            return;
        }
        Player = GameObject.FindGameObjectWithTag ("Player").transform;
        // Once all trucks are bought, the tagged button and the first two shop entries under
        // MenuManager are disabled every frame.
        if (PlayerPrefs.GetString ("alltrucks") == "true") {
            GameObject.FindGameObjectWithTag ("alltrucks").GetComponentInChildren<Button> ().interactable = false;
            MenuManager.instance.ShopPanel.transform.GetChild (0).GetComponentInChildren<Button> ().interactable = false;
            MenuManager.instance.ShopPanel.transform.GetChild (1).GetComponentInChildren<Button> ().interactable = false;
        }

    }

    // GamePlay UI call
    public void showGameplay () {
        print ("Banner in gamePlay Call");

        // Audio resumes only when the music preference is 0; any other value leaves the listener
        // paused.
        if (PlayerPrefs.GetInt ("music") == 0) {
            AudioListener.pause = false;
        }
        SetActivePanel (true, false, false, false, false, false, false);

        TimeScale (1f);
        // Undoes the kinematic freeze set by showPause so physics drives the player again.
        GameObject.FindGameObjectWithTag ("Player").GetComponent<Rigidbody> ().isKinematic = false;
    }

    //Loadning UI call
    public void showLoading () {
        SetActivePanel (false, false, false, false, false, true, false);
    }

    //PAuse UI Call
    public void showPause () {

         SDKManager.GetInstance ().AdShowRequest_Unity (7, 1001);
        // Player physics and audio stop at once, but the pause panel only appears after the
        // loading panel has shown for 5 seconds.
        GameObject.FindGameObjectWithTag ("Player").GetComponent<Rigidbody> ().isKinematic = true;
        AudioListener.pause = true;
        loadingPanel.SetActive (true);

        // Invoke counts scaled time; timeScale is still normal here, so OnclickPause fires after
        // about 5 seconds and pauseAdd after 2.5.
        Invoke ("OnclickPause", 5f);
        Invoke ("pauseAdd", 2.5f);
    }

    public void pauseAdd () {
        print ("Pause ad call");
    }

    public void OnclickPause () {
     
        // Time is frozen only after the panel is up, so the two Invoke delays in showPause run at
        // normal speed.
        SetActivePanel (false, true, false, false, false, false, false);

        TimeScale (ZeroTime);

        loadingPanel.SetActive (false);
    }
    //completeLevel UI Call
    public void showlevelComplete () {
        AudioListener.pause = true;
        loadingPanel.SetActive (true);
        Invoke ("CompleteAdd", 2.5f);

        // Same two-stage flow as pause: the loading panel now, a log at 2.5 seconds, and the
        // complete panel at 5 seconds.
        Invoke ("OnclickComplete", 5f);
    }

    public void CompleteAdd () {
        print ("complete ad call");
    }

    public void OnclickComplete () {

        TimeScale (ZeroTime);
        loadingPanel.SetActive (false);
        SetActivePanel (false, false, false, true, false, false, false);
        GamePlayPanel.SetActive (false);

        // Progress is kept per mode, in levels for mode 1 and levels2 for mode 2, and only rises:
        // replaying level 4 after reaching 9 keeps 9.
        if (LevelSelectionDemo.instance.CurrentLevel >= PlayerPrefs.GetInt ("levels") && PlayerPrefs.GetInt ("mode") == 1) {
            PlayerPrefs.SetInt ("levels", LevelSelectionDemo.instance.CurrentLevel);
        }
        if (LevelSelectionDemo.instance.CurrentLevel >= PlayerPrefs.GetInt ("levels2") && PlayerPrefs.GetInt ("mode") == 2) {
            PlayerPrefs.SetInt ("levels2", LevelSelectionDemo.instance.CurrentLevel);
        }

        // Every completion adds 500 to TotalCash, replays included.
        PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") + 500);
    }


    //level failed UI call
    public void showLevelFailed () {
        loadingPanel.SetActive (true);
        AudioListener.pause = true;
        Invoke ("OnClickFailed", 5f);
        Invoke ("FailedAdd", 2.5f);
    }
    public void FailedAdd () {
        print ("failed ad call");
    }
    public void OnClickFailed () {
        loadingPanel.SetActive (false);
        // The failed panel is skipped while the truck-unloading object or either loading text is
        // showing; the loading panel is hidden either way.
        if (!Truckunloading.activeSelf && !LoadingText.activeSelf && !LoadingText1.activeSelf) {
            SetActivePanel (false, false, false, false, true, false, false);

        }

    }


    //Failed due to time End UI call
    public void FailedDueToTime () {
        SDKManager.GetInstance ().AdShowRequest_Unity (7, 1001);
        loadingPanel.SetActive (false);
        if (!Truckunloading.activeSelf && !LoadingText.activeSelf && !LoadingText1.activeSelf) {
            // Shown directly instead of through SetActivePanel, so the other panels keep their
            // current state.
            levelFailedPanelForTimeEnd.SetActive (true);

        }
    }

    public void LevelFailedOnTimeEnd () {
        loadingPanel.SetActive (true);
        AudioListener.pause = true;
        // Follows the same 2.5-second and 5-second pattern as showLevelFailed, but ends in
        // FailedDueToTime.
        Invoke ("FailedDueToTime", 5f);
        Invoke ("FailedAdd", 2.5f);

    }


    //show levelDEscprtion UI call
    public void ShowLevelDescription () {
        // The description and watch-video screens freeze time at once, without the loading-panel
        // delay.
        SetActivePanel (false, false, true, false, false, false, false);
        TimeScale (ZeroTime);
    }

    // View Video UI Call
    public void watchVideo () {
        SetActivePanel (false, false, false, false, false, false, true);
        TimeScale (ZeroTime);
    }

    public void OnClickHome () {
        SDKManager.GetInstance ().AdShowRequest_Unity (7, 2001);
        loadingPanel.SetActive (true);
        // timeScale goes back to 1 first because Invoke uses scaled time; from a frozen pause, the
        // 4-second delay would otherwise barely advance.
        Time.timeScale = 1f;
        PausePanel.SetActive (false);
        print ("yes clicked on Home ");
        Invoke ("LoadinForHome", 4f);
    }
    public void LoadinForHome () {
        Application.LoadLevel ("MainMenu");
    }


    /// <summary>
    /// Button entry point, distinct from OnclickPause, which is the delayed step that actually
    /// shows the panel.
    /// </summary>
    public void OnClickPause () {
       
        showPause ();
    }

    public void OnClickResume () {
        showGameplay ();

        if (PlayerPrefs.GetInt ("music") == 0) {
            AudioListener.pause = false;
        }
    }
    public void OnClickNext () {
        SDKManager.GetInstance ().AdShowRequest_Unity (7, 2001);
        if (PlayerPrefs.GetInt ("music") == 0) {
            AudioListener.pause = false;
        }

        // Levels 15 and 30 end a mode, so the player returns to MainMenu with isLevelSelection set
        // to 1 instead of advancing.
        if (LevelSelectionDemo.instance.CurrentLevel == 15 || LevelSelectionDemo.instance.CurrentLevel == 30) {
            PlayerPrefs.SetInt ("isLevelSelection", 1);
            LoadLevelAsync ("MainMenu");
            LevelSelectionDemo.instance.enabled = true;


        } else {
            levelCompletePanel.SetActive (false);

            loadingPanel.SetActive (true);
            // Start reads this incremented value after the reload; for example, finishing level 4
            // reloads the scene as level 5.
            LevelSelectionDemo.instance.CurrentLevel = LevelSelectionDemo.instance.CurrentLevel + 1;
            Application.LoadLevel (Application.loadedLevel);
        }
    }



    public void OnClickRestart () {
        SDKManager.GetInstance ().AdShowRequest_Unity (7, 2001);
        print ("Banner in restart Call");
        if (PlayerPrefs.GetInt ("music") == 0) {
            AudioListener.pause = false;
        }
        // After the reload, Start also raises any timeScale below 1 back to 1.
        Application.LoadLevel (Application.loadedLevel);
        Time.timeScale = 1f;
    }

    public void OnClickRateUs () {

    }

    public void OnclickLatter () {
        showGameplay ();
    }



    /// <summary>
    /// Also hides both loading texts, which otherwise block the failed panels and make Escape
    /// return to gameplay.
    /// </summary>
    public void OnClickOK () {
        showGameplay ();
        LoadingText.SetActive (false);
        LoadingText1.SetActive (false);
    }
    public void OnClickControl () {
        controlPanel.SetActive (true);
        GamePlayPanel.SetActive (false);

        // The control panel slows time to 0.001 rather than ZeroTime.
        Time.timeScale = 0.001f;
    }

    /// <summary>
    /// Every panel whose flag is false is hidden, so each call shows at most one of these panels.
    /// </summary>
    void SetActivePanel (
        bool isgamply = false,
        bool ispause = false,
        bool islevelDescription = false,
        bool islevelcomplete = false,
        bool islevelfailed = false,
        bool isloading = false,
        bool iswatchvideo = false) {
        // Any path that shows the complete or failed panel through SetActivePanel also sends an ad
        // request.
        if (islevelcomplete) {
            SDKManager.GetInstance ().AdShowRequest_Unity (7, 1001);
        }
        if (islevelfailed) {
            SDKManager.GetInstance ().AdShowRequest_Unity (7, 1001);
        }
        GamePlayPanel.SetActive (isgamply);
        isGamePlay = isgamply;
        PausePanel.SetActive (ispause);
        isPause = ispause;
        levelDescriptionPanel.SetActive (islevelDescription);
        isLevelDescription = islevelDescription;
        levelCompletePanel.SetActive (islevelcomplete);
        levelFailedPanel.SetActive (islevelfailed);
        loadingPanel.SetActive (isloading);
        WatchVideoPanel.SetActive (iswatchvideo);
    }

    void TimeScale (float value) {
        Time.timeScale = value;
    }

    void LoadLevelAsync (string LevelName) {

        ALLOperation = Application.LoadLevelAsync (LevelName);
    }

    /// <summary>
    /// Advances the stored track index by one, wraps to 0, and plays that clip. With three clips
    /// and Index 2, the loop hits i = 2, Index becomes 3, wraps to 0, and clip 0 plays. An Index
    /// outside 0 to Length-1 matches no i, so nothing plays.
    /// </summary>
    public void ChangeMusic () {
        bool advanced = false;
        if (!PlayerPrefs.HasKey ("Index"))
            PlayerPrefs.SetInt ("Index", 0);

        for (int i = 0; i < MusicGroup.Length; i++) {

            // advanced stops the loop after one advance so the updated index is not matched again
            // later in the same loop.
            if (PlayerPrefs.GetInt ("Index") == i && advanced == false) {
                PlayerPrefs.SetInt ("Index", PlayerPrefs.GetInt ("Index") + 1);
                if (PlayerPrefs.GetInt ("Index") == MusicGroup.Length) {
                    PlayerPrefs.SetInt ("Index", 0);
                }
                PlayAudio.clip = MusicGroup [PlayerPrefs.GetInt ("Index")];
                PlayAudio.Play ();
                advanced = true;
            }

        }
    }

    public void Respawnplayer () {


        // timeScale is restored first so the two Invoke timers below run; Failfall swaps the
        // failed panel for gameplay after 1 second.
        Time.timeScale = 1f;
        Invoke ("Failfall", 1f);

        Checkpoint.Reset ();

        if (PlayerPrefs.GetInt ("music") == 0) {
            AudioListener.pause = false;
        }
        // The failed panel's first child button stays disabled for 5 seconds, until watchVideoTrue
        // re-enables it.
        levelFailedPanel.transform.GetChild (0).transform.gameObject.GetComponent<Button> ().interactable = false;
        Invoke ("watchVideoTrue", 5f);
    }

    public void Failfall () {
        levelFailedPanel.SetActive (false);
        GamePlayPanel.SetActive (true);
    }
    public void watchVideoTrue () {
        levelFailedPanel.transform.GetChild (0).transform.gameObject.GetComponent<Button> ().interactable = true;
    }

    public void RewardForWatchVideo () {
        StoreManager.instance.RewardForWatchVideo2 ();
    }

    public void UnLockAllLevels () {
        StoreManager.instance.UnLockAllLevels ();
    }
    public void UnlockAllTrucks () {
        StoreManager.instance.UnlockAllTruck ();
    }
}
