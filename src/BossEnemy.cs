using UnityEngine;

/// <summary>
/// A boss fires its volleys from curBulletStartPos after curBulletDalayTime.
/// </summary>
public class BossEnemy : BaseEnemy
{
    public Transform curBulletStartPos;
    public float curBulletDalayTime = 0;
}
