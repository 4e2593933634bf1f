/*
 * Player laser that never moves on its own; each LaunchBullet sweeps a capsule along its up axis
 * and damages every BaseEnemy found on the single layer set through LayerMask.
 */
using UnityEngine;

public class Laser : BaseBullet
{

    public Transform particleTran;

    int layerMask;
    public int LayerMask
    {
        get { return layerMask; }
        set { layerMask = value; }
    }

    public float sweepRadius = 0.2f;

    public float sweepDistance = 15;

    public override void Init(int id)
    {
        base.Init(id);
    }

    public override void Move()
    {
       
    }

    public override void LaunchBullet()
    {
        Vector3 temppos = transform.position;
        // The capsule spans from one unit behind to one unit ahead along forward, has radius
        // sweepRadius and is swept sweepDistance along up; hits are handled at once, so damage
        // lands each time the launcher fires.
        RaycastHit[] hits = Physics.CapsuleCastAll(temppos-transform.forward, temppos + transform.forward, sweepRadius, transform.up, sweepDistance, (1 << layerMask));
        foreach (RaycastHit hit in hits)
        {
            if (!isEnemyBullet)
            {
                BaseEnemy enemy = hit.transform.GetComponent<BaseEnemy>();
                if (enemy != null)
                {
                    enemy.BeAttack(damage);
                    //播放撞击特效;
                    float randomHeightYOffset =  0.2f+Random.value*0.5f;
                    Vector3 hitPos = enemy.transform.position + new Vector3(0, randomHeightYOffset, -2.0f);
                    SceneParticleController.Instance.PlayDicParticle(Random.value < 0.5f ? "FX_shouji01" : "FX_shouji02", hitPos, enemy.transform, enemy.transform, 0);

                }
            }
        }
    }
}
