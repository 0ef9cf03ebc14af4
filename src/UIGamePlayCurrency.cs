using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin balance shown during play. Until its screen first opens there is no label to write.
/// </summary>
public class UIGamePlayCurrency : MonoBehaviour
{
    static Text label;
    public Text text;

    private void Awake()
    {
        label = text;
    }

    public static void UpdateCurrency(int balance)
    {
        if (label != null) label.text = balance.ToString();
    }
}
