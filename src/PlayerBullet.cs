/*
 * Player projectile that reads its speed and speed-change type for its id from PlayerBulletData
 * after the shared setup; the type string must name a SpeedType member.
 */
using UnityEngine;

public class PlayerBullet : BaseBullet
{
    public override void Init(int id)
    {
        base.Init(id);
        
        speed = PlayerBulletData.Instance.GetSpeed(id);
        curSpeedType = (SpeedType)System.Enum.Parse(typeof(SpeedType), PlayerBulletData.Instance.GetSpeedChangeType(id));
    }

    public override void Move()
    {
        transform.Translate(transform.up * speed * Time.fixedDeltaTime, Space.World);//匀速移动   
    }
}
