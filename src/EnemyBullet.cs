/*
 * Enemy projectile whose behaviour is read per id from EnemyBulletData in Init. LaunchBullet
 * starts a coroutine that waits DelayTime, optionally tweens the bullet from the group origin to
 * FirstAnimTargetPos, then aims it by its TowardsToPlayer type and sets isFlying, so that the base
 * FixedUpdate starts calling Move. Move can steer toward the player for the first two seconds and
 * spins the first child, and the pause event pauses and resumes the entry tween.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class EnemyBullet :BaseBullet
{
    TowardsToPlayerType curTowardsToPlayerType;
    //自身是否拥有动画
    bool isSelfAnim;

    Vector3 firstAnimTargetPos;

    //自身动画播放非matrix动画的时间
    float selfAnimWaitTime;
    //曲线是否旋转自身
    bool isRotate = false;

    //需要旋转的曲线对象
    Transform rotateTran;

    //是否追踪玩家
    bool isTracking = false;
    //追踪时长
    float trackingTime = 2;
    //目标位置
    Transform target;
    //父物体位置
    Transform parentTrn;

    float rotateSpeed = 200f;

    public float DelayTime = 0;

    public Vector3 FirstAnimTargetPos
    {
        get { return firstAnimTargetPos; }
        set
        {
            firstAnimTargetPos = value;

        }
    }

    public override void Init(int id)
    {
        base.Init(id);
        curTowardsToPlayerType = EnemyBulletData.Instance.GetIsTowardsToPlayer(id);
        isSelfAnim = EnemyBulletData.Instance.GetIsSelfAnim(id);

        speed = EnemyBulletData.Instance.GetSpeed(id);
        // The data string has to name a SpeedType member exactly, otherwise Enum.Parse throws.
        curSpeedType = (SpeedType)System.Enum.Parse(typeof(SpeedType), EnemyBulletData.Instance.GetSpeedChangeType(id));
        isTracking = EnemyBulletData.Instance.GetIsTracking(id);
        selfAnimWaitTime = EnemyBulletData.Instance.GetSelfAnimWaitTime(id);
        speedFactor = EnemyBulletData.Instance.GetSpeedFactor(id);
        isRotate = EnemyBulletData.Instance.GetIsRotate(id);
        // Reset on each Init because pooled instances are reused and Move runs this timer down to
        // zero.
        trackingTime = 2;
        target = PlayerController.Instance.transform;
        // The prefab needs at least one child, and that child is what isRotate spins.
        rotateTran = transform.GetChild(0);
    }

    public override void LaunchBullet()
    {
        StartCoroutine("FirstLevelAnim");
    }

    IEnumerator FirstLevelAnim()
    {
        // WaitForSeconds counts scaled time and does not look at GameData's pause flag.
        yield return new WaitForSeconds(DelayTime);
        if (isSelfAnim)
        {
            float time = selfAnimWaitTime;
            transform.DOLocalMove(FirstAnimTargetPos, time).SetId("FirstLevelAnim");
            
            // The countdown only advances while unpaused, matching the tween, which the pause
            // handler stops.
            while (time > 0)
            {
                while (GameData.Instance.IsPause)
                {
                    yield return null;
                }
                time -= Time.deltaTime;
                yield return null;
            }
        }
        // Snapping to the target finishes any unfinished tween and also places bullets that have
        // no entry animation.
        transform.localPosition = FirstAnimTargetPos;
        if (curTowardsToPlayerType == TowardsToPlayerType.RandomTowards)
        {
            // The int overload of Random.Range excludes its maximum, so the added turn is between
            // -45 and 44 degrees.
            transform.localEulerAngles += new Vector3(0, 0, Random.Range(-45, 45));

        }
        else if (curTowardsToPlayerType == TowardsToPlayerType.BornTowardsToPlayer)
        {
            //设置一个目标点；带小跳动一下
            Vector3 randomTargetPos = target.position + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0);
            Vector3 tempDir = randomTargetPos - transform.position;
            tempDir.z = 0;
            tempDir.Normalize();
            transform.up = tempDir;

        }
        else if (curTowardsToPlayerType == TowardsToPlayerType.CenterTowardsToPlayer)
        {
            if (parentTrn == null)
            {
                parentTrn = transform.parent;
            }
            // Aiming from the group's centre gives every bullet of a group the same direction.
            Vector3 tempDir = target.position - parentTrn.position;
            tempDir.z = 0;
            tempDir.Normalize();
            // The cross product is zero when parent.up is already parallel or exactly opposite to
            // the direction, and the parent is then left as it is.
            if (Vector3.Cross(parentTrn.up, tempDir) != Vector3.zero)
            {
                parentTrn.up = tempDir;
            }
            transform.up = tempDir;
        }
        isFlying = true;
        yield return null;
    }

    public override void Move()
    {
        if (GameData.Instance.IsPause)
            return;
        float deltaTime = Time.fixedDeltaTime;
        if (isTracking)
        {
            if (trackingTime > 0)
            {
                Vector3 tempDir = target.position - transform.position;
                tempDir.Normalize();
                tempDir.z = 0;
                transform.up = tempDir;

                trackingTime -= deltaTime;
            }
            else
            {
                isTracking = false;
            }
        }
        transform.Translate(transform.up * speed * deltaTime, Space.World);//匀速移动   

        if (isRotate)
        {
            // Only the child spins, so the travel direction, which is taken from this transform's
            // up, is unchanged.
            rotateTran.Rotate(rotateTran.forward * rotateSpeed * deltaTime, Space.World);
        }
    }


    void OnEnable()
    {
        if (GameData.Instance == null)
        {
            return;
        }
        // Subscribing only while enabled means inactive, despawned bullets stop receiving pause
        // changes.
        GameData.Instance.IsPauseChangeEvent += DoTweenAnimPause;
    }

    void OnDisable()
    {
        if (GameData.Instance == null)
        {
            return;
        }
        GameData.Instance.IsPauseChangeEvent -= DoTweenAnimPause;
    }

    void DoTweenAnimPause(bool isPause)
    {
        if (isPause)
        {
            // Tweens are found by the shared id, so this pauses every enemy bullet's entry tween,
            // and each enabled bullet repeats the call.
            if (DOTween.IsTweening("FirstLevelAnim"))
            {
                DOTween.Pause("FirstLevelAnim");
            }
        }
        else
        {
            if (DOTween.IsTweening("FirstLevelAnim"))
            {
                DOTween.Play("FirstLevelAnim");
            }
        }
    }
}
