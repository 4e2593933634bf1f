using UnityEngine;

/// <summary>
/// An enemy with hp: it starts the launchers on its object and is destroyed when hp reaches 0.
/// </summary>
public class BaseEnemy : MonoBehaviour
{
    public float hp = 100;

    void Start()
    {
        foreach (BaseBulletLaunch launch in GetComponents<BaseBulletLaunch>())
        {
            launch.Init();
            launch.StartLaunch();
        }
    }

    public void BeAttack(float damage)
    {
        hp -= damage;
        if (hp <= 0)
        {
            Destroy(gameObject);
        }
    }
}
