using UnityEngine;

/// <summary>
/// The score and coins shown during play.
/// </summary>
public class UIGameInfo : MonoBehaviour
{
    public static UIGameInfo Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
