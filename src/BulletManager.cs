/*
 * Spawns bullets from the pooled "Bullet" SpawnPool and recycles them. Each creation call builds a
 * new empty group object, spawns the bullets for a bullet id under it and lays them out from the
 * per-id data tables, whose count, positions and prefab names are read once per id and cached in
 * the two dictionaries. RecycleBullet moves a bullet back under the pool, despawns it and destroys
 * its group once the group has no children left. Instance is set in Awake and the pool is fetched
 * in Start, so the creation calls rely on Start having run.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;
using DG.Tweening;

public class BulletManager : MonoBehaviour
{
    public static BulletManager Instance = null;

    /// <summary>
    /// Cached layout for one player bullet id: Count entries are read from PosInfo, and
    /// PrefabNameArr is indexed per bullet, so both need at least Count items.
    /// </summary>
    public class PlayerBulletGroupStru
    {
        public int Id;
        public int Count;
        public PlayerBulletPositionInfo[] PosInfo;
        public string[] PrefabNameArr;
    }

    /// <summary>
    /// Cached layout for one enemy bullet id; only PrefabNameArr[0] is used, so every bullet in the
    /// group shares one prefab.
    /// </summary>
    public class EnemyBulletGroupStru
    {
        public int Id;

        public int Count;

        public EnemyBulletPositionInfo[] PosInfo;

        public string[] PrefabNameArr;
    }


    void Awake()
    {
        Instance = this;
    }

    SpawnPool bulletPool;

    void Start()
    {
        bulletPool = PoolManager.Pools["Bullet"];
    }
    float animTime = 0;
    /// <summary>
    /// animTime counts 30 units per second of unpaused time; CreatEnemyBullet copies it into each
    /// new animator's clipTime, so enemy bullets spawned at different times start their clips from
    /// the same running clock.
    /// </summary>
    void LateUpdate()
    {
        if (GameData.Instance == null)
        {
            return;
        }
        if (GameData.Instance.IsPause)
        {
            return;
        }
        animTime+= Time.deltaTime * 30;
    }
    Dictionary<int, PlayerBulletGroupStru> playerBulletGroup = new Dictionary<int, PlayerBulletGroupStru>();

    Dictionary<int, EnemyBulletGroupStru> enemyBulletGroup = new Dictionary<int, EnemyBulletGroupStru>();

    public EnemyBullet[] CreatEnemyBullet(int bulletId, BaseBulletLaunch launch)
    {
        // A new group is made on every call, so each volley can be moved as one unit.
        GameObject bulletGroup = new GameObject();
        bulletGroup.name = "EnemyBulletSharp:" + bulletId;
        bulletGroup.transform.parent = Instance.transform;
        // The first request for an id reads the enemy data tables, and later requests reuse the
        // cached entry.
        if (!enemyBulletGroup.ContainsKey(bulletId))
        {
            EnemyBulletGroupStru tempStrGroup = new EnemyBulletGroupStru();
            int count = EnemyBulletData.Instance.GetCount(bulletId);
            EnemyBulletPositionInfo[] positionInfo = EnemyBulletData.Instance.GetPositionInfo(bulletId);
            string prefabName = EnemyBulletData.Instance.GetPrefabName(bulletId);
            tempStrGroup.Id = bulletId;
            tempStrGroup.PosInfo = positionInfo;
            tempStrGroup.PrefabNameArr = new string[] { prefabName };
            tempStrGroup.Count = count;
            enemyBulletGroup.Add(bulletId, tempStrGroup);
        }

        EnemyBullet[] enemyBulletArr = new EnemyBullet[enemyBulletGroup[bulletId].Count];
        for (int i = 0; i < enemyBulletGroup[bulletId].Count; i++)
        {
            Transform tran = bulletPool.Spawn(enemyBulletGroup[bulletId].PrefabNameArr[0]);
            EnemyBullet bullet = tran.GetComponent<EnemyBullet>();
            bullet.launch = launch;
            bullet.Init(bulletId);
            if (bullet.anim!=null)
            {
                bullet.anim.clipTime = animTime;
            }
            enemyBulletArr[i] = bullet;
            // Bullets start together at the group origin; FirstAnimTargetPos and DelayTime tell
            // EnemyBullet's first animation where each one goes and after how long.
            bullet.transform.parent = bulletGroup.transform; 
            bullet.transform.localEulerAngles = new Vector3(0, enemyBulletGroup[bulletId].PosInfo[i].RotY, enemyBulletGroup[bulletId].PosInfo[i].RotZ);
   
            bullet.isEnemyBullet = true;
            bullet.transform.localPosition = Vector3.zero;

            // The target's z is fixed at -0.8 whatever the table holds.
            bullet.FirstAnimTargetPos = new Vector3(enemyBulletGroup[bulletId].PosInfo[i].PosX, enemyBulletGroup[bulletId].PosInfo[i].PosY, -0.8f);
            bullet.DelayTime = enemyBulletGroup[bulletId].PosInfo[i].DelayTime;
        }
        return enemyBulletArr;
    }



    public Laser[] CreatPlayerLaser(int bulletId, BaseBulletLaunch launch)
    {
        GameObject bulletGroup = new GameObject();
        bulletGroup.name = "Laser:" + bulletId;
        // Player lasers follow the player by being parented to it, while an attack display keeps
        // them under the manager instead.
        if (!launch.isAttackDisplay)
        {
            bulletGroup.transform.parent = PlayerController.Instance.transform;
        }
        else
        {
            bulletGroup.transform.parent = this.transform;
        }

        // The group sits 0.5 further on z than the launcher, and each laser is then placed at its
        // table x and y relative to the group.
        bulletGroup.transform.position = launch.transform.position + new Vector3(0, 0, 0.5f);

        if (!playerBulletGroup.ContainsKey(bulletId))
        {
            PlayerBulletGroupStru tempStrGroup = new PlayerBulletGroupStru();
            int count = PlayerBulletData.Instance.GetCount(bulletId);
            PlayerBulletPositionInfo[] positionInfo = PlayerBulletData.Instance.GetPositionInfo(bulletId);
            string[] prefabName = PlayerBulletData.Instance.GetPrefabName(bulletId);
            tempStrGroup.Id = bulletId;
            tempStrGroup.PosInfo = positionInfo;
            tempStrGroup.PrefabNameArr = prefabName;
            tempStrGroup.Count = count;
            playerBulletGroup.Add(bulletId, tempStrGroup);
        }

        Laser[] laserArr = new Laser[playerBulletGroup[bulletId].Count];
        for (int i = 0; i < playerBulletGroup[bulletId].Count; i++)
        {
            Transform tran = bulletPool.Spawn(playerBulletGroup[bulletId].PrefabNameArr[i]);
            Laser bullet = tran.GetComponent<Laser>();
            bullet.launch = launch;
            bullet.Init(bulletId);
            laserArr[i] = bullet;
            tran.parent = bulletGroup.transform;
            tran.localScale = Vector3.one;
            bullet.transform.localEulerAngles = new Vector3(0, playerBulletGroup[bulletId].PosInfo[i].RotY, playerBulletGroup[bulletId].PosInfo[i].RotZ);
            bullet.isEnemyBullet = false;
            //设置角色碰撞ID
            bullet.LayerMask = 23;
            bullet.transform.localPosition = new Vector3(playerBulletGroup[bulletId].PosInfo[i].PosX, playerBulletGroup[bulletId].PosInfo[i].PosY, 0);
        }
        return laserArr;
    }



    

    public BaseBullet[] CreatGroupPlayerBullet(int bulletId, BaseBulletLaunch launch)
    {
        GameObject bulletGroup = new GameObject();
        bulletGroup.name = "PlayerBulletSharp:" + bulletId;
        // Unlike the laser group, this group is not positioned here; the caller moves it into
        // place.
        bulletGroup.transform.parent = Instance.transform;
        if (!playerBulletGroup.ContainsKey(bulletId))
        {
            PlayerBulletGroupStru tempStrGroup = new PlayerBulletGroupStru();
            int count = PlayerBulletData.Instance.GetCount(bulletId);
            PlayerBulletPositionInfo[] positionInfo = PlayerBulletData.Instance.GetPositionInfo(bulletId);
            string[] prefabName = PlayerBulletData.Instance.GetPrefabName(bulletId);
            tempStrGroup.Id = bulletId;
            tempStrGroup.PosInfo = positionInfo;
            tempStrGroup.PrefabNameArr = prefabName;
            tempStrGroup.Count = count;
            playerBulletGroup.Add(bulletId, tempStrGroup);
        }

        BaseBullet[] playerBulletArr = new BaseBullet[playerBulletGroup[bulletId].Count];
        for (int i = 0; i < playerBulletGroup[bulletId].Count; i++)
        {
            Transform tran = bulletPool.Spawn(playerBulletGroup[bulletId].PrefabNameArr[i]);
            BaseBullet bullet = tran.GetComponent<BaseBullet>();
            bullet.launch = launch;
            bullet.Init(bulletId);
            playerBulletArr[i] = bullet;
            tran.parent = bulletGroup.transform;
            tran.localScale = Vector3.one;
            bullet.transform.localEulerAngles = new Vector3(0, playerBulletGroup[bulletId].PosInfo[i].RotY, playerBulletGroup[bulletId].PosInfo[i].RotZ);
            bullet.isEnemyBullet = false;
            bullet.transform.localPosition = new Vector3(playerBulletGroup[bulletId].PosInfo[i].PosX, playerBulletGroup[bulletId].PosInfo[i].PosY, 0);
        }
        return playerBulletArr;
    }


    public void CreateEnergySphere(Vector3 pos)
    {
        // The sphere is spawned at pos and starts rising at once.
        Transform tempTran = bulletPool.Spawn("EnergySphere");
        tempTran.position = pos;
        tempTran.GetComponent<EnergySphere>().Launch();

    }

    public void RecycleBullet(Transform tran)
    {
        //防止Enemy里面的子弹这里回收失败
        if (tran.parent != bulletPool.transform)
        {
            // Bullets inside a group are moved back under the pool before despawning, and once the
            // last one leaves, the empty group object is destroyed.
            Transform bulletGroup = tran.parent;
            tran.parent = bulletPool.transform;
            bulletPool.Despawn(tran);
            if (bulletGroup.childCount <= 0)
            {
                Destroy(bulletGroup.gameObject);
            }
        }
        else
        {
            // Bullets already parented to the pool are despawned directly.
            bulletPool.Despawn(tran);
        }
    }
}
