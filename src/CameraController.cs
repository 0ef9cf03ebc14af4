/*
 * Eases a camera rig toward the player view each physics step until game over, stores a
 * field-of-view value derived from a default, and fires a shake animation trigger.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public Transform cameraParent;
	public static Camera mainCamera;
	public float defaultFOV;
	private float fov;

	public Animator anim;

	private void Awake() {
		mainCamera = Camera.main;
		ResetFOV();
	}

	private void FixedUpdate()
	{
		if(GlobalData.isGameOver)   return;
		
		// Each step closes an eighth of the remaining gap, so the follow moves fast when far
		// behind and slows as it nears the player.
		Vector3 updatePosition = Vector3.Lerp(cameraParent.transform.position, Controller.self.playerController.playerView.transform.position, 0.125f);

		cameraParent.transform.position = updatePosition;
	}

	public void IncreaseFOV(float magnitude)   {
		fov = defaultFOV + magnitude;
	}

	public void ResetFOV()  {
		fov = defaultFOV;
	}

	public void DoShake()    {
		anim.SetTrigger("DoShake");
	}
}
