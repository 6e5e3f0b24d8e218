// Stand-in for PathologicalGames' PoolManager (not its code): a pool keeps the instances it took back, hidden under itself.
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
    public void Despawn(Transform instance, Transform parent)
    {
        instance.gameObject.SetActive(false);
        instance.SetParent(parent, true);
    }
}
