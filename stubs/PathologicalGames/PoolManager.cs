// Stand-in for PathologicalGames' PoolManager (not its code): a pool is made on first use, a GameObject that keeps the
// instances it made under itself; an instance counts as spawned while it is active, and a hidden one is spawned again
// before a new one is made from the prefab.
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

    public SpawnPool this[string poolName]
    {
        get
        {
            SpawnPool pool;
            if (!pools.TryGetValue(poolName, out pool) || pool == null)
                pools[poolName] = pool = new GameObject(poolName).AddComponent<SpawnPool>();
            return pool;
        }
    }
}

public class SpawnPool : MonoBehaviour
{
    readonly Dictionary<Transform, List<Transform>> instances = new Dictionary<Transform, List<Transform>>();

    // The prefab of that name from Resources, at its own position and rotation.
    public Transform Spawn(string prefabName)
    {
        var prefab = Resources.Load<Transform>(prefabName);
        return Spawn(prefab, prefab.position, prefab.rotation);
    }

    public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
    {
        List<Transform> made;
        if (!instances.TryGetValue(prefab, out made))
            instances[prefab] = made = new List<Transform>();
        made.RemoveAll(t => t == null);
        var instance = made.Find(t => !t.gameObject.activeSelf);
        if (instance == null)
        {
            instance = Instantiate(prefab, pos, rot, transform);
            instance.name = prefab.name;
            made.Add(instance);
        }
        instance.SetParent(transform, true);
        instance.position = pos;
        instance.rotation = rot;
        instance.gameObject.SetActive(true);
        return instance;
    }

    public void Despawn(Transform instance)
    {
        instance.gameObject.SetActive(false);
        instance.SetParent(transform, true);
    }

    public void Despawn(Transform instance, float seconds)
    {
        StartCoroutine(DespawnLater(instance, seconds));
    }

    public void Despawn(Transform instance, Transform parent)
    {
        Despawn(instance);
        instance.SetParent(parent, true);
    }

    public bool IsSpawned(Transform instance)
    {
        foreach (var made in instances.Values)
            if (made.Contains(instance))
                return instance.gameObject.activeSelf;
        return false;
    }

    IEnumerator DespawnLater(Transform instance, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (instance != null)
            Despawn(instance);
    }
}
