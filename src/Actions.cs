using System.Collections;
using UnityEngine;

public static class Actions
{
    /// <summary>
    /// Scales the object to scale over the given seconds of game time.
    /// </summary>
    public static IEnumerator ZoomTo(GameObject target, Vector3 scale, float seconds)
    {
        Vector3 from = target.transform.localScale;
        for (float time = 0; time < seconds; time += Time.deltaTime)
        {
            target.transform.localScale = Vector3.Lerp(from, scale, time / seconds);
            yield return null;
        }
        target.transform.localScale = scale;
    }
}
