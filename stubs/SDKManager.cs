// Stand-in for the ad SDK: a request to show an ad is printed, and no ad is shown.
using UnityEngine;

public class SDKManager
{
    static SDKManager instance;

    public static SDKManager GetInstance() => instance ??= new SDKManager();

    public void AdShowRequest_Unity(int adType, int placement) => Debug.Log("ad request " + adType + " " + placement + ": no ad shown");
}
