using System;
using System.Collections;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     An entity collected a life at a time with the item its entry requires ("item"), out of the lives of its entry
    ///     ("lives", 1 when none); the last collect removes it. Its lives are saved with it.
    /// </summary>
    public class EntityCollectable : EntityBase
    {
        /// <summary>A collect's animation over the entity's view (a handler may give none)</summary>
        public static event Func<EntityCollectable, IEnumerator> OnCollectAnimation;

        public ComponentAnimatorData anims;

        public int Lives { get; private set; }

        public virtual ItemData ItemRequired
        {
            get { return EntityData.GetValue<ItemData>("item", null); }
        }

        public int LivesMax
        {
            get { return EntityData.GetValue("lives", 1); }
        }

        /// <summary>One of the island's starting entities</summary>
        public bool IsDefault
        {
            get { return EntitiesController.GetDefaultPosition(ID) != null; }
        }

        protected override void Init()
        {
            base.Init();
            anims = GetData<ComponentAnimatorData>();
            Lives = LivesMax;
        }

        /// <summary>Takes one required item from the player, unless forced, and a life; false when either is short</summary>
        public virtual bool Collect(bool _forced = false)
        {
            if (Lives <= 0 || !TakeRequired(_forced))
            {
                return false;
            }
            Lives--;
            CollectLivesChange();
            return true;
        }

        protected bool TakeRequired(bool _forced)
        {
            return _forced || ItemRequired == null || Player.Items.RemoveItem(new Item(ItemRequired, 1), ViewGameObject, StatisticTag.DEFAULT);
        }

        /// <summary>The collect animation plays on the view; the last life removes the entity, and its view when the animation ends</summary>
        protected virtual void CollectLivesChange()
        {
            var _animation = OnCollectAnimation != null && ViewObject != null ? OnCollectAnimation(this) : null;
            if (_animation != null)
            {
                ViewObject.StartCoroutine(Lives > 0 ? _animation : RemoveAfter(_animation, ViewGameObject));
            }
            if (Lives <= 0)
            {
                Destroy(false, _animation == null);
            }
        }

        private static IEnumerator RemoveAfter(IEnumerator _animation, GameObject _view)
        {
            yield return _animation;
            UnityEngine.Object.Destroy(_view);
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            _json.Add("lv", Lives);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            Lives = JSONHelper.Get(_data, "lv", Lives);
        }
    }
}
