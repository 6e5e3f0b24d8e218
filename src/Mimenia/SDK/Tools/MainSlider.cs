using UnityEngine;

namespace Mimenia.SDK.Tools
{
    /// <summary>
    ///     A progress bar: its value runs from 0 (empty) to 1 (full).
    /// </summary>
    public class MainSlider : MonoBehaviour
    {
        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
