/*
 * Drives the example scene frame by frame and checks each bullet job by its visible effects:
 * bullet counts in the launchers' lists, transforms, HP, layers and pooled objects. SceneTest's
 * constructor rebuilds the scene before every test, and the tests read shared singletons such as
 * GameData.Instance and PlayerController.Instance. For that reason the assembly attribute runs
 * tests one at a time. Most tests advance time with SceneLoop.Run or RunUntil, change one setting
 * such as a launcher id, pause flag or destroyed object, and then assert on the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene afresh and runs the frame loop.
/// </summary>
public abstract class SceneTest
{
    protected readonly ExampleScene scene;

    protected SceneTest()
    {
        SceneLoop.Clear();
        scene = ExampleScene.Build();
    }

    /// <summary>
    /// Counts simulated time by adding Time.deltaTime after each frame until done() is true. If
    /// done() is already true, no frame runs at all.
    /// </summary>
    protected static void RunUntil(Func<bool> done, float maxSeconds)
    {
        for (float t = 0; !done(); t += Time.deltaTime)
        {
            // Checked before each frame, so the loop stops with a failure once the summed frame
            // time reaches maxSeconds while done() is still false.
            Assert.True(t < maxSeconds, "timed out");
            SceneLoop.Frame();
        }
    }

    protected float Hp(GameObject enemy) => enemy.GetComponent<BaseEnemy>().hp;
}

/// <summary>
/// One test a job.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void EnemyVolleyFiresItsTableGroupAfterTheDelayEveryCoolTime()
    {
        SceneLoop.Run(0.4f);
        Assert.Empty(scene.enemyLaunch.bulletList);
        // The volley has not appeared at 0.4 s and must appear within the next 0.2 s, so the start
        // delay falls between 0.4 and 0.6 s.
        RunUntil(() => scene.enemyLaunch.bulletList.Count == 3 && scene.enemyLaunch.bulletList.All(b => b.isFlying), 0.2f);
        BaseBullet[] volley = scene.enemyLaunch.bulletList.ToArray();
        // The three bullets fan 20° either side of 180°, so the middle one points straight down
        // the screen.
        Assert.Equal(new[] { 160f, 180f, 200f }, volley.Select(b => MathF.Round(b.transform.localEulerAngles.z)));
        Assert.Equal(new[] { new Vector3(-0.4f, 0, -0.8f), new Vector3(0, 0, -0.8f), new Vector3(0.4f, 0, -0.8f) }, volley.Select(b => b.transform.localPosition));
        SceneLoop.Run(0.1f);
        Assert.All(volley, b => Assert.True(b.transform.position.y < 3));
        SceneLoop.Run(1);
        // One more second brings a second volley of three, and the first three are still in the
        // list, which makes six.
        Assert.Equal(6, scene.enemyLaunch.bulletList.Count);
    }

    [Fact]
    public void BornTowardsBulletAimsAtThePlayerAndAccelerates()
    {
        // Setting the id before the first frame selects another table row for the same launcher.
        scene.enemyLaunch.id = 3;
        SceneLoop.Run(0.6f);
        BaseBullet bullet = scene.enemyLaunch.bulletList.Single();
        Vector3 toPlayer = scene.player.transform.position - bullet.transform.position;
        toPlayer.Normalize();
        // A dot product above 0.99 means the heading is within about 8° of the direction to the
        // player.
        Assert.True(System.Numerics.Vector3.Dot(bullet.transform.up, toPlayer) > 0.99f);
        float speed = bullet.speed;
        SceneLoop.Run(0.1f);
        // 0.1 s of frames adds 5 × 16 × 0.02 = 1.6 to the speed.
        Assert.Equal(speed + 5 * 16 * 0.02f, bullet.speed, 3);
    }

    [Fact]
    public void BossVolleyComesFromTheStartPointAfterTheBossDelay()
    {
        SceneLoop.Run(1.2f);
        Assert.Empty(scene.bossLaunch.bulletList);
        SceneLoop.Run(0.2f);
        // By 1.4 s the boss group of four has appeared, after none at 1.2 s.
        Assert.Equal(4, scene.bossLaunch.bulletList.Count);
        Assert.Equal(new Vector3(-4, 3, 0), scene.bossLaunch.bulletList[0].transform.parent.position);
    }

    [Fact]
    public void EnemyBulletHitsThePlayerThenProtectionBlocksForItsTime()
    {
        // Removing the boss leaves only the enemy volley to hit the player.
        UnityEngine.Object.Destroy(scene.boss);
        SceneLoop.Run(0.6f);
        BaseBullet middle = scene.enemyLaunch.bulletList[1];
        RunUntil(() => GameData.Instance.BeHit == 1, 3);
        // A single hit costs 5 of the 100 HP.
        Assert.Equal(95, GameData.Instance.HP);
        Assert.False(middle.gameObject.activeSelf);
        Assert.True(scene.injuredImage.gameObject.activeSelf);
        Assert.True(PlayerController.Instance.isBulletProtected);
        SceneLoop.Run(1.1f);
        // Over the next 1.1 s no further hit is counted, even though the other bullets keep
        // flying, and the injured image goes away.
        Assert.Equal(1, GameData.Instance.BeHit);
        Assert.False(scene.injuredImage.gameObject.activeSelf);
        RunUntil(() => GameData.Instance.BeHit == 2, 1);
        // Once protection ends, the next hit takes HP down another 5.
        Assert.Equal(90, GameData.Instance.HP);
    }

    [Fact]
    public void PlayerVolleyFliesUpAndHitsTheEnemy()
    {
        scene.playerLaunch.id = 1;
        // With the pet gone, its laser cannot also damage the enemy, so the first loss of HP comes
        // from this bullet.
        UnityEngine.Object.Destroy(scene.pet);
        SceneLoop.Frame();
        BaseBullet bullet = scene.playerLaunch.bulletList.Single();
        Assert.Equal(new Vector3(0, -4.2f, 0.5f), bullet.transform.position);
        RunUntil(() => Hp(scene.enemy) < 1000, 1);
        Assert.Equal(990, Hp(scene.enemy));
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Contains(scene.enemy.transform.Cast<Transform>(), t => t.name.StartsWith("FX_shouji"));
        // At 10 HP the next 10-point hit is fatal, and a destroyed GameObject then compares equal
        // to null.
        scene.enemy.GetComponent<BaseEnemy>().hp = 10;
        RunUntil(() => scene.enemy == null, 1);
    }

    [Fact]
    public void SpreadVolleySideBulletsMoveOutAndBackIn()
    {
        SceneLoop.Frame();
        // Stopping the launcher leaves each Launch call as the only source of volleys, one per
        // loop pass.
        scene.playerLaunch.StopLaunch();
        List<float> right = new List<float>();
        for (int i = 0; i < 16; i++)
        {
            scene.playerLaunch.Launch();
            right.Add(scene.playerLaunch.bulletList.Last().transform.localPosition.x);
        }
        Assert.Equal(0.9f, right.Max(), 3);
        // The last bullet of each volley, the right side, peaks at x 0.9 and is lower both at the
        // start and at the end of the 16 volleys.
        Assert.True(right.First() < right.Max() && right.Last() < right.Max());
    }

    [Fact]
    public void PetLaserIsBuiltOnceFollowsThePlayerAndHitsOnlyWhatIsInItsPath()
    {
        // A 100 s delay keeps the player's own volley from firing, so only the laser can lower the
        // enemy's HP.
        scene.playerLaunch.delay = 100;
        SceneLoop.Frame();
        Laser laser = Assert.IsType<Laser>(scene.petLaunch.bulletList.Single());
        Assert.Same(scene.player.transform, laser.transform.parent.parent);
        // The laser has already taken 2 of the enemy's 1000 HP on its first frame.
        Assert.Equal(998, Hp(scene.enemy));
        SceneLoop.Run(1);
        Assert.Same(laser, scene.petLaunch.bulletList.Single());
        Assert.True(Hp(scene.enemy) < 998);
        scene.player.transform.position += new Vector3(2, 0, 0);
        // The laser moves with the player: moving the player 2 to the right takes the laser from x
        // 0.6 to x 2.6.
        Assert.Equal(2.6f, laser.transform.position.x, 3);
        float hp = Hp(scene.enemy);
        SceneLoop.Run(1);
        // Once moved, the laser no longer covers the enemy, so its HP stays the same, and the boss
        // keeps all 500 throughout.
        Assert.Equal(hp, Hp(scene.enemy));
        Assert.Equal(500, Hp(scene.boss));
    }

    [Fact]
    public void AttackDisplayKeepsFiringOnTheUiLayersWhilePaused()
    {
        scene.playerLaunch.isAttackDisplay = scene.petLaunch.isAttackDisplay = true;
        GameData.Instance.IsPause = true;
        SceneLoop.Run(1);
        Assert.Empty(scene.enemyLaunch.bulletList);
        // While paused, the enemy fires nothing, yet the display launchers still fire at least six
        // player bullets in one second.
        Assert.True(scene.playerLaunch.bulletList.Count >= 6);
        foreach (BaseBullet bullet in scene.playerLaunch.bulletList.Concat(scene.petLaunch.bulletList))
        {
            Assert.Equal(15, bullet.gameObject.layer);
            Assert.Equal("UIParticle", bullet.GetComponent<Renderer>().sortingLayerName);
        }
        Assert.Equal(0.6f, scene.playerLaunch.bulletList[0].transform.parent.localScale.x, 3);
        Assert.Same(BulletManager.Instance.transform, scene.petLaunch.bulletList[0].transform.parent.parent);
    }

    [Fact]
    public void PauseHoldsEnemyBulletsTheirTweensAndTheCooldown()
    {
        // At 1.76 s both the enemy and the boss volleys are in flight.
        SceneLoop.Run(1.76f);
        GameData.Instance.IsPause = true;
        List<BaseBullet> bullets = scene.enemyLaunch.bulletList.Concat(scene.bossLaunch.bulletList).ToList();
        Vector3[] before = bullets.Select(b => b.transform.position).ToArray();
        SceneLoop.Run(1);
        // During the pause no bullet is added or removed, no bullet moves, and the named tween
        // stays alive.
        Assert.Equal(bullets, scene.enemyLaunch.bulletList.Concat(scene.bossLaunch.bulletList));
        Assert.Equal(before, bullets.Select(b => b.transform.position));
        Assert.True(DOTween.IsTweening("FirstLevelAnim"));
        GameData.Instance.IsPause = false;
        SceneLoop.Run(0.1f);
        // Every held bullet moves again within 0.1 s of unpausing.
        Assert.All(bullets.Zip(before), pair => Assert.NotEqual(pair.Second, pair.First.transform.position));
    }

    [Fact]
    public void BulletLeavingTheScreenIsRecycledAndReused()
    {
        UnityEngine.Object.Destroy(scene.boss);
        SceneLoop.Run(0.6f);
        BaseBullet side = scene.enemyLaunch.bulletList[0];
        Transform group = side.transform.parent;
        RunUntil(() => !side.gameObject.activeSelf, 4);
        // Bullets are recycled only once they fall below y −7, and they go back under the pool
        // object.
        Assert.True(side.transform.position.y < -7);
        Assert.Same(scene.pool.transform, side.transform.parent);
        // The group object is destroyed once its bullet has left.
        Assert.True(group == null);
        RunUntil(() => side.gameObject.activeSelf, 2);
        // The next volley reuses the same pooled object instead of making a new one.
        Assert.Contains(side, scene.enemyLaunch.bulletList);
    }

    [Fact]
    public void StopLaunchAndRecycleAllBulletEmptyTheLauncher()
    {
        SceneLoop.Run(0.6f);
        scene.enemyLaunch.StopLaunch();
        List<BaseBullet> bullets = scene.enemyLaunch.bulletList.ToList();
        scene.enemyLaunch.RecycleAllBullet(true);
        Assert.Empty(scene.enemyLaunch.bulletList);
        Assert.All(bullets, b => Assert.False(b.gameObject.activeSelf));
        // Passing true leaves one vanish effect for each of the three recycled bullets.
        Assert.Equal(3, SceneParticleController.Instance.transform.Cast<Transform>().Count(t => t.name == "FX_zidanxiaoshi01(Clone)"));
        SceneLoop.Run(2);
        // Because the launcher was stopped first, the emptied list stays empty.
        Assert.Empty(scene.enemyLaunch.bulletList);
    }

    [Fact]
    public void EnergySphereRisesSwayingAndIsRecycledPastY8()
    {
        SceneLoop.Frame();
        BulletManager.Instance.CreateEnergySphere(new Vector3(1, 0, 0));
        Transform sphere = scene.pool.GetComponentsInChildren<EnergySphere>().Single().transform;
        SceneLoop.Run(0.5f);
        // The sphere is at y 5 after 0.5 s and has drifted right from x 1.
        Assert.Equal(5, sphere.position.y, 3);
        Assert.True(sphere.position.x > 1.01f);
        SceneLoop.Run(0.4f);
        // Within the next 0.4 s it has been deactivated.
        Assert.False(sphere.gameObject.activeSelf);
    }

    [Fact]
    public void PrefabLookupGivesANewInstanceOrNull()
    {
        Transform laser = scene.prefabCollection.getIBulletTransformByName("Laser");
        Assert.NotNull(laser.GetComponent<Laser>());
        // The lookup returns a new object, not the stored prefab.
        Assert.NotSame(scene.prefabCollection.bulletPrefabs[2], laser);
        Assert.Null(scene.prefabCollection.getIBulletTransformByName("Missing"));
        scene.prefabCollection.bulletPrefabs[0] = null;
        // A null entry earlier in the array does not stop the name search.
        Assert.NotNull(scene.prefabCollection.getIBulletTransformByName("Laser"));
    }
}
