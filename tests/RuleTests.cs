/*
 * Checks the rules under the bullet jobs: shields and invincibility, random and aimed turning,
 * tracking that ends, spin, and the pause holding the start delay. Each test changes one setting
 * on the scene that SceneTest has just built, runs frames, and asserts on transforms or GameData.
 * AimsAtPlayer is the aim check shared by the tracking tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
    /// <summary>
    /// Exactly one of the two guards is on in each case.
    /// </summary>
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void ShieldOrInvincibilityBlocksTheHitButTheBulletIsConsumed(bool shield, bool invincible)
    {
        PlayerController.Instance.HasShielding = shield;
        PlayerController.Instance.isInvincible = invincible;
        SceneLoop.Run(0.6f);
        BaseBullet middle = scene.enemyLaunch.bulletList[1];
        RunUntil(() => !middle.gameObject.activeSelf, 2);
        // The bullet goes inactive above y −7, so the player consumed it; it was not recycled off
        // the bottom of the screen.
        Assert.True(middle.transform.position.y > -7);
        Assert.Equal(100, GameData.Instance.HP);
        Assert.Equal(0, GameData.Instance.BeHit);
        Assert.False(PlayerController.Instance.isBulletProtected);
    }

    [Fact]
    public void RandomTowardsTurnsWithinMinus45To44Degrees()
    {
        scene.enemyLaunch.id = 4;
        SceneLoop.Run(0.6f);
        float[] angles = scene.enemyLaunch.bulletList.Select(b => b.transform.localEulerAngles.z).ToArray();
        // Random turning keeps each angle within 180 −45…+44°; the bounds allow a tenth of a
        // degree of rounding.
        Assert.All(angles, z => Assert.InRange(z, 134.9f, 224.1f));
        // At least one angle must differ from 180°, which proves a random turn was applied.
        Assert.Contains(angles, z => Math.Abs(z - 180) > 0.5f);
    }

    [Fact]
    public void CentreGroupTweensOutAimsFromItsCentreTracksAndSpins()
    {
        SceneLoop.Run(1.4f);
        BaseBullet[] group = scene.bossLaunch.bulletList.ToArray();
        // At 1.4 s the first bullet is still tweening out from the centre, while the fourth sits
        // on the centre.
        Assert.True(group[0].transform.localPosition.x < 0 && group[0].transform.localPosition.x > -0.6f);
        Assert.Equal(Vector3.zero, group[3].transform.localPosition);
        SceneLoop.Run(1);
        Assert.All(group, b => Assert.True(b.isFlying));
        Transform centre = group[0].transform.parent;
        Vector3 aim = scene.player.transform.position - centre.position;
        aim.Normalize();
        Assert.All(group, b => Assert.True(AimsAtPlayer(b.transform)));
        // The group's centre also points at the player, so the whole group aimed from the centre.
        Assert.True(System.Numerics.Vector3.Dot(centre.up, aim) > 0.999f);
        float spin = group[0].transform.GetChild(0).localEulerAngles.z;
        scene.player.transform.position += new Vector3(3, 0, 0);
        SceneLoop.Run(0.1f);
        Assert.True(System.Numerics.Vector3.Dot(group[0].transform.up, aim) < 0.99f);
        // In 0.1 s the first child's spin advances by 20°.
        Assert.Equal(20, (group[0].transform.GetChild(0).localEulerAngles.z - spin + 360) % 360, 1);
        SceneLoop.Run(2);
        Vector3 heading = group[0].transform.up;
        scene.player.transform.position += new Vector3(-6, 0, 0);
        SceneLoop.Run(0.1f);
        // After 2 more seconds tracking has ended, and the heading no longer follows the player.
        Assert.Equal(heading, group[0].transform.up);
    }

    [Fact]
    public void TrackingSteersFromTheBulletWhenTheAimIsNotTheCentre()
    {
        // This row aims each bullet from its own position instead of from a group centre.
        scene.enemyLaunch.id = 5;
        SceneLoop.Run(0.7f);
        scene.player.transform.position += new Vector3(3, 0, 0);
        SceneLoop.Run(0.1f);
        Assert.All(scene.enemyLaunch.bulletList, b => Assert.True(AimsAtPlayer(b.transform)));
    }

    bool AimsAtPlayer(Transform bullet)
    {
        Vector3 aim = scene.player.transform.position - bullet.position;
        // Ignoring z compares headings in the screen plane only; a dot above 0.999 means within
        // about 2.6°.
        aim.z = 0;
        aim.Normalize();
        return System.Numerics.Vector3.Dot(bullet.up, aim) > 0.999f;
    }

    [Fact]
    public void PauseHoldsTheStartDelay()
    {
        GameData.Instance.IsPause = true;
        SceneLoop.Run(2);
        Assert.Empty(scene.enemyLaunch.bulletList);
        GameData.Instance.IsPause = false;
        SceneLoop.Run(0.4f);
        Assert.Empty(scene.enemyLaunch.bulletList);
        SceneLoop.Run(0.2f);
        // The 2 s pause did not count toward the delay: the volley still arrives between 0.4 and
        // 0.6 s of unpaused time.
        Assert.Equal(3, scene.enemyLaunch.bulletList.Count);
    }
}
