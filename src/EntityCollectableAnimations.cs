/*
 * Plays a prefab effect when a collectable entity is collected. Awake subscribes to the static
 * EntityCollectable.OnCollectAnimation event. OnCollect returns a coroutine for the first entry
 * matching the entity's required item, or null if none matches. That coroutine spawns the prefab,
 * blocks clicks on the entity and pulses its scale. It then waits for the prefab's animation,
 * restores clicks, and shrinks and destroys the prefab.
 */
using UnityEngine;
using Mimenia.SDK.Entities;
using System.Collections;
using System;

public class EntityCollectableAnimations : MonoBehaviour
{
    [System.Serializable]
    public class ItemAnimation
    {
        public ItemData Data;
        public GameObject Prefab;
    }

    public ItemAnimation[] Animations;

    // Use this for initialization
    private void Awake()
    {
        // The event is static, so the matching removal in OnDestroy stops a destroyed component
        // from being called.
        EntityCollectable.OnCollectAnimation += OnCollect;
    }

    private void OnDestroy()
    {
        EntityCollectable.OnCollectAnimation -= OnCollect;
    }

    private IEnumerator OnCollect(EntityCollectable _entityCollectable)
    {
        if (_entityCollectable == null)
        {
            return null;
        }

        // The first entry wins, and entries with no Prefab are skipped.
        foreach (ItemAnimation item in Animations)
        {
            if (item.Data == _entityCollectable.ItemRequired && item.Prefab != null)
            {
                return Animation(_entityCollectable, item.Prefab);
            }
        }

        return null;
    }

    private IEnumerator Animation(EntityBase _owner, GameObject _prefab)
    {
        var objAnimation = Instantiate(_prefab);
        var trans = objAnimation.transform;
        // Steps 0.25 units back along the camera's forward axis so the effect sits in front of the
        // entity's view.
        trans.position = _owner.ViewObjectWorldPosition - (GameCamera.instance.transform.forward * 0.25f);
        trans.gameObject.SetActive(true);
        var map = _owner.GetData<Mimenia.SDK.Entities.ComponentMapObjectData>();
        if (map != null) map.IsClickableSet(this, false, 255);

        var scl = Vector3.one * 0.95f;
        // Tweens from the current scale through alternating 1 and 0.95 values over 2 seconds.
        TweenScaleMulti.Begin(_owner.ViewGameObject, 2f, _owner.ViewObjectTransform.localScale, Vector3.one, scl, Vector3.one, scl, Vector3.one, scl, Vector3.one, scl, Vector3.one);

        var anim = trans.GetComponentInChildren<Animator>();
        if (anim == null)
        {
            yield return new WaitForSeconds(5);
        }
        else
        {
            // Waits one frame so the Animator has entered its state before it is read.
            yield return null;
            var state = anim.GetCurrentAnimatorStateInfo(0);
            // Waits for the rest of the clip, but at least 3 seconds: a 10 s clip at 0.25 gives
            // 7.5 s, and a 2 s clip gives 3 s.
            yield return new WaitForSeconds(Mathf.Max(3, state.length * (1f - state.normalizedTime)));
        }

        if (map != null) map.IsClickableReset(this);

        TweenScaleMulti.Begin(trans.gameObject, 0.4f, trans.localScale, Vector3.one, Vector3.zero);

        // The destroy delay is just past the 0.4 s shrink, so the tween can finish.
        Destroy(trans.gameObject, 0.45f);
    }
}
