using UnityEngine;
using System.Collections;

/// <summary>
/// Scene singleton on the player: the shield, invincibility and bullet protection that block enemy
/// bullets, and the start of every launcher on the player and its pet.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance = null;

    public bool HasShielding = false;
    public bool isInvincible = false;
    public bool isBulletProtected = false;
    //子弹保护期时长
    public float bulletProtectTime = 1.5f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        foreach (BaseBulletLaunch launch in GetComponentsInChildren<BaseBulletLaunch>())
        {
            launch.Init();
            launch.StartLaunch();
        }
    }

    public void StartBulletProtect()
    {
        StartCoroutine(IEBulletProtect());
    }

    IEnumerator IEBulletProtect()
    {
        isBulletProtected = true;
        yield return new WaitForSeconds(bulletProtectTime);
        isBulletProtected = false;
    }
}
