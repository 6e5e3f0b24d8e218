using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A button that can pump (swell and settle) to draw the eye.
    /// </summary>
    public class EnhancedButton : MonoBehaviour
    {
        public void Pump()
        {
            TweenScaleMulti.Begin(gameObject, 0.4f, Vector3.one, Vector3.one, new Vector3(1.2f, 1.2f, 1f), Vector3.one);
        }
    }
}
