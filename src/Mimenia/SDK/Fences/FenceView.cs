/*
 * A fence segment on the map that can be tapped and switched between a fence and a door sprite.
 * Set registers it with the map at its tile's node position, and destroying the object removes it
 * again. Taps are forwarded to the fence builder singleton along with this view. Tile must be
 * assigned before Set is called.
 */
using UnityEngine;
using Mimenia.SDK;
using UnityEngine.EventSystems;

namespace Mimenia.SDK.Fences
{
    public class FenceView : MonoBehaviour, IClickable, IMapObject {
        /// <summary>
        /// One footprint shared by every fence view, with zero height.
        /// </summary>
        static Vector3 size = new Vector3(0.5f, 0, 0.5f);

        [SerializeField]
        Sprite Door;

        [SerializeField]
        Sprite Fence;

        GameObject IMapObject.gameObject { get { return base.gameObject;} }
        Transform IMapObject.transform { get { return base.transform;} }

        public Vector3 Size { get { return size; } }

        public FenceTile Tile;

        public bool IsClickable { get { return true;} }
        public bool IsDynamic { get { return false;} }

        void IClickable.OnTap()
        {
            OnTap();
        }

        void OnTap()
        {
            HouseFenceBuilder.Instance.OnClick(this);
        }

        /// <summary>
        /// Returns false when no door sprite is assigned, so callers can tell the sprite did not
        /// change.
        /// </summary>
        public bool SetDoor()
        {
            if (Door != null)
            {
                GetComponentInChildren<SpriteRenderer>().sprite = Door;
                return true;
            }

            return false;
        }

        public void SetFence()
        {
            if (Fence != null)
            {
                GetComponentInChildren<SpriteRenderer>().sprite = Fence;
            }
        }

        public void Set()
        {
            MapSimple.Instance.ObjectPut(this, (Vector3)Tile.Node.position, -1);
        }

        void OnDestroy()
        {
            MapSimple.Instance.ObjectRemove(this);
        }
    }
}
