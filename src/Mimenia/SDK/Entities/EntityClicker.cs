/*
 * A garbage entity that switches between producing and idle and reacts to taps. Setting IsActive
 * calls StateChange with PRODUCE or IDLE, and the OnStateChanged override picks the animation and
 * turns map clickability on or off. A tap on an active clicker asks ClickerManager to register the
 * click. Init must run before any tap or state change, because it fetches the map data both of
 * them use.
 */
using UnityEngine;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK.Entities
{
    public class EntityClicker: EntityGarbage
    {
        public bool IsAvailable;

        bool isActive = false;
        ComponentMapObjectData map;

        public EntityClicker() : base()
        {
        }

        public bool IsActive
        {
            get
            {
                return this.isActive;
            }

            set
            {
                isActive = value;
                StateChange(value ? EntityState.PRODUCE : EntityState.IDLE);
            }
        }

        protected override void Init()
        {
            base.Init();
            map = GetData<ComponentMapObjectData>();
            map.OnSelectFirst += OnTap;
            IsAvailable = true;
        }

        /// <summary>
        /// Returns true whenever the clicker was active, even if DoClick refuses. Only a successful
        /// DoClick drops IsActive, so a refused click leaves it producing.
        /// </summary>
        bool OnTap(bool _b)
        {
            if (IsActive)
            {
                if (ClickerManager.Instance.DoClick(this))
                    IsActive = false;
                return true;
            }

            return false;
        }

        protected override EntityState OnStateChanged(EntityState _newState)
        {
            switch (_newState)
            {
                case EntityState.IDLE:
                case EntityState.NONE:
                    // If _newState differs from CurrentEntityState, "idle" plays; re-entering the
                    // same state plays "harvest".
                    anims.SwitchToState(CurrentEntityState != _newState ? "idle" : "harvest");
                    map.IsClickableSet(this, false, 0);
                    break;
                default:
                    anims.SwitchToState(CurrentEntityState != _newState ? "grow" : "ready");
                    // Idle or none states make the entity unclickable, and every other state makes
                    // it clickable with the value 15.
                    map.IsClickableSet(this, true, 15);
                    break;
            }

            return _newState;
        }

        protected override void OnViewEnable()
        {

        }

        public override JsonObject Serialize()
        {
            return null;
        }
    }
}
