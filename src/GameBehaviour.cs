using UnityEngine;
using UnityEngine.UI;

public static class GameBehaviour
{
    /// <summary>
    /// True when an active UI graphic under the canvas covers the screen position.
    /// </summary>
    public static bool IsPointerOverUIObject(Canvas canvas, Vector3 position)
    {
        foreach (Graphic graphic in canvas.GetComponentsInChildren<Graphic>())
        {
            if (graphic.screenRect.Contains(position))
            {
                return true;
            }
        }
        return false;
    }
}
