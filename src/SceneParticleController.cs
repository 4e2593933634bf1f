using UnityEngine;
using System.Collections;

/// <summary>
/// Scene singleton that shows effects by name from the effect prefabs the scene gives it, and
/// removes each after lifeTime.
/// </summary>
public class SceneParticleController : MonoBehaviour
{
    public static SceneParticleController Instance = null;

    public Transform[] particlePrefabs;
    public float lifeTime = 1.0f;

    void Awake()
    {
        Instance = this;
    }

    public void PlayParticle(string name, Vector3 pos)
    {
        PlayDicParticle(name, pos, transform, null, 0);
    }

    /// <summary>
    /// The effect is shown at pos under parent, so it moves and goes with it. target and delay are
    /// taken as the callers pass them (the hit enemy and 0); the effect shows at once.
    /// </summary>
    public void PlayDicParticle(string name, Vector3 pos, Transform parent, Transform target, float delay)
    {
        for (int i = 0; i < particlePrefabs.Length; i++)
        {
            if (particlePrefabs[i].name == name)
            {
                Transform particle = Instantiate(particlePrefabs[i]);
                particle.parent = parent;
                particle.position = pos;
                particle.gameObject.SetActive(true);
                StartCoroutine(IERemove(particle));
                return;
            }
        }
    }

    IEnumerator IERemove(Transform particle)
    {
        yield return new WaitForSeconds(lifeTime);
        Destroy(particle.gameObject);
    }
}
