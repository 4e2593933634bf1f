using System.Collections.Generic;

public class PlayerBulletPositionInfo
{
    public float PosX;
    public float PosY;
    public float RotY;
    public float RotZ;
}

/// <summary>
/// The player bullet table, StreamingAssets/PlayerBullet.txt, read the first time Instance is
/// used; each row gives a prefab name for each bullet.
/// </summary>
public class PlayerBulletData
{
    static PlayerBulletData instance;
    public static PlayerBulletData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerBulletData();
            }
            return instance;
        }
    }

    Dictionary<int, string[]> rows = BulletTable.Load("PlayerBullet.txt");

    public int GetCount(int id) { return int.Parse(rows[id][1]); }
    public float GetSpeed(int id) { return BulletTable.Float(rows[id][2]); }
    public string GetSpeedChangeType(int id) { return rows[id][3]; }
    public string[] GetPrefabName(int id) { return rows[id][4].Split(','); }

    public PlayerBulletPositionInfo[] GetPositionInfo(int id)
    {
        float[][] bullets = BulletTable.Bullets(rows[id][5]);
        PlayerBulletPositionInfo[] infos = new PlayerBulletPositionInfo[bullets.Length];
        for (int i = 0; i < bullets.Length; i++)
        {
            infos[i] = new PlayerBulletPositionInfo { PosX = bullets[i][0], PosY = bullets[i][1], RotY = bullets[i][2], RotZ = bullets[i][3] };
        }
        return infos;
    }
}
