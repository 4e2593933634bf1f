using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does what a level scene and the editor would: builds the scene's objects and the bullet
/// prefabs with blank art, then runs the engine's frame loop. The game itself is in src/.
/// </summary>
public class ExampleScene
{
    public GameObject player, pet, enemy, boss;
    public PlayerBulletStraightLineLaunch playerLaunch;
    public PetLaserLaunch petLaunch;
    public EnemyBulletBaseLaunch enemyLaunch, bossLaunch;
    public SpawnPool pool;
    public BulletPrefabCollection prefabCollection;
    public Image injuredImage;

    public static ExampleScene Build()
    {
        LayerMask.layers["EnemyBullet"] = 8;
        LayerMask.layers["PlayerBullet"] = 9;
        LayerMask.layers["UI"] = 15;
        LayerMask.layers["Enemy"] = 23;
        ExampleScene scene = new ExampleScene();

        Transform[] bullets = { Prefab<EnemyBullet>("EnemyBullet", 0.3f), Prefab<PlayerBullet>("PlayerBullet", 0.2f), Prefab<Laser>("Laser", 0), Prefab<EnergySphere>("EnergySphere", 0) };
        GameObject poolObject = new GameObject("Bullet");
        poolObject.SetActive(false);
        scene.pool = poolObject.AddComponent<SpawnPool>();
        scene.pool.poolName = "Bullet";
        scene.pool.prefabs.AddRange(bullets);
        poolObject.SetActive(true);
        scene.prefabCollection = new GameObject("BulletPrefabCollection").AddComponent<BulletPrefabCollection>();
        scene.prefabCollection.bulletPrefabs = bullets;

        new GameObject("BulletManager").AddComponent<BulletManager>();
        new GameObject("GameData").AddComponent<GameData>().HP = 100;
        new GameObject("SceneParticleController").AddComponent<SceneParticleController>().particlePrefabs =
            new[] { "FX_shouji01", "FX_shouji02", "FX_zidanxiaoshi01" }.Select(name => Template(name).transform).ToArray();
        GamePlayerUIControllor ui = new GameObject("GamePlayerUI").AddComponent<GamePlayerUIControllor>();
        scene.injuredImage = ui.injuredImage = Template("InjuredOverlay").AddComponent<Image>();
        scene.injuredImage.transform.parent = ui.transform;

        scene.player = Body("Player", "Player", 0, new Vector3(0, -5, 0), 0.8f);
        scene.player.AddComponent<PlayerController>();
        scene.playerLaunch = Launcher<PlayerBulletStraightLineLaunch>(scene.player, 3, 10, 0.2f, 0);
        scene.pet = new GameObject("Pet");
        scene.pet.transform.parent = scene.player.transform;
        scene.pet.transform.localPosition = new Vector3(0.6f, 0.5f, 0);
        scene.petLaunch = Launcher<PetLaserLaunch>(scene.pet, 2, 2, 0.5f, 0);

        scene.enemy = Body("Enemy", "Enemy", 23, new Vector3(0, 3, 0), 0.8f);
        scene.enemy.AddComponent<BaseEnemy>().hp = 1000;
        scene.enemyLaunch = Launcher<EnemyBulletBaseLaunch>(scene.enemy, 1, 5, 1, 0.5f);

        scene.boss = Body("Boss", "Enemy", 23, new Vector3(-4, 4, 0), 1);
        BossEnemy boss = scene.boss.AddComponent<BossEnemy>();
        boss.hp = 500;
        boss.curBulletDalayTime = 0.3f;
        boss.curBulletStartPos = new GameObject("BulletStartPos").transform;
        boss.curBulletStartPos.parent = scene.boss.transform;
        boss.curBulletStartPos.localPosition = new Vector3(0, -1, 0);
        scene.bossLaunch = Launcher<EnemyBulletBaseLaunch>(scene.boss, 2, 10, 2, 1);
        return scene;
    }

    // A prefab asset: an inactive template that the pool and the collection clone.
    static Transform Prefab<T>(string name, float radius) where T : MonoBehaviour, new()
    {
        GameObject prefab = Template(name);
        prefab.AddComponent<Renderer>();
        if (radius > 0)
            prefab.AddComponent<SphereCollider>().radius = radius;
        T component = prefab.AddComponent<T>();
        if (component is BaseBullet bullet)
            bullet.anim = prefab.AddComponent<tk2dSpriteAnimator>();
        if (component is EnemyBullet)
            new GameObject("Sprite").AddComponent<Renderer>().transform.parent = prefab.transform;
        return prefab.transform;
    }

    static GameObject Template(string name)
    {
        GameObject template = new GameObject(name);
        template.SetActive(false);
        return template;
    }

    static GameObject Body(string name, string tag, int layer, Vector3 position, float radius)
    {
        GameObject body = new GameObject(name) { tag = tag, layer = layer };
        body.transform.position = position;
        body.AddComponent<SphereCollider>().radius = radius;
        return body;
    }

    static T Launcher<T>(GameObject owner, int id, float damage, float coolTime, float delay) where T : BaseBulletLaunch, new()
    {
        T launch = owner.AddComponent<T>();
        launch.id = id;
        launch.bulletDamage = damage;
        launch.coolTime = coolTime;
        launch.delay = delay;
        return launch;
    }

    public static void Main(string[] args)
    {
        int seconds = args.Length > 0 ? int.Parse(args[0]) : 10;
        ExampleScene scene = Build();
        for (int second = 0; second < seconds; second++)
        {
            SceneLoop.Run(1);
            int inFlight = scene.playerLaunch.bulletList.Concat(scene.enemyLaunch.bulletList).Concat(scene.bossLaunch.bulletList).Count(b => b.isFlying);
            Console.WriteLine($"{Time.time,4:F0}s  HP {GameData.Instance.HP}  BeHit {GameData.Instance.BeHit}  enemy {Hp(scene.enemy)}  boss {Hp(scene.boss)}  bullets in flight {inFlight}");
        }
    }

    static string Hp(GameObject enemy)
    {
        return enemy == null ? "gone" : "hp " + enemy.GetComponent<BaseEnemy>().hp;
    }
}
