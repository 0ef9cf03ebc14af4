using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run's score, shown in scoreText. The last and the best score are saved.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;
    public static int score;

    public Text scoreText;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void ResetScore()
    {
        score = 0;
        scoreText.text = score.ToString();
    }

    public void IncreaseScore(int amount)
    {
        score += amount;
        scoreText.text = score.ToString();

        PlayerPrefs.SetInt(CONSTANT.LAST_SCORE_KEY, score);
        if (score > PlayerPrefs.GetInt(CONSTANT.BEST_SCORE_KEY))
        {
            PlayerPrefs.SetInt(CONSTANT.BEST_SCORE_KEY, score);
        }
    }
}
