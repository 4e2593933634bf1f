/*
 * Drives one pooled projectile: after a launcher has set launch and called Init, the base
 * LaunchBullet sets isFlying, and each FixedUpdate then adjusts speed, moves the bullet along its
 * up axis and, on every sixth step, recycles it if it has left the play area. Collisions are
 * sorted by the tag that isEnemyBullet assigns: player bullets damage enemies, and enemy bullets
 * damage the player unless a protection flag is set. Dead hands the bullet back to its launcher,
 * which drops it from its list and returns it to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BaseBullet : MonoBehaviour
{
    public enum SpeedType
    {
        Constant,
        Accelerate,
    }

    public float damage = 5.0f;

    protected int id;
    public float speed;
    protected SpeedType curSpeedType;
    protected Transform selfTran;
    public tk2dSpriteAnimator anim;
    protected float speedFactor = 16;      //加速度
    public bool isFlying = false;
   
    private int count = 0;
    private bool _isEnemyBullet = false;
    public BaseBulletLaunch launch;
    /// <summary>
    /// Setting this picks both the tag and the physics layer, and OnTriggerEnter branches on the
    /// tag set here.
    /// </summary>
    public bool isEnemyBullet
    {
        get { return _isEnemyBullet; }
        set
        {
            _isEnemyBullet = value;
            if (_isEnemyBullet)
            {
                gameObject.tag = "EnemyBullet";
                gameObject.layer = LayerMask.NameToLayer("EnemyBullet");
            }
            else
            {
                gameObject.tag = "PlayerBullet";
                gameObject.layer = LayerMask.NameToLayer("PlayerBullet");
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        
        // The bullet is recycled on any collider tagged Enemy, even one without a BaseEnemy to
        // damage.
        if (selfTran.tag.CompareTo("PlayerBullet") == 0 && other.tag.CompareTo("Enemy") == 0)
        {
            BaseEnemy enemy = other.GetComponent<BaseEnemy>();
            if (enemy != null)
            {
                //播放撞击特效;
                float randomHeightYOffset =0.2f+ Random.value*0.5f;
                Vector3 hitPos = transform.position + new Vector3(0, randomHeightYOffset, -2.0f);
                SceneParticleController.Instance.PlayDicParticle(Random.value< 0.5f ? "FX_shouji01":"FX_shouji02", hitPos, enemy.transform, enemy.transform, 0);

                enemy.BeAttack(damage);
            }
            Dead();
        }
        else if(selfTran.tag.CompareTo("EnemyBullet") == 0 && other.tag.CompareTo("Player") == 0)
        {
            // Dead runs before the protection checks, so the bullet disappears even when the
            // player takes no damage.
            Dead();
            if (PlayerController.Instance.HasShielding)
                return;
            if (PlayerController.Instance.isInvincible)
                return;
            if (PlayerController.Instance.isBulletProtected)
                return;

            GameData.Instance.HP -= damage;
            GameData.Instance.BeHit++;
            //播放受击特效；
            GamePlayerUIControllor.Instance.ShowGetInjuredEffect();
            //进入子弹保护期，也是一种无敌时间
            PlayerController.Instance.StartBulletProtect();
        }
    }

    public virtual void Init(int id)
    {
        selfTran = transform;
        this.id = id;
        if (anim != null)
        {
            anim.Play();
        }
        isFlying = false;

        // launch must already be assigned, as BulletManager does before calling Init; the damage
        // comes from the launcher, not from the prefab.
        damage = launch.bulletDamage;
    }

    public virtual void LaunchBullet()
    {
        isFlying = true;
    }

    public virtual void Move()
    {
        transform.Translate(transform.up * speed * Time.fixedDeltaTime, Space.World);//匀速移动   
    }

    

    public void CheckOutBounds()
    {
        // Bounds are in world units around the origin: a bullet at x = 10.5 or at y = -7.2 is
        // recycled.
        if(Mathf.Abs(selfTran.position.x)>10 || Mathf.Abs(selfTran.position.y) > 7)
        {
            Dead();
        }
    }

    void FixedUpdate()
    {
        UpdateControl();
    }

    void  SetSpeed()
    {
        if (curSpeedType == SpeedType.Constant)
        {
            // A constant speed is left as it is.
        }
        else if (curSpeedType == SpeedType.Accelerate)
        {
            // Speed grows linearly: with speedFactor 16 and a fixed step of 0.02 s, each step adds
            // 0.32.
            speed += speedFactor * Time.fixedDeltaTime;  
        }
    }

    protected void UpdateControl()
    {
        if (!isFlying)
            return;
        SetSpeed();
        this.Move();
        // count runs from 1 to 6, so the bounds check happens on every sixth fixed step rather
        // than on each one.
        count++;
        if (count > 5)
        {
            CheckOutBounds();
            count = 0;
        }
    }

    public virtual void Dead()
    {
        isFlying = false;
        // RecycleBullet removes this bullet from the launcher's list and despawns it.
        launch.RecycleBullet(this);

        if (anim != null)
        {
            anim.StopAndResetFrame();
        }
    }
}
