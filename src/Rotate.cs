using UnityEngine;

public class Rotate : MonoBehaviour {
    /// <summary>
    /// The angle is kept here rather than read back from eulerAngles, so Unity's angle
    /// normalisation never feeds into the next frame.
    /// </summary>
    private Vector3 angle; 

	// Use this for initialization
	void Start () {
        angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
        // Spins about Y at 100 degrees per second, whatever the frame rate.
        angle.y += Time.deltaTime * 100f;
        transform.eulerAngles = angle;
	}
}
