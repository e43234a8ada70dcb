/*
 * Destroys its own GameObject when DestroyAtEnd is called.
 */
using UnityEngine;

public class ChangeGunEffect : MonoBehaviour {
    #region Method Definations
    public void DestroyAtEnd()
    {
        Destroy(gameObject);
    }
    #endregion
}
