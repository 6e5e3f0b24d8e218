/*
 * Shows batches of reward items one at a time in a lootbox window. Show adds a batch to a queue
 * and opens the window, either directly or through the GUI manager's window queue, unless it is
 * already open. On open, the next batch is taken off the queue and a coroutine runs a spawn wait,
 * then sends particles from item slots until each slot's visible count is caught up with the
 * player's real item count. The coroutine then closes the window and reopens it while batches
 * remain. Closing despawns leftover particles, plays the drop effect and runs the batch's collect
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using static Mimenia.SDK.Items.PlayerItems;
using UnityEngine;

public class UILootbox : WindowBase
{
    [SerializeField] private MobPrefabPool prefabPool;
    [SerializeField] private GUIList itemList;
    [SerializeField] private AttractedParticles itemEffect;
    /// <summary>
    /// Set by GoNext to cut the spawn wait short; reset at the start of each batch.
    /// </summary>
    private bool goNext;

    private Queue<QueueElem> showQueue = new Queue<QueueElem>(5);
    /// <summary>
    /// Batch currently on screen; cleared by CollectActive so its callback runs at most once per
    /// batch.
    /// </summary>
    private QueueElem activeElem;

    [SerializeField] private GameObject[] presentTypes = new GameObject[0];

    [SerializeField] private ParticleSystem[] playOnPresentSpawn = new ParticleSystem[0];
    [SerializeField] private MobPrefabPool[] mobs = new MobPrefabPool[0];
    /// <summary>
    /// Particles in flight; each removes itself after arriving, and any left over are despawned on
    /// close.
    /// </summary>
    private List<AttractedParticles> activeParticles = new List<AttractedParticles>();

    protected override bool TryOpen()
    {
        // PlayNext dequeues without checking, so opening with an empty queue is refused here.
        return showQueue.Count > 0;
    }

    public static void Show(IList<Item> _items, BoxLevel _level = BoxLevel.Normal, bool _inQueue = false, bool _playDropEffect = true, Action _onCollected = null)
    {
        UILootbox _window = GetElement<UILootbox>();
        // The batch is queued even when the window is already open; it plays later through the
        // reopen at the end of animationRoutine.
        _window.showQueue.Enqueue(new QueueElem(_level, _items, _playDropEffect, _onCollected));

        if (!_window.IsOpened)
        {
            if (_inQueue)
            {
                // With _inQueue the GUI manager's window queue decides when the window opens.
                GUIManager.Instance.OpenWindowQueued<UILootbox>();
            }
            else
            {
                _window.Open();
            }
        }
    }
    public override void OnOpen()
    {
        base.OnOpen();

        AudioController.Play("aura");

        PlayNext();
    }

    public override void OnClose()
    {
        base.OnClose();

        GameCamera.Unblock(this);

        ClearParticles();
        // Closing at any point, even mid-animation, hands the active batch over, so its items and
        // callback are never lost.
        CollectActive();
    }

    public void GoNext()
    {
        goNext = true;
    }

    private void PlayNext()
    {
        // Stops the routine of any previous batch so only one animation drives the shared item
        // list.
        StopAllCoroutines();
        StartCoroutine(animationRoutine(showQueue.Dequeue()));
    }

    private void ClearParticles()
    {
        foreach (AttractedParticles _particle in activeParticles)
        {
            _particle.Despawn();
        }
        activeParticles.Clear();
    }

    private void CollectActive()
    {
        if (activeElem == null) return;

        if (activeElem.PlayDropEffect)
        {
            EffectStack _effectStack = new EffectStack();

            // Builds one drop effect per item, tied to the GUI element at the same index so the
            // effect starts from that slot.
            for (int i = activeElem.ItemList.Count - 1; i >= 0 ; i--)
            {
                Item _item = activeElem.ItemList[i];
                GUIItem _element = itemList.getElement(i, true);
                _effectStack.Stack.Add(new OnItemUpdateStack(_item.id, (int)_item.Count, _element.gameObject, DisplayType.Drop));
            }
                
            Player.Current.Items.EffectDelayExecute(_effectStack);
        }

        activeElem.OnCollect.Execute();
        activeElem = null;
    }

    private IEnumerator animationRoutine(QueueElem _elem)
    {
        goNext = false;
        itemList.setList(_elem.ItemList);
        activeElem = _elem;

        foreach (UILootboxItem _item in itemList)
        {
            // Item animations start frozen and are only released after the spawn wait.
            _item.Animations.speed = 0.0f;
        }

        float _pitchOffset = 0.0f;
        // Plays a vibrato clip if the item's animation is stopped, else a short clip, and raises
        // the pitch offset 5% of the way to 0.5 per hit: from 0 it becomes 0.025, then about
        // 0.049.
        Action<UILootboxItem> _playHitSound = _e =>
        {
            AudioObject _audioObject = AudioController.Play(_e.Animations.speed <= 0.0f ? "shine_vibrato" : "shine_short" );
            if (_audioObject != null) _audioObject.pitch += _pitchOffset;
            _pitchOffset = Mathf.Lerp(_pitchOffset, 0.5f, 0.05f);
        };

        //Spawn animation
        const string _commonboxAnimState = "lootbox";
        float _waitSpawn = 0.0f;

        for (int i = itemList.items.Count - 1; i >= 0 ; i--)
        {
            UILootboxItem _boxItem = itemList.items[i] as UILootboxItem;

            if (_boxItem != null)
            {
                _boxItem.Animations.enabled = true;
            }
        }

        // With mob pools, the index advances whenever the current pool handles an item or the
        // pools are used up; any advance sets a half-second wait, otherwise the wait stays zero.
        if (mobs.Length > 0)
        {
            int _index = 0;
            for (int i = 0; i < _elem.ItemList.Count; i++)
            {
                Item _item = _elem.ItemList[i];
                if (_index >= mobs.Length || mobs[_index].handle(_item) != null)
                {
                    _index++;
                    _waitSpawn = .5f;
                }
            }
        }
        else
        {
            // Without mob pools, Normal boxes wait 2 seconds; other levels wait 1 second and show
            // the lootbox animation state.
            if (_elem.Level == BoxLevel.Normal)
            {
                _waitSpawn = 2.0f;
            }
            else
            {
                _waitSpawn = 1.0f;
                motor.Show(_commonboxAnimState);
            }
        }

        // Waits frame by frame until the spawn time has passed or GoNext is called.
        for (float _t = 0; _t < _waitSpawn && !goNext; _t += Time.deltaTime) yield return null;

        AudioController.Play("winner");

        for (int i = itemList.items.Count - 1; i >= 0 ; i--)
        {
            UILootboxItem _boxItem = itemList.items[i] as UILootboxItem;

            if (_boxItem != null)
            {
                _boxItem.Animations.speed = 1.0f;
            }
        }

        yield return new WaitUntil(() =>
        {
            // Checked every frame; the pitch offset decays 20% towards zero each time, so 0.1
            // becomes 0.08.
            _pitchOffset = Mathf.Lerp(_pitchOffset, 0.0f, 0.2f);
            // The counter is fresh on each check, so the wait ends on the first frame where no
            // item's actual count is below its visible count; decrements from later arrivals do
            // not affect that check.
            int _numIncomplete = 0;
            foreach (UILootboxItem _item in itemList)
            {
                Item _itemSource = _item.Source;
                int _actualCount = Player.Current.Items.ItemCount(_itemSource.id);
                if (_actualCount < _item.CountVisible)
                {
                    // A new particle is spawned for a lagging item on every frame it stays behind.
                    AttractedParticles _particle = SpawnParticle(_item.transform.position);

                    _particle.ActionsOnArrive += () =>
                    {
                        _playHitSound(_item);
                        _item.Hit(_actualCount);
                    };

                    _particle.ActionsAfterArrive += () =>
                    {
                        _playHitSound(_item);
                        _item.LastHit(_actualCount);
                        activeParticles.Remove(_particle);
                        _numIncomplete--;
                    };

                    activeParticles.Add(_particle);

                    _numIncomplete++;
                }
                else
                {
                    // Items already caught up have their animation stopped, which also switches
                    // their hit sound to the vibrato clip.
                    _item.Animations.speed = 0.0f;
                }
            }

            return _numIncomplete == 0;
        });

        // Final delay
        yield return new WaitForSeconds(0.5f);

        // Every slot is snapped to the player's actual count after the final pause.
        foreach (UILootboxItem _item in itemList)
        {
            Item _itemSource = _item.Source;
            int _actualCount = Player.Current.Items.ItemCount(_itemSource.id);
            _item.LastHit(_actualCount);
        }

        Close();

        // Next should await until this is closed
        if (showQueue.Count > 0)
        {
            Open();
        }
    }

    private AttractedParticles SpawnParticle(Vector3 _position)
    {
        // Spawns a copy of itemEffect from the shared "particles" pool at the given position with
        // no rotation.
        return PoolManager.Pools["particles"].Spawn(itemEffect.transform, _position, Quaternion.identity).GetComponent<AttractedParticles>();
    }

    // Types
    private class QueueElem
    {
        /// <summary>
        /// Holds one batch as given to Show.
        /// </summary>
        public BoxLevel Level;
        public IList<Item> ItemList;
        public bool PlayDropEffect;
        public Action OnCollect;

        public QueueElem(BoxLevel _level, IList<Item> _itemList, bool _playDropEffect, Action _onCollect)
        {
            ItemList = _itemList;
            PlayDropEffect = _playDropEffect;
            OnCollect = _onCollect;
            Level = _level;
        }
    }

    /// <summary>
    /// The animation only singles out Normal, and only when no mob pools are set; the other levels
    /// share the shorter wait.
    /// </summary>
    public enum BoxLevel : byte
    {
        Normal, Rare, Epic, Legendary
    }
}
