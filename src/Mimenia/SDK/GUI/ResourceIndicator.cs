/*
 * Shrinks the indicator back to normal size when items land: each call restarts a coroutine that
 * sets the scale from 1.2 down to 1 over 0.3 seconds.
 */
using System.Collections;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     An indicator that gathered items fly to; it pulses when they arrive.
    /// </summary>
    public class ResourceIndicator : MonoBehaviour
    {
        private const float PulseTime = 0.3f;
        private const float PulseScale = 1.2f;

        public void FinalPulseAnimation()
        {
            // A coroutine cannot start on an inactive object, so a hidden indicator skips the
            // pulse.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            StopAllCoroutines();
            StartCoroutine(Pulse());
        }

        private IEnumerator Pulse()
        {
            float _time = 0f;
            while (_time < 1f)
            {
                // At 60 fps each frame adds about 0.056, so the loop ends after about 18 frames;
                // Min makes the last step land on exactly 1.
                _time = Mathf.Min(1f, _time + Time.deltaTime / PulseTime);
                transform.localScale = Vector3.one * Mathf.Lerp(PulseScale, 1f, _time);
                yield return null;
            }
        }
    }
}
