using System;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A construction site: an entity of the entry being built that shows as the construction tent (the entry of this
    ///     type) until its build is complete; then a tap opens the tent onto the entity itself, made with the data kept for it.
    /// </summary>
    public class EntityBuilder : EntityBase, TentGenerator.ITent
    {
        /// <summary>An entity stands built on the map</summary>
        public static event Action<EntityBase, bool> OnGlobalBuilt;

        public event Action OnFinalClick;

        private bool built;

        /// <summary>The saved data of the entity it becomes</summary>
        public JsonObject JSONData { private get; set; }

        /// <summary>The construction tent's entry</summary>
        public static EntityData DatabaseEntry
        {
            get { return (EntityData)EntityDatabase.instance.entries.Find(e => (Type)((EntityData)e).EntityType == typeof(EntityBuilder)); }
        }

        /// <summary>The entry being built</summary>
        public EntityData Entity
        {
            get { return EntityData; }
        }

        public override EntityData EntityDataActual
        {
            get { return DatabaseEntry; }
        }

        /// <summary>A construction site of the entry at the position, on the map; complete at once when asked</summary>
        public static EntityBuilder CreateStatic(EntityData _data, Vector3 _position, bool _complete)
        {
            var _builder = (EntityBuilder)Create(_data, Player.Current, Player.Current.Entities.NewID(), _position, null, typeof(EntityBuilder));
            _builder.ViewObjectCreate();
            if (_complete)
            {
                _builder.BuildTimerComplete();
            }
            return _builder;
        }

        protected override void Init()
        {
            GetData<ComponentMapObjectData>().OnSelectFirst += _b =>
            {
                if (built && OnFinalClick != null)
                {
                    OnFinalClick();
                }
                return true;
            };
        }

        /// <summary>The build is done: the tent shows its ribbon and the next tap opens it</summary>
        public void BuildTimerComplete()
        {
            built = true;
            GetViewComponent<TentGenerator>().RibbonVisible = true;
        }

        /// <summary>The entity built takes the place of the site, whose tent goes by itself</summary>
        public void Build()
        {
            var _entity = Create(EntityData, Player, Player.Entities.NewID(), ViewObjectPosition, JSONData);
            Destroy(false, false);
            _entity.ViewObjectCreate();
            if (OnGlobalBuilt != null)
            {
                OnGlobalBuilt(_entity, true);
            }
        }
    }
}
