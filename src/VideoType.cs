/// <summary>
/// What a rewarded video pays out.
/// </summary>
public enum VideoType
{
    COINS,
    REVIVAL
}
