/*
 * Builds map entities and keeps them in step with their views and save data. Create makes one
 * component data per setting of the entry, runs every component's Init and then the entity's Init,
 * applies the entry's "state", reads any saved data, adds the entity to its player's entities, and
 * only then runs Start and raises OnEntityCreate. Create makes no view: ViewObjectCreate builds it
 * later and ViewObjectDestroy takes it away. While there is no view, the private position field
 * holds the place that ViewObjectPosition and Serialize report. Destroy removes the view, takes
 * the entity out of the player's entities and destroys the asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     Base of every entity of the map: made from its database entry with the data of the entry's components, shown by a
    ///     view object under the Map, kept in its player's entities and saved with them.
    /// </summary>
    public abstract class EntityBase : ScriptableObject
    {
        private readonly List<ComponentDataBase> components = new List<ComponentDataBase>();
        /// <summary>
        /// The place used while no view exists. ViewObjectDestroy copies the view's place into it,
        /// so the entity keeps its place after its view is gone.
        /// </summary>
        private Vector3 position;

        /// <summary>
        /// Raised for every entity made through Create. OnEntityVisibility is likewise shared by
        /// all entities, while the two events after it belong to a single entity.
        /// </summary>
        public static event Action<EntityBase> OnEntityCreate;
        public static event Action<EntityView, bool> OnEntityVisibility;
        public event Action<EntityView, bool> OnThisEntityVisibility;
        public event Action<EntityBase, EntityState> OnStateChangedEvent;

        public ushort ID { get; private set; }
        public EntityData EntityData { get; private set; }
        public Player Player { get; private set; }
        public EntityView ViewObject { get; set; }
        public EntityState CurrentEntityState { get; private set; }
        /// <summary>
        /// True from before the component data are made until the entity is in its player's
        /// entities, and false again before Start runs.
        /// </summary>
        public bool IsInitializing { get; private set; }

        /// <summary>A temporary entity is not saved with the player's entities</summary>
        public bool IsTemporary { get; set; }

        /// <summary>The entry the entity stands for now</summary>
        public virtual EntityData EntityDataActual
        {
            get { return EntityData; }
        }

        public PlayerEntities Controller
        {
            get { return Player.Entities; }
        }

        public GameObject ViewGameObject
        {
            get { return ViewObject != null ? ViewObject.gameObject : null; }
        }

        public Transform ViewObjectTransform
        {
            get { return ViewObject != null ? ViewObject.transform : null; }
        }

        public Vector3 ViewObjectPosition
        {
            get { return ViewObject != null ? ViewObject.transform.position : position; }
        }

        public Vector3 ViewObjectWorldPosition
        {
            get { return ViewObjectPosition; }
        }

        /// <summary>A new entity of the entry at the position, for the current player; its view is made by ViewObjectCreate</summary>
        public static EntityBase Create(EntityData _data, Vector3 _position)
        {
            return Create(_data, Player.Current, Player.Current.Entities.NewID(), _position, null);
        }

        /// <summary>An entity of the entry, of the type given or else of the entry's type, in the state the entry names (value "state")</summary>
        internal static EntityBase Create(EntityData _data, Player _player, ushort _id, Vector3 _position, JsonObject _saved, Type _type = null)
        {
            // The type given wins, as with the typeof(EntityBuilder) from CreateStatic. Otherwise
            // the entry's EntityType is used, and EntityDefault when that gives null.
            _type = _type ?? (Type)_data.EntityType ?? typeof(EntityDefault);
            var _entity = (EntityBase)CreateInstance(_type);
            _entity.name = _data.name;
            _entity.EntityData = _data;
            _entity.Player = _player;
            _entity.ID = _id;
            _entity.position = _position;
            _entity.IsInitializing = true;
            // Every component data is made before any of them runs Init, so an Init can already
            // find the others through GetData.
            foreach (var _settings in _data.SettingsList())
            {
                _entity.components.Add(_settings.Owner.CreateData(_entity, _settings));
            }
            foreach (var _component in _entity.components)
            {
                _component.Init();
            }
            // The entity's Init runs after all component Inits, so a subclass Init can hook events
            // on component data such as ComponentMapObjectData.
            _entity.Init();
            var _state = _data.GetValue("state", EntityState.NONE);
            if (_state != EntityState.NONE)
            {
                // The entry's state is set before the saved data are read, so Deserialize in a
                // subclass sees the state already in place.
                _entity.StateChange(_state);
            }
            if (_saved != null)
            {
                _entity.Deserialize(_saved);
            }
            // The entity joins its player's entities before Start, so Start can find it among
            // them.
            _player.Entities.Add(_entity);
            _entity.IsInitializing = false;
            _entity.Start();
            if (OnEntityCreate != null)
            {
                OnEntityCreate(_entity);
            }
            return _entity;
        }

        public T GetData<T>() where T : class
        {
            // Returns the first component data of that type, or null when the entity has none.
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetSettings<T>() where T : ComponentSettingsBase
        {
            return EntityData.GetSettings<T>();
        }

        public T GetViewComponent<T>()
        {
            // Inactive children are searched too. Returns default(T) when there is no view.
            return ViewObject != null ? ViewObject.GetComponentInChildren<T>(true) : default(T);
        }

        public void StateChange(EntityState _state)
        {
            // A subclass may swap the state asked for. The state it returns is the one stored and
            // the one passed to the hook and the event.
            CurrentEntityState = OnStateChanged(_state);
            OnAfterStateChanged(CurrentEntityState);
            if (OnStateChangedEvent != null)
            {
                OnStateChangedEvent(this, CurrentEntityState);
            }
        }

        protected virtual EntityState OnStateChanged(EntityState _newState)
        {
            return _newState;
        }

        protected virtual void OnAfterStateChanged(EntityState _newState)
        {
        }

        /// <summary>After the component data are made, before the saved data are read</summary>
        protected virtual void Init()
        {
        }

        /// <summary>When the entity is made</summary>
        public virtual void Start()
        {
        }

        public void ViewObjectCreate()
        {
            ViewObjectCreate(ViewObjectPosition);
        }

        /// <summary>Makes the view object under the Map at the position, with the view parts of the components, in place of the
        ///     view the entity had</summary>
        public void ViewObjectCreate(Vector3 _position)
        {
            // Any old view is removed first. Its place is saved to position, but the _position
            // given replaces it on the next line.
            ViewObjectDestroy();
            position = _position;
            // The prefab comes from EntityDataActual, which can differ from EntityData, while the
            // name stays EntityData's name plus the entity ID.
            var _view = ViewObjectInstantiate(EntityDataActual);
            _view.name = EntityData.name + "_" + ID;
            // The view is parented without keeping its world place, and then moved to _position in
            // world space.
            _view.transform.SetParent(Map.instance.transform, false);
            _view.transform.position = _position;
            // An EntityView already on the prefab is reused; one is added only when missing.
            ViewObject = _view.GetComponent<EntityView>();
            if (ViewObject == null)
            {
                ViewObject = _view.AddComponent<EntityView>();
            }
            // The component view hooks run before MapObject placement and before the IEntityView
            // parts are set up; ViewObject.Init runs last of all.
            foreach (var _component in components)
            {
                _component.OnViewCreate(_view);
            }
            var _mapObject = _view.GetComponent<MapObject>();
            if (_mapObject != null)
            {
                _mapObject.Place(_position);
            }
            foreach (var _part in _view.GetComponentsInChildren<IEntityView>(true))
            {
                _part.Init(this, EntityData);
            }
            ViewObject.Init(this);
        }

        protected virtual GameObject ViewObjectInstantiate(EntityData _data)
        {
            // An entry without a prefab gets an empty GameObject named after the entry.
            return _data.prefab != null ? Instantiate(_data.prefab) : new GameObject(_data.name);
        }

        public void ViewObjectDestroy()
        {
            if (ViewObject == null)
            {
                return;
            }
            // The place is saved while the view still exists, because ViewObjectPosition falls
            // back to this field once ViewObject is null.
            position = ViewObjectPosition;
            foreach (var _component in components)
            {
                _component.OnViewDestroy();
            }
            var _view = ViewObject;
            // Unity destroys objects at the end of the frame, so the reference is cleared first to
            // make the entity count as viewless at once.
            ViewObject = null;
            UnityEngine.Object.Destroy(_view.gameObject);
        }

        internal void ViewVisibility(EntityView _view, bool _visible)
        {
            // The subclass hook runs first, then this entity's event, then the event shared by all
            // entities.
            if (_visible)
            {
                OnViewEnable();
            }
            else
            {
                OnViewDisable();
            }
            if (OnThisEntityVisibility != null)
            {
                OnThisEntityVisibility(_view, _visible);
            }
            if (OnEntityVisibility != null)
            {
                OnEntityVisibility(_view, _visible);
            }
        }

        protected virtual void OnViewEnable()
        {
        }

        protected virtual void OnViewDisable()
        {
        }

        /// <summary>The entity's id, its entry, its place and the data of its components</summary>
        public virtual JsonObject Serialize()
        {
            var _json = new JsonObject();
            // Only x and z are saved, and Deserialize restores y as 0. Component data go under the
            // component's Key and are left out when the component returns null.
            _json.Add("eID", ID);
            _json.Add("id", EntityData.id);
            var _position = ViewObjectPosition;
            _json.Add("x", _position.x);
            _json.Add("z", _position.z);
            foreach (var _component in components)
            {
                var _data = _component.Serialize();
                if (_data != null)
                {
                    _json.Add(_component.Key, _data);
                }
            }
            return _json;
        }

        public virtual void Deserialize(JsonObject _data)
        {
            // The place is read only when "x" is present; a missing "z" gives 0.
            if (_data.ContainsKey("x"))
            {
                position = new Vector3(JSONHelper.Get(_data, "x", 0f), 0f, JSONHelper.Get(_data, "z", 0f));
            }
            foreach (var _component in components)
            {
                var _saved = JSONHelper.Get<JsonObject>(_data, _component.Key, null);
                // Components with no saved entry keep the values their Init gave them.
                if (_saved != null)
                {
                    _component.Deserialize(_saved);
                }
            }
        }

        /// <summary>Takes the entity off the map and out of its player's entities</summary>
        public virtual void Destroy(bool _isClearing = false, bool _removeViewObject = true)
        {
            // Passing false leaves the view in the scene, for a caller that removes it itself,
            // such as after an animation.
            if (_removeViewObject)
            {
                ViewObjectDestroy();
            }
            // The entity leaves its player's entities before the asset is destroyed.
            Player.Entities.Remove(this, _isClearing);
            UnityEngine.Object.Destroy(this);
        }
    }
}
