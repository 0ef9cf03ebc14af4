using UnityEngine;

/// <summary>
/// A lost run first offers the revive countdown, once a run and while a video is available. Else,
/// and when the countdown ends, the game-over menu shows.
/// </summary>
public class UIGameOver : MonoBehaviour
{
    public static UIGameOver Instance;

    public GameObject revivePanel;
    public GameObject menu;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        if (!Controller.self.levelController.IsLevelSuccess() && !GlobalData.isReviveTaken && AdService.IsVideoAvailable())
        {
            menu.SetActive(false);
            revivePanel.SetActive(true);
        }
        else
        {
            ShowGameOverMenu();
        }
    }

    public void ShowGameOverMenu()
    {
        revivePanel.SetActive(false);
        menu.SetActive(true);
        GlobalData.isReviveTaken = false;
        AdService.Instance.CheckToShowFullScreenAd();
    }
}
