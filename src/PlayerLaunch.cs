using UnityEngine;

/// <summary>
/// Base of the player's launchers: moves a display launcher's bullets onto the UI layers.
/// </summary>
public class PlayerLaunch : BaseBulletLaunch
{
    /// <summary>
    /// Recursive; applies to all descendants, not to the root itself.
    /// </summary>
    public void SetSortingLayerName(Transform trans,string layerName)
    {
        foreach (Transform tran in trans)
        {
            if (tran.gameObject.GetComponent<Renderer>() != null)
            {
                tran.gameObject.GetComponent<Renderer>().sortingLayerName = layerName;
            }
            SetSortingLayerName(tran, layerName);
        }
    }

    public void SetGameObjecLayer(Transform trans, int layer)
    {
        foreach (Transform tran in trans)
        {
            tran.gameObject.layer = layer;
            SetGameObjecLayer(tran, layer);
        }
    }
}
