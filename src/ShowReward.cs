using UnityEngine;

public class ShowReward : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Show()
    {
        // The flag is written before the request, so it stays set whatever the ad outcome.
        PlayerPrefs.SetInt("add",1);
        SDKManager.GetInstance().AdShowRequest_Unity(5,3001);
    }
}
