using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The scene object of an entity on the map; it tells the entity when it shows and hides.
    /// </summary>
    public class EntityView : MonoBehaviour
    {
        public EntityBase Entity { get; private set; }

        internal void Init(EntityBase _entity)
        {
            Entity = _entity;
            if (gameObject.activeInHierarchy)
            {
                Entity.ViewVisibility(this, true);
            }
        }

        private void OnEnable()
        {
            if (Entity != null)
            {
                Entity.ViewVisibility(this, true);
            }
        }

        private void OnDisable()
        {
            if (Entity != null)
            {
                Entity.ViewVisibility(this, false);
            }
        }
    }
}
