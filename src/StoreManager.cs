using UnityEngine;

public class StoreManager : MonoBehaviour
{
    public static StoreManager instance;
    public static int truckcolor;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Opens every level button of both modes, and with "levels" at 14 winter mode too.
    /// </summary>
    public void UnLockAllLevels()
    {
        if (Billing.Buy("alllevels"))
        {
            PlayerPrefs.SetString("AllLevels", "true");
            PlayerPrefs.SetInt("levels", 14);
            PlayerPrefs.SetInt("levels2", 29);
        }
    }

    public void UnlockAllTruck()
    {
        if (Billing.Buy("alltrucks"))
        {
            PlayerPrefs.SetString("alltrucks", "true");
        }
    }

    /// <summary>
    /// The reward for a watched video: ShowReward.Show sets "add" before the rewarded ad.
    /// </summary>
    public void RewardForWatchVideo2()
    {
        if (PlayerPrefs.GetInt("add") == 1)
        {
            GameManager.instance.Respawnplayer();
            PlayerPrefs.SetInt("add", 0);
        }
    }
}
