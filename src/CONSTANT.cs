/// <summary>
/// Holds shared constants: Unity layer indices, preference key strings, leaderboard identifiers, a
/// car prefab folder path and external page addresses, all used by name elsewhere.
/// </summary>
public static class CONSTANT {
    /// <summary>
    /// These layer indices are compile-time constants, so each must match the layer the relevant
    /// objects are assigned to.
    /// </summary>
    public const int PLAYER_LAYER = 8;
    public const int PLATFORM_LAYER = 9;
    public const int RUBY_LAYER = 10;
    public const int OBSTACLE_LAYER = 11;
    public const int EXCLUDE_DAY_NIGHT_LAYER = 12;
    public const int SPEED_LAYER = 13;    
    
    public const string BEST_SCORE_KEY = "best_score_key";
    public const string KICER_BEST_SCORE_KEY = "KICER_BEST_SCORE_KEY";
    public const string LAST_SCORE_KEY = "last_score_key";

    public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// The path ends with a slash, so a car prefab name can be appended directly.
    /// </summary>
    public const string CAR_PREFAB_PATH = "Prefabs/Cars/";

    public const string CAR_PREFAB_KEY = "CAR_PREFAB_KEY";    
    public const string RATE_URL = "https://play.google.com/store/apps/details?id=com.example.riskyroad";
    public const string FB_PAGE = "https://www.facebook.com/profile.php?id=YOUR_PAGE_ID";
    public const string MORE = "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";
}   
