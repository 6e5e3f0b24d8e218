/*
 * A collectable entity that cannot be dragged and whose animations are keyed by its remaining
 * Lives. It plays the required tool's sound after a successful collect. It raises the static
 * OnRemoved event on destruction unless it is being cleared. Non-default entities serialize
 * through the base class.
 */
using UnityEngine;
using System;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK.Entities
{
    public class EntityGarbage: EntityCollectable
    {
        public static event Action<EntityGarbage> OnRemoved;

        public EntityGarbage(): base()
        {
        }

        protected override void Init()
        {
            base.Init();
            ComponentMapObjectData map = GetData<ComponentMapObjectData>();
            map.IsDraggable = false;
        }

        protected override void OnViewEnable()
        {
            anims.SwitchToState("Idle_" + Lives);
        }

        public override JsonObject Serialize()
        {
            if (!IsDefault)
                return base.Serialize();

            // A default entity at full Lives yields null. Otherwise, for example Lives 1 of
            // LivesMax 3 gives an object with its eID and lv 1.
            if (Lives == LivesMax)
                return null;

            JsonObject _json = new JsonObject();

            _json.Add("eID", ID);
            _json.Add("lv", Lives);

            return _json;
        }

        public override bool Collect(bool _forced = false)
        {
            if(base.Collect(_forced))
            {
                SoundManager.instance.PlayToolSound(ItemRequired);

                return true;
            }

            return false;
        }

        protected override void CollectLivesChange()
        {
            // The harvest animation is chosen from Lives as it stands before the base handling
            // runs.
            anims.SwitchToState("Harvest_" + Lives);
            base.CollectLivesChange();
        }

        public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
        {
            // OnRemoved fires before base.Destroy, and passing _isClearing true skips it.
            if(!_isClearing)
                OnRemoved.Execute(this);
            base.Destroy(_isClearing, _removeViewObject);
        }
    }
}
