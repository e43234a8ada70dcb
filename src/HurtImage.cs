using UnityEngine;

public class HurtImage : MonoBehaviour {
    #region Method Difination
    /// <summary>
    /// Deactivates instead of destroying, so the image can be shown again later.
    /// </summary>
    public void SetUnActive()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
