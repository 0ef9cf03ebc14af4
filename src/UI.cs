using UnityEngine;

/// <summary>
/// Shows one screen at a time. shownScreen starts as the screen the scene opens on, the menu.
/// </summary>
public class UI : MonoBehaviour
{
    public static UI Instance;

    public Canvas UICanvas;
    public GameObject gamePlayPrefab;
    public GameObject gameOverPrefab;
    public GameObject shownScreen;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Show(GameObject screen)
    {
        shownScreen.SetActive(false);
        shownScreen = screen;
        screen.SetActive(true);
    }
}
