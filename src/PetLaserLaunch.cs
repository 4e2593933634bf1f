/*
 * Creates its lasers once after each Init and, on every timed Launch, has all tracked lasers
 * repeat their sweep, so damage is dealt once per cooldown.
 */
using UnityEngine;
using System.Collections.Generic;
public class PetLaserLaunch : PlayerLaunch
{

    bool refreshState = false;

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
                // For an attack display, the lasers' group is moved to layer 15 and to the
                // UIParticle sorting layer.
                SetGameObjecLayer(laserArr[0].transform.parent, 15);
                SetSortingLayerName(laserArr[0].transform.parent, "UIParticle");
            }
        }
        for (int i = 0; i < bulletList.Count; i++)
        {
            bulletList[i].LaunchBullet();
        }
    }
}
