/*
 * Retires a water segment once the player has passed it and is more than 80 units away. It does
 * nothing after game over.
 */
using UnityEngine;

public class WaterView : MonoBehaviour {
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (GlobalData.isGameOver) {
            return;
        }
        if (Controller.self.playerController.playerView.transform.position.z > transform.position.z && Vector3.Distance(Controller.self.playerController.playerView.transform.position, transform.position) > 80f) {
            // Keeps the level's count of active water segments in step.
            Controller.self.levelController.currentWaterCount--;
            gameObject.SetActive(false);
        }
    }
}
