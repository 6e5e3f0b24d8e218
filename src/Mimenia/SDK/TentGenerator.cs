using System;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The construction tent that stands in an entity's view while it is built or repaired: its body takes the size of the
    ///     building, its ribbon shows when the work is done, and the final tap opens it: the parts right under it (balloons)
    ///     play their going, the entity builds its own view and the tent goes.
    /// </summary>
    public class TentGenerator : MonoBehaviour, IEntityView
    {
        /// <summary>A part of the tent that plays its own going when the tent opens</summary>
        public interface ITentPart
        {
            void PlayDestroy(TentGenerator _owner);
        }

        /// <summary>An entity shown by a tent: its final tap opens the tent, then it builds its own view</summary>
        public interface ITent
        {
            event Action OnFinalClick;
            void Build();
        }

        public Transform Body;
        public GameObject Ribbon;

        private Vector3 size = Vector3.one;
        private ITent owner;

        public Vector3 Size
        {
            get { return size; }
            set
            {
                size = value;
                Body.localScale = value;
            }
        }

        public bool RibbonVisible
        {
            set { Ribbon.SetActive(value); }
        }

        public void Init(EntityBase _entity, EntityData _data)
        {
            owner = _entity as ITent;
            if (owner != null)
            {
                owner.OnFinalClick += Open;
            }
        }

        private void Open()
        {
            owner.OnFinalClick -= Open;
            foreach (Transform _child in transform)
            {
                foreach (var _part in _child.GetComponents<ITentPart>())
                {
                    _part.PlayDestroy(this);
                }
            }
            owner.Build();
            owner = null;
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            if (owner != null)
            {
                owner.OnFinalClick -= Open;
            }
        }
    }
}
