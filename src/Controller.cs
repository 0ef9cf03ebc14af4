/*
 * Exposes the first-awakened instance statically so other scripts reach the player, level and
 * camera controllers.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
	public static Controller self;
	public PlayerController playerController;
	public LevelController levelController;
	public CameraController cameraController;
	
	void Awake()   {
		if(self == null)    {
			self = this;
		}
	}
}
