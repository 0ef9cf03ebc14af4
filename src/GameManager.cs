/*
 * Drives the game's state flow by setting the shared GlobalData flags, swapping UI screens and
 * reporting analytics events. Start resets to the menu, DoPlay enters gameplay and releases the
 * car, and a fall ends the run through DoGameOver. DoRevive reloads scene 0 with isReviveTaken
 * set. The new instance's Start then goes through DoReset straight into DoPlay, keeping the score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        AnalyticsService.Report("menu_scene");
        DoReset();
    }

    public void DoPlay()
    {
        Debug.Log("Play");
        GlobalData.isInGamePlay = true;
        GlobalData.isGameOver = false;

        UI.Instance.Show(UI.Instance.gamePlayPrefab);

        AnalyticsService.Report("game_play_scene");

        // With isDown true and a non-kinematic body, PlayerController accelerates the car from the
        // next physics step while it is grounded.
        Controller.self.playerController.isDown = true;
        Controller.self.playerController.playerView.rb.isKinematic = false;
    }

    public void DoGameOver()
    {
        GlobalData.isGameOver = true;
        GlobalData.isInGamePlay = false;
        GlobalData.isToSwitch = false;
        GlobalData.isToMove = false;

        SoundManager.Instance.StopBG(SoundManager.Instance.bg);
        UIGameInfo.Instance.Hide();
        UI.Instance.Show(UI.Instance.gameOverPrefab);
        AnalyticsService.Report("game_over_scene");
    }


    public void DoReset()
    {
        UIPurchasePageCurrency.UpdateCurrency(StoreManager.GetBalance("VIRTUAL_CURRENCY"));
        UIGamePlayCurrency.UpdateCurrency(StoreManager.GetBalance("VIRTUAL_CURRENCY"));

        GlobalData.isToFallBall = false;
        GlobalData.isToSwitch = false;
        GlobalData.isScoredFirst = false;
        GlobalData.isToShowGameOverUI = false;

        if (!SoundManager.Instance.bg.isPlaying)
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.bg);
        }
        SoundManager.Instance.index = 0;
        GlobalData.isInGamePlay = false;
        GlobalData.isGameOver = false;
        GlobalData.isInPurchasePage = false;

        // After a revive the scene reload lands here, and skipping ResetScore keeps the previous
        // run's score.
        if (GlobalData.isReviveTaken)
        {
            DoPlay();
        }
        else
        {
            ScoreManager.Instance.ResetScore();
        }
    }

    public void DoPause()
    {
        GlobalData.isInPause = !GlobalData.isInPause;
        // A timeScale of 0 freezes physics and scaled time while paused.
        Time.timeScale = GlobalData.isInPause ? 0f : 1f;
    }

    public void DoReplay()
    {
        Navigation.Instance.LoadScene(0);
    }

    public void DoRevive()
    {
        AnalyticsService.Report("revival_scene");
        GlobalData.isReviveTaken = true;
        GlobalData.isInPause = false;
        // Time.timeScale survives scene loads, so it is reset in case a revive arrives while
        // paused.
        Time.timeScale = 1f;
        Navigation.Instance.LoadScene(0);
    }
}
