/*
 * Looks up a bullet prefab by name and returns a new instance of the first match, or null when
 * none matches; an entry that throws, such as a missing one, is logged with its index and skipped.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BulletPrefabCollection : MonoBehaviour
{
    public Transform[] bulletPrefabs;
    public bool refreshPlayerBulletPrefabs;


    public Transform getIBulletTransformByName(string name)
    {
        for(int i = 0; i < bulletPrefabs.Length; i++)
        {
            try
            {
                if (bulletPrefabs[i].name == name)
                {
                    return Instantiate(bulletPrefabs[i]);
                }
            }
            catch
            {
                Debug.LogError("error in bulletPrefabs[" + i + "]");
            }
        }
        return null;
    }
}
