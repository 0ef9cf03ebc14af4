/*
 * Runs the revive countdown. A radial fill drains from 1 to 0 over five seconds, and the skip
 * button appears after two seconds. When the fill runs out, control passes to the game-over menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRevive : MonoBehaviour {
    public Image reviveCounterImage;
    public GameObject skipButton;

    float countdown = 1f;

    void OnEnable() {
        countdown = 1f;
    }

    void Update() {
        if (countdown > 0) {
            countdown -= Time.deltaTime / 5f;
            if (countdown < 0.6f) skipButton.SetActive(true);
            reviveCounterImage.fillAmount = countdown;
        }
        else {
            UIGameOver.Instance.ShowGameOverMenu();
            // Disabling stops Update, so the menu opens only once. OnEnable resets the timer the
            // next time the panel is shown.
            enabled = false;
        }
    }

    public void Revive() {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button);
        AdService.Instance.ShowVideoAd(VideoType.REVIVAL);
    }

    public void Close() {
        enabled = false;
        UIGameOver.Instance.ShowGameOverMenu();
    }
}
