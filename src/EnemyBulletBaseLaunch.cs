/*
 * Fires enemy volleys: each Launch spawns one group for this launcher's id, either at its own
 * position or, on a boss with a current start point, at that point after the boss's delay counted
 * in unpaused time.
 */
using UnityEngine;
using System.Collections;

public class EnemyBulletBaseLaunch : BaseBulletLaunch
{
    public Transform bulletStartPos;
    Transform selfTran;
    BaseEnemy enemy;
    void Awake()
    {
        selfTran = transform;
    }

    public override void Init()
    {
        base.Init();
        enemy =  GetComponent<BaseEnemy>();
    }

    public override void Launch()
    {
        BossEnemy boss = GetComponent<BossEnemy>();
        if (boss != null && boss.curBulletStartPos!=null)
        {
            // The start position is read now, so the volley appears where the start point was when
            // Launch ran, not where it is after the delay.
            StartCoroutine(IEAnimationDelayLaunch(boss.curBulletStartPos.position, boss.curBulletDalayTime));
        }
        else
        {
            RealLaunch(transform.position);
        }
    }

    IEnumerator IEAnimationDelayLaunch(Vector3 pos,float delay = 0)
    {
        float cal = 0;
        while (cal < delay)
        {
            while (GameData.Instance.IsPause)
            {
                yield return null;
            }
            cal += Time.deltaTime;
            yield return null;
        }

        RealLaunch(pos);
    }

    void RealLaunch(Vector3 position)
    {
        EnemyBullet[] enemyBulletArr = BulletManager.Instance.CreatEnemyBullet(id, this);
        // Every bullet sits at the group's local origin, so moving the group places the whole
        // volley; the array must hold at least one bullet.
        enemyBulletArr[0].transform.parent.position = position;
        bulletList.AddRange(enemyBulletArr);
        for (int i = 0; i < enemyBulletArr.Length; i++)
        {
            enemyBulletArr[i].launch = this;
            // LaunchBullet only starts each bullet's entry coroutine, and movement begins once
            // that coroutine sets isFlying.
            enemyBulletArr[i].LaunchBullet();
        }
    }
}
