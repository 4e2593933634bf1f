using System.Collections.Generic;

/// <summary>
/// How an enemy bullet picks its direction once it is out; None keeps the table direction.
/// </summary>
public enum TowardsToPlayerType
{
    None,
    RandomTowards,
    BornTowardsToPlayer,
    CenterTowardsToPlayer,
}

public class EnemyBulletPositionInfo
{
    public float PosX;
    public float PosY;
    public float RotY;
    public float RotZ;
    public float DelayTime;
}

/// <summary>
/// The enemy bullet table, StreamingAssets/EnemyBullet.txt, read the first time Instance is used.
/// </summary>
public class EnemyBulletData
{
    static EnemyBulletData instance;
    public static EnemyBulletData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EnemyBulletData();
            }
            return instance;
        }
    }

    Dictionary<int, string[]> rows = BulletTable.Load("EnemyBullet.txt");

    public int GetCount(int id) { return int.Parse(rows[id][1]); }
    public string GetPrefabName(int id) { return rows[id][2]; }
    public float GetSpeed(int id) { return BulletTable.Float(rows[id][3]); }
    public string GetSpeedChangeType(int id) { return rows[id][4]; }
    public float GetSpeedFactor(int id) { return BulletTable.Float(rows[id][5]); }
    public TowardsToPlayerType GetIsTowardsToPlayer(int id) { return (TowardsToPlayerType)System.Enum.Parse(typeof(TowardsToPlayerType), rows[id][6]); }
    public bool GetIsSelfAnim(int id) { return bool.Parse(rows[id][7]); }
    public float GetSelfAnimWaitTime(int id) { return BulletTable.Float(rows[id][8]); }
    public bool GetIsTracking(int id) { return bool.Parse(rows[id][9]); }
    public bool GetIsRotate(int id) { return bool.Parse(rows[id][10]); }

    public EnemyBulletPositionInfo[] GetPositionInfo(int id)
    {
        float[][] bullets = BulletTable.Bullets(rows[id][11]);
        EnemyBulletPositionInfo[] infos = new EnemyBulletPositionInfo[bullets.Length];
        for (int i = 0; i < bullets.Length; i++)
        {
            infos[i] = new EnemyBulletPositionInfo { PosX = bullets[i][0], PosY = bullets[i][1], RotY = bullets[i][2], RotZ = bullets[i][3], DelayTime = bullets[i][4] };
        }
        return infos;
    }
}
