using UnityEngine;

/// <summary>
/// Counts as progress the first time the player touches it.
/// </summary>
public class PlatformView : MonoBehaviour
{
    bool isReached;

    void OnCollisionEnter(Collision collision)
    {
        if (!isReached && collision.gameObject.layer == CONSTANT.PLAYER_LAYER)
        {
            isReached = true;
            Controller.self.levelController.UpdateProgress(gameObject);
        }
    }
}
