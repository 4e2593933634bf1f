/*
 * Base for weapons that fire on a timer: StartLaunch runs a coroutine that waits delay seconds of
 * unpaused time and then calls Launch every coolTime seconds, while bulletList tracks the live
 * bullets so they can be removed one by one as they die or all at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
public class BaseBulletLaunch : MonoBehaviour
{
    public bool isAttackDisplay;

    public float bulletDamage = 10;
    public float coolTime = 0.5f;
    public int id = 1;
    public float delay;
    float _coolTimeCal = 0;
    public List<BaseBullet> bulletList = new List<BaseBullet>();

    public virtual void StartLaunch()
    {
        // Started by name so that StopLaunch can stop it with StopCoroutine(string).
        StartCoroutine("IELaunch");
    }

    public virtual void Init()
    {

    }

    protected IEnumerator IELaunch()
    {
        yield return new WaitForEndOfFrame();
        float calDelay = 0;
        while (calDelay < delay)
        {
            while (GameData.Instance.IsPause)
            {
                yield return null;
            }
            calDelay += Time.deltaTime;
            yield return null;
        }
        // Priming the timer to coolTime makes the first Launch happen on the first pass of the
        // loop.
        _coolTimeCal = coolTime;
        while (true)
        {
            if (_coolTimeCal >= coolTime)
            {
                _coolTimeCal = 0;

                Launch();
            }

            // An attack display keeps firing through a pause, while the initial delay above waits
            // out pauses in either case.
            if (!isAttackDisplay)
            {
                while (GameData.Instance.IsPause)
                {
                    yield return null;
                }
            }
            // With coolTime 0.5 at 60 frames per second, about 30 frames pass between shots.
            _coolTimeCal += Time.deltaTime;
            yield return null;
        }
    }

    public void StopLaunch()
    {
        StopCoroutine("IELaunch");
    }

    public virtual void Launch()
    {

    }

    public void RecycleBullet(BaseBullet bullet)
    {
        bulletList.Remove(bullet);
        BulletManager.Instance.RecycleBullet(bullet.transform);
    }

    public virtual void RecycleAllBullet(bool isPlayParticle = false)
    {
        int Length = bulletList.Count;
        for (int i = 0; i < Length; i++)
        {
            BulletManager.Instance.RecycleBullet(bulletList[i].transform);
            if (isPlayParticle)
                SceneParticleController.Instance.PlayParticle("FX_zidanxiaoshi01", bulletList[i].transform.position);
        }
        bulletList.Clear();
    }
}
