/*
 * Fires a new player bullet group on each Launch, 0.8 above the launcher and 0.5 further on z; for
 * id 3 the side bullets are pushed outward by an amount that sweeps back and forth across shots.
 */
using UnityEngine;
public class PlayerBulletStraightLineLaunch : PlayerLaunch
{
    Transform selfTran;

    int animIndex = 0;

    public float dis = 0.6f;
    public int Count = 15;

    int sign =1;

    void Awake()
    {
        selfTran = transform;
    }

    public override void Init()
    {
        base.Init();
        bulletList.Clear();
        animIndex = 0;
    }

    public override void Launch()
    {
        BaseBullet[] bulletArr = BulletManager.Instance.CreatGroupPlayerBullet(id, this);
        bulletArr[0].transform.parent.position = transform.position + new Vector3(0, 0.8f, 0.5f);
        bulletList.AddRange(bulletArr);
        SetBulletPos(bulletArr);
        for (int i = 0; i < bulletArr.Length; i++)
        {
            bulletArr[i].LaunchBullet();
        }
        if (isAttackDisplay)
        {
            SetSortingLayerName(bulletArr[0].transform.parent, "UIParticle");
            bulletArr[0].transform.parent.localScale = Vector3.one * 0.6f;
            SetGameObjecLayer(bulletArr[0].transform.parent, 15);
        }
    }



    void SetBulletPos(BaseBullet[] bullet)
    {
        switch (id)
        {
            case 3:
                for (int i = 0; i < bullet.Length; i++)
                {
                    // Bullets left or right of centre move outward, and a bullet at x = 0 is left
                    // in place.
                    if (bullet[i].transform.localPosition.x > 0)
                    {
                        bullet[i].transform.localPosition = GetPos(bullet[i].transform.localPosition, bullet[i].transform.localPosition + Vector3.right * dis, Count);
                    }
                    else if (bullet[i].transform.localPosition.x < 0)
                    {
                        bullet[i].transform.localPosition = GetPos(bullet[i].transform.localPosition, bullet[i].transform.localPosition + Vector3.left * dis, Count);
                    }
                }
                break;
        }
    }

    Vector3 GetPos( Vector3 startPos,Vector3 endPos,int count)
    {
        // animIndex advances on every call, including twice in one volley that has two side
        // bullets, so with Count 15 and dis 0.6 the first call offsets by 0 and the next by
        // 0.6*1/15 = 0.04.
        Vector3 temp = startPos+(endPos-startPos)*animIndex / count ;
        animIndex += sign;
        // The index bounces between 0 and count, so after reaching count it steps back down by one
        // per call.
        if (animIndex >= count)
        {
            sign = -1;
            animIndex = count;
        }
        else if (animIndex <= 0)
        {
            sign = 1;
            animIndex = 0;
        }
        return temp;
    }
}
