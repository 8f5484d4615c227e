/*
 * Drives the whole game through text commands and checks what the menus, levels, saved progress
 * and timers do, with one method per behaviour. Each test gets a unique prefs file path from its
 * constructor, boots the main menu and then plays only through Commands.Run. Timed steps are
 * checked from both sides: a wait just short of a deadline, then a short wait past it. Tests share
 * static state (singletons, Billing, StoreManager), so they run one at a time and reset any static
 * flag they set.
 */
using System;
using System.IO;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's way, on empty PlayerPrefs of its own, and plays by its commands.
public class GameTests : IDisposable
{
    /// <summary>
    /// A new Guid per instance gives every test its own file, so progress saved by one test never
    /// reaches another.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    public GameTests()
    {
        // Set before Boot so the very first menu load already uses this test's file.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Boot();
    }

    /// <summary>
    /// File.Delete does not throw when the file was never written.
    /// </summary>
    public void Dispose() => File.Delete(prefs);

    /// <summary>
    /// Also called in the middle of a test: the prefs file is kept, so the menu is rebuilt from
    /// whatever progress that test saved.
    /// </summary>
    static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Load("MainMenu");
        Engine.Frame();
    }

    static void Do(params string[] commands)
    {
        foreach (var command in commands) Commands.Run(command);
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so this reads as "currently visible".
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    static bool Pressable(GameObject go) => go.GetComponent<Button>().interactable;
    /// <summary>
    /// Panel child k is level k+1, so LevelOpen(levelspanel, 3) asks about level 4.
    /// </summary>
    static bool LevelOpen(GameObject panel, int index) => Pressable(panel.transform.GetChild(index).gameObject);
    /// <summary>
    /// Read on every use rather than cached, so calls after a Boot or scene load see the current
    /// instance.
    /// </summary>
    static LevelSelectionDemo Menu => LevelSelectionDemo.instance;
    static GameManager Game => GameManager.instance;

    /// <summary>
    /// Any mode other than 1 picks the second mode; the short wait lets the description panel
    /// appear before OK is pressed.
    /// </summary>
    static void StartLevel(int mode, int level) =>
        Do("click OnClickPlay", mode == 1 ? "click OnClickFirstMode" : "click OnClickSecondMode", "click OnClickLevel " + level, "wait 0.1", "click OnClickOK");

    /// <summary>
    /// 6.1 seconds covers the 1.1 s before the loading panel plus the 5 s before the complete
    /// panel.
    /// </summary>
    static void Complete() => Do("enter EndTrigger " + Game.Player.name, "wait 6.1");

    [Fact]
    public void FreshMenuOpensOnlyTheFirstLevelOfEachModeAndWinterFromLevelsFourteen()
    {
        Assert.True(LevelOpen(Menu.levelspanel, 0));
        Assert.False(LevelOpen(Menu.levelspanel, 1));
        Assert.True(LevelOpen(Menu.levelspanel2, 15));
        Assert.False(LevelOpen(Menu.levelspanel2, 16));
        Assert.False(Pressable(Menu.WinterMode));
        Assert.True(Menu.winterLock.activeSelf);

        // 14 is the stored progress at which winter mode unlocks, and a reboot is needed for the
        // menu to read it.
        PlayerPrefs.SetInt("levels", 14);
        Boot();
        Assert.True(Pressable(Menu.WinterMode));
        Assert.False(Menu.winterLock.activeSelf);
    }

    [Fact]
    public void ChoosingAModeShowsItsLevelsAndTheBackButtonsLeadBack()
    {
        Do("click OnClickPlay", "click OnClickSecondMode");
        Assert.Equal(2, PlayerPrefs.GetInt("mode"));
        Assert.True(Shown("LevelsPanel2"));
        Assert.False(Shown("ModeSelection"));

        Do("click OnClickLevelsBack");
        Assert.True(Shown("ModeSelection"));
        Assert.False(Shown("LevelsPanel2"));
        Do("click onClickBack");
        Assert.True(Shown("MenuPanel"));
        Assert.False(Shown("LevelSelectionPanel"));
    }

    [Fact]
    public void PickingALevelLoadsItsPointsStartTruckAndWorld()
    {
        PlayerPrefs.SetInt("SelectedPlayer", 1);
        StartLevel(2, 18);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        // Level n uses child n-1, so level 18 turns on child 17 and leaves the others off.
        Assert.True(Game.RespawnPoints.transform.GetChild(17).gameObject.activeSelf);
        Assert.False(Game.RespawnPoints.transform.GetChild(16).gameObject.activeSelf);
        Assert.True(Game.LevelsData.transform.GetChild(17).gameObject.activeSelf);
        Assert.Equal("Truck2", Game.Player.name);
        Assert.Equal(Game.playerpositions.transform.GetChild(17).position, Game.Player.position);
        Assert.True(Shown("WinterWorld") && Shown("SnowParticles") && !Shown("SummerWorld"));
        Assert.Equal("Skybox6", RenderSettings.skybox.name);
        Assert.Equal("SnowRoad", Game.RoadMaterial[2].mainTexture.name);

        // The 4.1 s wait lets the trip home reach the menu before the next StartLevel.
        Do("click OnClickHome", "wait 4.1");
        StartLevel(1, 2);
        Assert.True(Shown("SummerWorld") && !Shown("WinterWorld"));
        Assert.Equal("Skybox2", RenderSettings.skybox.name);
        Assert.Equal("SummerRoad", Game.RoadMaterial[0].mainTexture.name);
    }

    [Fact]
    public void CompletingALevelRaisesTheModesProgressNeverLowersItAndPaysCash()
    {
        StartLevel(1, 3);
        // At 1.1 s only the loading panel shows; the complete panel follows after 5 more seconds.
        Do("enter EndTrigger Truck1", "wait 1.1");
        Assert.True(Shown("LoadingPanel"));
        Assert.False(Shown("LevelCompletePanel"));
        Do("wait 5");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(3, PlayerPrefs.GetInt("levels"));
        // Second-mode progress starts at 15, so completing a first-mode level leaves it unchanged.
        Assert.Equal(15, PlayerPrefs.GetInt("levels2"));
        Assert.Equal(500, PlayerPrefs.GetInt("TotalCash"));

        Do("click OnClickHome", "wait 4.1");
        StartLevel(1, 2);
        // Replaying level 2 keeps progress at 3 but still pays 500, which brings cash to 1000.
        Complete();
        Assert.Equal(3, PlayerPrefs.GetInt("levels"));
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalCash"));

        Do("click OnClickHome", "wait 4.1");
        StartLevel(2, 16);
        Complete();
        Assert.Equal(16, PlayerPrefs.GetInt("levels2"));

        // The reboot shows that progress 3 opens panel child 3, which is level 4, and progress 16
        // opens child 16, which is level 17.
        Boot();
        Assert.True(LevelOpen(Menu.levelspanel, 3));
        Assert.True(LevelOpen(Menu.levelspanel2, 16));
    }

    [Fact]
    public void NextLoadsTheNextLevelAndAfterTheModesLastReturnsToTheLevelSelection()
    {
        StartLevel(1, 14);
        Complete();
        // From level 14, Next opens child 14, which is level 15. Completing level 15 and pressing
        // Next again goes back to the menu instead.
        Do("click OnClickNext", "wait 0.1");
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.True(Game.RespawnPoints.transform.GetChild(14).gameObject.activeSelf);

        Do("click OnClickOK");
        Complete();
        Do("click OnClickNext", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(0, Engine.Errors);
        Assert.True(Shown("LevelSelectionPanel"));
        Assert.False(Shown("MenuPanel"));
        // The asserts show the flag is cleared once the menu has opened on the level selection.
        Assert.Equal(0, PlayerPrefs.GetInt("isLevelSelection"));
        Assert.True(Pressable(Menu.WinterMode));
    }

    [Fact]
    public void CargoInTheWaterFailsTheLevelUnlessAHintIsShown()
    {
        StartLevel(1, 1);
        // The truck is still there at 1.9 s and gone at 2.1 s; the failed panel follows 5 s later.
        Do("hit Cargo1 Water", "wait 1.9");
        Assert.True(Shown("Truck1"));
        Do("wait 0.2");
        Assert.False(Shown("Truck1"));
        Assert.True(Shown("LoadingPanel"));
        Do("wait 5");
        Assert.True(Shown("LevelFailedPanel"));

        Do("click OnClickRestart", "wait 0.1", "click OnClickOK");
        // An active unloading hint stops the same splash from failing the level, even after 7.1 s.
        Game.Truckunloading.SetActive(true);
        Do("hit Cargo1 Water", "wait 7.1");
        Assert.False(Shown("LevelFailedPanel"));
        Assert.False(Shown("LoadingPanel"));
    }

    [Fact]
    public void TheRewardRespawnsAFreshTruckAtTheLastCheckpointEntered()
    {
        StartLevel(1, 2);
        // The truck entered Checkpoint2 last. Traffic entering Checkpoint1 afterwards must not
        // count as a checkpoint.
        Do("enter Checkpoint1 Truck1", "enter Checkpoint2 Truck1", "enter Checkpoint1 Traffic", "hit Cargo1 Water", "wait 7.1");
        // Asking for the reward before "click Show" must not spawn a truck.
        Do("click RewardForWatchVideo");
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));

        Do("click Show", "click RewardForWatchVideo");
        var truck = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal("Truck1(Clone)", truck.name);
        Assert.Equal(GameObject.Find("Checkpoint2").transform.position, truck.transform.position);
        Assert.True(truck.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.False(truck.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        var watch = Game.levelFailedPanel.transform.GetChild(0).gameObject;
        // The failed panel stays up for about a second after the respawn, then gameplay returns.
        Do("wait 0.9");
        Assert.True(Shown("LevelFailedPanel"));
        Do("wait 0.2");
        Assert.False(Shown("LevelFailedPanel"));
        Assert.True(Shown("GamePlayPanel"));
        // Counted from the respawn, the watch button is locked at 4.9 s and pressable again at 5.1
        // s.
        Do("wait 3.8");
        Assert.False(Pressable(watch));
        Do("wait 0.2");
        Assert.True(Pressable(watch));
    }

    [Fact]
    public void EscapePausesAfterFiveSecondsAndResumes()
    {
        StartLevel(1, 1);
        var body = GameObject.Find("Truck1").GetComponent<Rigidbody>();
        // Escape acts at once: the body turns kinematic, audio pauses and the loading panel shows,
        // while the pause panel waits 5 s.
        Do("key Escape");
        Assert.True(body.isKinematic && AudioListener.pause && Shown("LoadingPanel"));
        Do("wait 4.9");
        Assert.False(Shown("PausePanel"));
        Do("wait 0.2");
        Assert.True(Shown("PausePanel"));
        Assert.True(Time.timeScale < 0.001f);

        // A second Escape undoes each effect of the first, including the time scale.
        Do("key Escape");
        Assert.True(Shown("GamePlayPanel") && !Shown("PausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(body.isKinematic || AudioListener.pause);
    }

    [Fact]
    public void TimeEndWatchVideoRestartAndHome()
    {
        StartLevel(1, 4);
        // The time-end panel appears 5 s after the timeout.
        Do("click LevelFailedOnTimeEnd", "wait 5.1");
        Assert.True(Shown("TimeEndPanel"));
        Do("click watchVideo");
        Assert.True(Shown("WatchVideoPanel"));

        // Restart goes back to the description of the same level, level 4 (child 3), with normal
        // speed restored.
        Do("click OnClickRestart", "wait 0.1");
        Assert.True(Shown("LevelDescriptionPanel") && !Shown("TimeEndPanel") && !Shown("WatchVideoPanel"));
        Assert.True(Game.RespawnPoints.transform.GetChild(3).gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Do("click OnClickPause", "wait 5.1", "click OnClickHome", "wait 4.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(Shown("MenuPanel"));
    }

    [Fact]
    public void TheStoreUnlocksOnlyWhenPaid()
    {
        StartLevel(1, 1);
        Do("click UnLockAllLevels", "click UnlockAllTrucks");
        // Without payment neither key is written and first-mode progress stays at 0.
        Assert.Equal("", PlayerPrefs.GetString("AllLevels") + PlayerPrefs.GetString("alltrucks"));
        Assert.Equal(0, PlayerPrefs.GetInt("levels"));
        Assert.True(Pressable(GameObject.Find("AllTrucksButton")));

        // Reset in finally so a failing click cannot leave later tests paying.
        Billing.answerPaid = true;
        try
        {
            Do("click UnLockAllLevels", "click UnlockAllTrucks");
        }
        finally
        {
            Billing.answerPaid = false;
        }
        Assert.False(Pressable(GameObject.Find("AllTrucksButton")));
        Do("click OnClickHome", "wait 4.1", "click OnClickPlay");
        Assert.True(LevelOpen(Menu.levelspanel, 14));
        // Unlocking everything opens the last child of each panel: 14 in the first, 29 in the
        // second.
        Assert.True(LevelOpen(Menu.levelspanel2, 29));
        Assert.True(Pressable(Menu.WinterMode));
        Assert.False(Pressable(Menu.AllLevelsButton));
    }

    [Fact]
    public void EachLevelStartPlaysTheNextTrackAndWraps()
    {
        StartLevel(1, 1);
        // The first start plays Track2, so every level start moves on one track; after Track3 it
        // wraps back to Track1.
        Assert.Equal("Track2", Game.PlayAudio.clip.name);
        Assert.True(Game.PlayAudio.isPlaying);
        Do("click OnClickRestart", "wait 0.1");
        Assert.Equal("Track3", Game.PlayAudio.clip.name);
        Do("click OnClickRestart", "wait 0.1");
        Assert.Equal("Track1", Game.PlayAudio.clip.name);
    }

    [Fact]
    public void TrafficResumesAtForTriggerAndIsAligned()
    {
        StartLevel(1, 1);
        var traffic = GameObject.Find("Traffic");
        // Neither Traffic entering nor the truck leaving resumes it; only Traffic leaving calls
        // Resume, which sets moving.
        Do("enter ForTrigger Traffic", "exit ForTrigger Truck1");
        Assert.False(traffic.GetComponent<splineMove>().moving);
        Do("exit ForTrigger Traffic");
        Assert.True(traffic.GetComponent<splineMove>().moving);
        Assert.True(GameObject.Find("Wheel2").transform.localEulerAngles.x > 0);

        // Entering the zone sets the traffic to a fixed angle of (10, 90, 0).
        Do("enter ForStopZRotation Traffic");
        Assert.Equal(new Vector3(10, 90, 0), traffic.transform.localEulerAngles);
        Do("exit ForTrigger StopZ");
        Assert.Equal(new Vector3(10, 0, 0), GameObject.Find("TrafficStop").transform.localEulerAngles);
    }

    [Fact]
    public void CameraDragMapPieceRoadAndTruckBody()
    {
        // Read during the level start, then reset at once so the colour does not leak into other
        // tests.
        StoreManager.truckcolor = 1;
        StartLevel(1, 1);
        StoreManager.truckcolor = 0;
        Assert.Equal("Blue", GameObject.Find("Body").GetComponent<changematerial>().bodymaterial.mainTexture.name);
        var orbit = GameObject.Find("Camera-4-Orbit").transform;
        var own = GameObject.Find("DragCamera").transform;
        // The asserts trace two rotators. The orbit only counts the drag made between "EnableDrag
        // true" and "EnableDrag false", so it reaches 10. The own camera reaches 30 from the three
        // drags of 10, ignores the 5 after DisableDrag and reaches 35 after EnableDrag.
        Do("drag 10");
        Assert.Equal(0f, orbit.localEulerAngles.y);
        Do("click EnableDrag true", "drag 10", "click EnableDrag false", "drag 10");
        Assert.Equal(10f, orbit.localEulerAngles.y);
        Do("click DisableDrag", "drag 5");
        Assert.Equal(30f, own.localEulerAngles.y);
        Do("click EnableDrag", "drag 5");
        Assert.Equal(35f, own.localEulerAngles.y);

        // The map piece hides between 2.9 s and 3.1 s after the truck enters.
        Do("enter MapPiece Truck1", "wait 2.9");
        Assert.True(Shown("MapPiece"));
        Do("wait 0.2");
        Assert.False(Shown("MapPiece"));
        // The road scrolls at half a unit per second: at Time.time 8 the offset is -4, checked to
        // 3 decimals.
        Assert.Equal(-Time.time * 0.5f, Game.RoadMaterial[0].mainTextureOffset.x, 3);
    }
}
