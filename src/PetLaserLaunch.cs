using UnityEngine;
using System.Collections.Generic;
public class PetLaserLaunch : BaseBulletLaunch
{

    bool refreshState = false;

    /// <summary>
    /// Init marks the lasers for rebuild; the next Launch creates them once and later launches only
    /// sweep again.
    /// </summary>
    public override void Init()
    {
        base.Init();
        refreshState = true;
    }

    public override void Launch()
    {
        if (refreshState)
        {
            refreshState = false;
            Debug.Log(transform.position);
            Laser[] laserArr = BulletManager.Instance.CreatPlayerLaser(id, this);
            bulletList.AddRange(laserArr);
            if (isAttackDisplay)
            {
                // During display, layer 15 and the "UIParticle" sorting layer put the lasers with
                // the UI camera.
                SetGameObjecLayer(laserArr[0].transform.parent, 15);
                SetSortingLayerName(laserArr[0].transform.parent, "UIParticle");
            }
        }
        for (int i = 0; i < bulletList.Count; i++)
        {
            bulletList[i].LaunchBullet();
        }
    }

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
