using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     An entity's place on the map: its map object, whether it can be tapped and dragged, and its tap path.
    /// </summary>
    public class ComponentMapObjectData : ComponentDataBase
    {
        public MapObject mapObject;

        private readonly Dictionary<object, KeyValuePair<bool, int>> clickable = new Dictionary<object, KeyValuePair<bool, int>>();

        /// <summary>The first step of a tap; a handler that returns true has done what the tap asks, and the tap ends there</summary>
        public event Func<bool, bool> OnSelectFirst;

        /// <summary>The second step of a tap, the one that opens the entity's window (the window of its category, after these handlers)</summary>
        public event Action<bool> OnSelectSecond;

        public bool IsDraggable { get; set; } = true;

        public MapObject.Type ObjectType { get; set; }

        public ComponentMapObjectSettings Settings
        {
            get { return (ComponentMapObjectSettings)settings; }
        }

        public Vector3 MapSize
        {
            get { return Settings.Size; }
        }

        /// <summary>What the owner of the highest priority set, clickable when nobody set anything</summary>
        public bool IsClickable
        {
            get
            {
                bool _result = true;
                int _priority = int.MinValue;
                foreach (var _value in clickable.Values)
                {
                    if (_value.Value >= _priority)
                    {
                        _priority = _value.Value;
                        _result = _value.Key;
                    }
                }
                return _result;
            }
        }

        public void IsClickableSet(object _owner, bool _clickable = true, int _priority = 0)
        {
            clickable[_owner] = new KeyValuePair<bool, int>(_clickable, _priority);
        }

        public void IsClickableReset(object _owner)
        {
            clickable.Remove(_owner);
        }

        /// <summary>The tap path of the entity: the first step, then, unless a handler has done the work, the second</summary>
        public void OnObjectSelect()
        {
            if (!IsClickable)
            {
                return;
            }
            if (OnSelectFirst != null)
            {
                foreach (Func<bool, bool> _handler in OnSelectFirst.GetInvocationList())
                {
                    if (_handler(true))
                    {
                        return;
                    }
                }
            }
            if (OnSelectSecond != null)
            {
                OnSelectSecond(true);
            }
            GUIManager.Instance.OnEntitySelect(Entity);
        }

        public Vector3 RandomInsidePosition()
        {
            return Entity.ViewObjectPosition + MapSize.RandomXZ(-0.5f, 0.5f);
        }

        /// <summary>A random point on the border of the entity's box, on any side or the front one, moved out from it by the offset</summary>
        public Vector3 RandomBorderPosition(bool _anySide, float _offset)
        {
            var _half = MapSize * 0.5f + new Vector3(_offset, 0f, _offset);
            float _along = UnityEngine.Random.Range(-1f, 1f);
            var _side = _anySide ? UnityEngine.Random.Range(0, 4) : 2;
            var _point = _side == 0 ? new Vector3(_along * _half.x, 0f, _half.z)
                : _side == 1 ? new Vector3(_half.x, 0f, _along * _half.z)
                : _side == 2 ? new Vector3(_along * _half.x, 0f, -_half.z)
                : new Vector3(-_half.x, 0f, _along * _half.z);
            return Entity.ViewObjectPosition + _point;
        }

        protected internal override void OnViewCreate(GameObject _view)
        {
            base.OnViewCreate(_view);
            mapObject = _view.GetComponent<MapObject>();
            mapObject.data = this;
            var _collider = _view.GetComponent<BoxCollider>();
            if (_collider != null)
            {
                _collider.size = MapSize;
            }
        }

        protected internal override void OnViewDestroy()
        {
            if (mapObject != null)
            {
                mapObject.Release();
            }
            mapObject = null;
        }
    }
}
