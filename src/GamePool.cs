/*
 * Hands out pooled zombies and shotgun shells. Every public method funnels into Initialize with a
 * kind: 0 for shells and 1 to 15 for zombies. Initialize reuses the first inactive object of that
 * kind or else clones the matching prefab. Deactivating an object is what returns it to the pool,
 * as KillShotgunBullet does; nothing is ever removed from the lists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of zombies of kinds 1 to 15 and of shotgun shells. An object handed out is active at the
/// asked position; an inactive one of the same kind is reused before a new one is made.
/// </summary>
[System.Serializable]
public class GamePool : MonoBehaviour
{
    /// <summary>
    /// Zombie prefabs by kind: kind 1 at index 0 through kind 15 at index 14.
    /// </summary>
    public GameObject[] zombiePrefabs = new GameObject[15];

    public GameObject shotgunBulletPrefab;

    /// <summary>
    /// Made objects by kind, shells under kind 0.
    /// </summary>
    private List<GameObject>[] pooled = new List<GameObject>[16];

    public virtual GameObject InitializeZombie1(Vector3 position)
    {
        return Initialize(1, position);
    }

    public virtual GameObject InitializeZombie2(Vector3 position)
    {
        return Initialize(2, position);
    }

    public virtual GameObject InitializeZombie3(Vector3 position)
    {
        return Initialize(3, position);
    }

    public virtual GameObject InitializeZombie4(Vector3 position)
    {
        return Initialize(4, position);
    }

    public virtual GameObject InitializeZombie5(Vector3 position)
    {
        return Initialize(5, position);
    }

    public virtual GameObject InitializeZombie6(Vector3 position)
    {
        return Initialize(6, position);
    }

    public virtual GameObject InitializeZombie7(Vector3 position)
    {
        return Initialize(7, position);
    }

    public virtual GameObject InitializeZombie8(Vector3 position)
    {
        return Initialize(8, position);
    }

    public virtual GameObject InitializeZombie9(Vector3 position)
    {
        return Initialize(9, position);
    }

    public virtual GameObject InitializeZombie10(Vector3 position)
    {
        return Initialize(10, position);
    }

    public virtual GameObject InitializeZombie11(Vector3 position)
    {
        return Initialize(11, position);
    }

    public virtual GameObject InitializeZombie12(Vector3 position)
    {
        return Initialize(12, position);
    }

    public virtual GameObject InitializeZombie13(Vector3 position)
    {
        return Initialize(13, position);
    }

    public virtual GameObject InitializeZombie14(Vector3 position)
    {
        return Initialize(14, position);
    }

    public virtual GameObject InitializeZombie15(Vector3 position)
    {
        return Initialize(15, position);
    }

    public virtual GameObject InitializeShotgunBullet(Vector3 position)
    {
        GameObject bullet = Initialize(0, position);
        // Deactivating leaves the Rigidbody untouched, so a reused shell would keep the velocity
        // of its last flight; it is zeroed here, while a fresh clone starts with the prefab's
        // velocity.
        bullet.rigidbody.velocity = Vector3.zero;
        return bullet;
    }

    public virtual void KillShotgunBullet(GameObject bullet)
    {
        bullet.SetActive(false);
    }

    private GameObject Initialize(int kind, Vector3 position)
    {
        if (pooled[kind] == null)
            pooled[kind] = new List<GameObject>();

        foreach (GameObject pooledObject in pooled[kind])
        {
            // The first inactive object of the kind wins; it is moved before SetActive, so it
            // becomes active already in place.
            if (!pooledObject.active)
            {
                pooledObject.transform.position = position;
                pooledObject.SetActive(true);
                return pooledObject;
            }
        }

        // Kind 0 maps to the shell prefab and kind k to zombiePrefabs[k - 1], for example kind 15
        // to index 14. The clone joins the list at once, so it is reused after it is deactivated.
        GameObject prefab = kind == 0 ? shotgunBulletPrefab : zombiePrefabs[kind - 1];
        GameObject made = (GameObject)Instantiate(prefab, position, Quaternion.identity);
        pooled[kind].Add(made);
        return made;
    }
}
