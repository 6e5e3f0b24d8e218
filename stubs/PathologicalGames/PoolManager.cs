// Stand-in for PathologicalGames' PoolManager (not its code): pools by name, each keeping the instances it took back hidden
// under itself and spawning them again before it makes new ones from Resources.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
    readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

    // The pool of the name, made when there is none yet
    public SpawnPool this[string name]
    {
        get
        {
            SpawnPool pool;
            if (!pools.TryGetValue(name, out pool) || pool == null)
                pools[name] = pool = new GameObject(name).AddComponent<SpawnPool>();
            return pool;
        }
    }
}

public class SpawnPool : MonoBehaviour
{
    readonly List<Transform> spawned = new List<Transform>();

    public Transform Spawn(string prefabName)
    {
        Transform instance = null;
        foreach (Transform child in transform)
            if (!child.gameObject.activeSelf && child.name == prefabName)
                instance = child;
        if (instance == null)
        {
            instance = Instantiate(Resources.Load<GameObject>(prefabName), transform).transform;
            instance.name = prefabName;
        }
        instance.gameObject.SetActive(true);
        spawned.Add(instance);
        return instance;
    }

    public bool IsSpawned(Transform instance)
    {
        return spawned.Contains(instance);
    }

    public void Despawn(Transform instance)
    {
        spawned.Remove(instance);
        Despawn(instance, transform);
    }

    public void Despawn(Transform instance, float delay)
    {
        StartCoroutine(DespawnLater(instance, delay));
    }

    IEnumerator DespawnLater(Transform instance, float delay)
    {
        yield return new WaitForSeconds(delay);
        Despawn(instance);
    }

    public void Despawn(Transform instance, Transform parent)
    {
        instance.gameObject.SetActive(false);
        instance.SetParent(parent, true);
    }
}
