/*
 * DisableEffect deactivates this effect's GameObject without destroying it.
 */
using UnityEngine;

public class FireEffect : MonoBehaviour {
    #region Method Definations
    public void DisableEffect()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
