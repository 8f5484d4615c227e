using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;
    public GameObject MenuPanel, LevelSelectionPanel, ShopPanel;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // GameManager.OnClickNext sets this after a mode's last level, so the menu opens on the
        // level selection once.
        if (PlayerPrefs.GetInt("isLevelSelection") == 1)
        {
            OnClickPlay();
            PlayerPrefs.SetInt("isLevelSelection", 0);
        }
    }

    /// <summary>
    /// Shows the level selection in place of the menu panel; LevelSelectionDemo.onClickBack reverses it.
    /// </summary>
    public void OnClickPlay()
    {
        MenuPanel.SetActive(false);
        LevelSelectionPanel.SetActive(true);
    }

    public void LoadGamePlay()
    {
        Application.LoadLevel("GamePlay");
    }
}
