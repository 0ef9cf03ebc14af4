/// <summary>
/// Flags shared by the game's scripts.
/// </summary>
public static class GlobalData
{
    public static bool isInGamePlay;
    public static bool isGameOver;
    public static bool isInPause;
    /// <summary>
    /// UIGameOver reads this when its screen opens, so the revive is offered once a run.
    /// ShowGameOverMenu sets it back to false.
    /// </summary>
    public static bool isReviveTaken;
    public static bool isInPurchasePage;
    public static bool isToSwitch;
    public static bool isToMove;
    public static bool isToFallBall;
    public static bool isScoredFirst;
    public static bool isToShowGameOverUI;
}
