/*
 * Pooled prop base: OnSpawned records the owning pool, Despawn fires listeners and returns the
 * object to it, and ExpireRoutine despawns after DurationRoutine.
 */
using System.Collections;
using UnityEngine;

public class SpawnableProp : MonoBehaviour {

    public delegate void EventHandler();
    public EventHandler onDespawn;

    protected SpawnPool pool;
    protected Transform transform;
    protected GameObject gameObject;

    protected virtual void Awake () {
        transform = base.transform;
        gameObject = base.gameObject;
    }

    protected virtual void OnSpawned(SpawnPool pool) {
        this.pool = pool;
    }

    protected virtual void OnDespawned() {
    }

    public virtual void Despawn() {
        if (onDespawn != null) {
            onDespawn();
            // Cleared after firing so handlers run once per spawn.
            onDespawn = null;
        }
        pool.Despawn(transform, pool.transform);
    }

    protected virtual IEnumerator ExpireRoutine() {
        // Default duration is one frame; subclasses override DurationRoutine to lengthen it.
        yield return StartCoroutine(DurationRoutine());
        Despawn();
    }

    protected virtual IEnumerator DurationRoutine() {
        yield return null;
    }
}
