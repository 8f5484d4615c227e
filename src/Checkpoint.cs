/*
 * Tracks the last checkpoint the player passed and respawns the chosen vehicle there. Each
 * checkpoint's trigger stores its own transform in the static lastPoint when a collider tagged
 * tagToCheck enters it. Start copies the current level and the vehicle prefab picked through
 * PlayerPrefs into statics. The static Reset then spawns that prefab at lastPoint and activates
 * one child under the player's first child, chosen by level number.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public string tagToCheck = "Player";
    public static Transform SpawnPoint;
    /// <summary>
    /// Shared across all checkpoints, so entering any one replaces the respawn point for the whole
    /// level; it stays null until the first trigger entry, and Reset needs it set.
    /// </summary>
    public static Transform lastPoint;
    /// <summary>
    /// Written by every instance's Start, so with several checkpoints, whichever Start runs last
    /// decides the prefab and level that Reset uses.
    /// </summary>
    public static Transform moto;
    /// <summary>
    /// Order must match the SelectedPlayer indices; index 0 is used when no selection was saved,
    /// because PlayerPrefs.GetInt returns 0 for a missing key.
    /// </summary>
    public Transform[] playerPrefabs;
    public static int levelNo; 
    

    private void Start()
    {
     
       
        // Requires LevelSelectionDemo.instance to exist before this Start runs.
        levelNo = LevelSelectionDemo.instance.CurrentLevel;
        moto = playerPrefabs[PlayerPrefs.GetInt("SelectedPlayer")].transform;
    }
     private void OnTriggerEnter(Collider col)
    {
        // The first test skips re-entry into the checkpoint that is already current, so only
        // reaching a different checkpoint updates lastPoint.
        if (lastPoint != transform && col.tag == tagToCheck)
        {
            
            lastPoint = transform;
            print (lastPoint.name);
        }
    }

    public static void Reset()
    {
        print("Enter in reset");      
       // Spawns the prefab at the stored checkpoint's position and rotation; moto and lastPoint
       // must both be set, which needs a Start call and a trigger entry first.
       Instantiate(moto, lastPoint.position, lastPoint.rotation);
        print("Level No = " + levelNo);
        print("enter in respwn");
        // The lookup is by tag, so the activated child belongs to the new clone only when it is
        // the sole Player-tagged object in the scene.
        GameObject obj = GameObject.FindGameObjectWithTag("Player");
        print("Player Name  = " + obj.name);
        // Only level 1 uses the cached levelNo; levels 2 to 30 are compared against
        // LevelSelectionDemo.instance.CurrentLevel as read at call time. Each branch activates one
        // child of the player's first child: level 8 activates index 6, and level 14 activates
        // index 3. Several levels share an index, and a level outside 1 to 30 activates nothing.
        if (levelNo == 1)
        {
            // The player's first child needs at least seven children, since indices up to 6 are
            // used.
            obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 2)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.SetActive(true);


        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 3)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 4)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(3).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 5)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 6)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 7)
        {
            // Level 7 uses child 1, as levels 2, 15, 21 and 29 do.
            obj.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 8)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(6).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 9)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }

        else if (LevelSelectionDemo.instance.CurrentLevel == 10)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 11)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(6).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 12)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 13)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 14)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(3).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 15)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 16)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(3).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 17)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(6).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 18)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 19)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 20)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(4).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 21)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 22)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 23)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(6).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 24)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 25)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(6).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 26)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(6).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 27)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.SetActive(true);

        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 28)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (LevelSelectionDemo.instance.CurrentLevel == 29)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(1).gameObject.SetActive(true);
        }

        else if (LevelSelectionDemo.instance.CurrentLevel == 30)
        {
            obj.transform.GetChild(0).gameObject.transform.GetChild(3).gameObject.SetActive(true);

        }
    }
}
