/*
 * Shakes the camera up and down for a short time after Vibrate is called. The component turns its
 * own Update on for each shake and off again when the shake ends. Its static field points to the
 * instance whose Awake ran last.
 */
using UnityEngine;

public class CameraVibrator : MonoBehaviour {
    #region Variables Declaration
    new Camera camera;

    float originalY;
    
    [SerializeField]
    float duration = 0.2f;
    [SerializeField]
    float amplitudeMax = 0.5f;
    float angularSpeed = 90f;
    float phaseInitial = 90f;

    float amplitude;
    float amplitudeRestoreSpeed = 1f;
    float phase;

    public static CameraVibrator cameraVibrator;
    #endregion

    #region Method Difination
    // Use this for initialization
    void Awake()
    {
        cameraVibrator = this;

        camera = GetComponent<Camera>();
        // With the defaults this is 0.5 / 0.2 = 2.5 per second, so a full shake fades out in 0.2
        // seconds.
        amplitudeRestoreSpeed = amplitudeMax / duration;
    }

    public void Vibrate()
    {
        amplitude = amplitudeMax;
        phase = phaseInitial;
        
        // The rest height is the camera's y when no shake is running; a shake still running
        // (Update still enabled) keeps its own.
        if (!enabled)
        {
            originalY = camera.transform.position.y;
        }
        
        enabled = true;
    }

    void Update()
    {
        // The clamp below makes the amplitude exactly zero. That frame puts the camera back at
        // originalY, and the next frame turns Update off.
        if (amplitude == 0f)
        {
            enabled = false;
            return;
        }

        amplitude -= amplitudeRestoreSpeed * Time.deltaTime;
        if (amplitude < 0f)
        {
            amplitude = 0f;
        }

        // Mathf.Cos reads phase in radians.
        phase += angularSpeed * Time.deltaTime;

        float y = originalY + Mathf.Cos(phase) * amplitude;
        
        Vector3 position = camera.transform.position;
        position.y = y;
        camera.transform.position = position;
        
    }
    #endregion
}
