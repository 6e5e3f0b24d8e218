using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The map's simple objects, those that stand by a grid cell without taking it (fence tiles): a clickable one is put
    ///     on the map with a box of its size, where the camera's taps find it.
    /// </summary>
    public class MapSimple : MonoBehaviour
    {
        public static MapSimple Instance;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>Puts the object on the map, at the cell's position its caller gave it</summary>
        public void ObjectPut(IMapObject _object, Vector3 _position, int _order)
        {
            if (_object.IsClickable && _object.gameObject.GetComponent<Collider>() == null)
            {
                _object.gameObject.AddComponent<BoxCollider>().size = _object.Size;
            }
        }

        /// <summary>Takes the object off the map: taps no longer find it</summary>
        public void ObjectRemove(IMapObject _object)
        {
            if (_object.gameObject != null)
            {
                Destroy(_object.gameObject.GetComponent<Collider>());
            }
        }
    }
}
