/*
 * A map-object component that needs a MapObject and a BoxCollider on the same game object. Its
 * static helpers read the footprint size from the entity's ComponentMapObjectSettings and build a
 * box around a position. GetSize and the EntityData overload of GetBounds return null when the
 * entity or its settings are missing.
 */
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    [RequireComponent(typeof (MapObject), typeof (BoxCollider))]
    public class ComponentMapObject : ComponentBase<ComponentMapObjectSettings, ComponentMapObjectData>
    {
        public override string NameShort()
        {
            return "MAP";
        }

        public override string NameFull()
        {
            return "Map Object";
        }

        #region STATIC_INTERFACE

        public static Vector3? GetSize(EntityData _entity)
        {
            if (_entity == null)
            {
                return null;
            }

            var settings = _entity.GetSettings<ComponentMapObjectSettings>();

            if (settings == null)
            {
                return null;
            }

            return settings.Size;
        }

        public static Vector3? GetSize(EntityBase _entity)
        {
            if (_entity == null)
            {
                return null;
            }

            return GetSize(_entity.EntityData);
        }

        public static Bounds? GetBounds(EntityData _entity, Vector3 _position, bool _isFlipped = false)
        {
            Vector3? size = GetSize(_entity);

            // A flipped box swaps x and z. For example, size (2,1,4) becomes extents (4,1,2),
            // centred on _position.
            return size != null ? new Bounds(_position, !_isFlipped ? size.Value : new Vector3(size.Value.z, size.Value.y, size.Value.x)) : (Bounds?) null;
        }

        public static Bounds? GetBounds(EntityBase _entity, bool _isFlipped = false)
        {
            // _entity must not be null here. The box is centred on the entity's view object
            // position.
            return GetBounds(_entity.EntityData, _entity.ViewObjectPosition, _isFlipped);
        }
        #endregion
    }
}
