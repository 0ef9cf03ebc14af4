using UnityEngine;

/// <summary>
/// A run of platforms that LevelController lays end to end along z.
/// </summary>
public class PlatformSetView : MonoBehaviour
{
    public float size;
    public PlatformView[] platformViews;
    public GameObject finishLine;
}
