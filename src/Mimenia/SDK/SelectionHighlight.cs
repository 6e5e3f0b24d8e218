using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The frame on the ground round what the player selected on the map.
    /// </summary>
    public class SelectionHighlight : MonoBehaviour
    {
        public static SelectionHighlight instance;

        [SerializeField]
        private GameObject frame;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>Shows the frame round the box of that size (x, z) at the center</summary>
        public void ShowHighlight(Vector3 _center, Vector2 _size)
        {
            frame.transform.position = _center;
            frame.transform.localScale = new Vector3(_size.x, 1f, _size.y);
            frame.SetActive(true);
        }

        public void Hide()
        {
            frame.SetActive(false);
        }
    }
}
