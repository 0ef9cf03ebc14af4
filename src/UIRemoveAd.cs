/*
 * Shows or hides the object of the first instance to wake, through static calls that need that
 * instance to exist.
 */
using UnityEngine;

/// <summary>
/// The remove-ads button.
/// </summary>
public class UIRemoveAd : MonoBehaviour
{
    static UIRemoveAd Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public static void ShowButton()
    {
        Instance.gameObject.SetActive(true);
    }

    public static void RemoveButton()
    {
        Instance.gameObject.SetActive(false);
    }
}
