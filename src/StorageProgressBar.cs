/*
 * Shows storage fill by sliding an arrow along x between min and max in proportion to
 * current/capacity, and writes "current/capacity" to a label. The position is either set at once
 * through progress or stepped toward the target over time by a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StorageProgressBar : MonoBehaviour
{
    [SerializeField] private Text count;
    [SerializeField] private Transform arrow;

    public float min;
    public float max;
    private float mProgress;
    private float progressWidth;

    private void Awake()
    {
        // The progress setter calls this again when the width is still zero, in case progress is
        // set before Awake.
        progressWidth = max - min;
    }

    public void calcProgress(int current, int capacity)
    {
        progress = Mathf.Clamp((float)current / capacity, 0, 1);

        if (count != null) count.text = current + "/" + capacity;
    }

    public IEnumerator CalcCorotuineProgress(int current, int capacity)
    {
        if (count != null) count.text = current + "/" + capacity;
        float target = Mathf.Clamp((float)current / capacity, 0, 1);
        // Example: capacity 20 gives steps of 0.005 every 0.01 s, so one unit of count takes ten
        // steps.
        float step = 1f / (10 * capacity);
        if (progress > target)
        {
            while(progress > target)
            {
                progress -= step;
                yield return new WaitForSeconds(0.01f);
            }
            yield return null;
        }
        else
        {
            while(progress < target)
            {
                progress += step;
                yield return new WaitForSeconds(0.01f);
            }
            yield return null;
        }
    }

    public float progress
    {
        get { return mProgress; }
        set
        {
            if (progressWidth == 0) Awake();
            mProgress = (value > 1) ? 1 : ((value < 0)? 0 : value);
            // Example: min -100, max 100 and progress 0.25 put the arrow at x = 0.25 × 200 − 100 =
            // −50.
            if (arrow != null) arrow.localPosition = new Vector3(mProgress * progressWidth + min, arrow.localPosition.y);
        }
    }
}
