/*
 * Shakes the camera through the shared CameraVibrator whenever anything collides with this object.
 */
using UnityEngine;

public class Rip : MonoBehaviour {
    private CameraVibrator cameraVibrator;

	// Use this for initialization
	void Start () {
		cameraVibrator = CameraVibrator.cameraVibrator; 
	}

	void OnCollisionEnter2D(Collision2D col)
	{
        cameraVibrator.Vibrate();
	}
}
