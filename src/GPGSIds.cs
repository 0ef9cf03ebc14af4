/// <summary>
/// Exposes a leaderboard identifier with the same value as CONSTANT.LEADERBOARD_ID.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_best_score = "YOUR_LEADERBOARD_ID";
}
