/*
 * A single popup shows a title, a button text and, when asked, a close button, then hands the
 * player's choice to the callback given to Open. Open stores that callback and shows the panel.
 * OnButton and OnCloseButton hide the panel and call the callback with true or false.
 * OpenCoinPopUp offers a coin video only when AdService reports one available, and starts the
 * video only on true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup with a title, a button and an optional close button. The button calls back with true,
/// the close button with false.
/// </summary>
public class IncentivePopUp : MonoBehaviour
{
    public static IncentivePopUp Instance;

    public GameObject panel;
    public Text titleText;
    public Text buttonText;
    public GameObject closeButton;

    Action<bool> onClose;

    private void Awake()
    {
        // The first instance to wake stays Instance; a later one leaves it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void Open(string title, string button, bool showCloseButton, Action<bool> onClose)
    {
        titleText.text = title;
        buttonText.text = button;
        closeButton.SetActive(showCloseButton);
        this.onClose = onClose;
        panel.SetActive(true);
    }

    public void OpenCoinPopUp()
    {
        if (AdService.IsVideoAvailable())
        {
            Open("WATCH A VIDEO FOR 50 COINS?", "WATCH", true,
                (isButtonClicked) =>
                {
                    if (isButtonClicked)
                    {
                        AdService.Instance.ShowVideoAd(VideoType.COINS);
                    }
                });
        }
    }

    public void OnButton()
    {
        Close(true);
    }

    public void OnCloseButton()
    {
        Close(false);
    }

    void Close(bool isButtonClicked)
    {
        panel.SetActive(false);
        onClose(isButtonClicked);
    }
}
