/*
 * Fades a canvas group to opaque, runs the swap callback while the screen is covered, then fades
 * back out and deactivates itself. Awake registers the static instance and adds a tweener that
 * writes its value into the canvas alpha. It then leaves the object inactive.
 */
using System.Collections;
using UnityEngine;

public class BlackoutScreenTransition : ScreenTransition
{
    public static BlackoutScreenTransition instance;

    private CanvasGroup canvasGroup;

    private FloatLinearTweener alphaTweener;

    protected override void Awake()
    {
        base.Awake();

        BlackoutScreenTransition.instance = this;

        canvasGroup = GetComponent<CanvasGroup>();

        alphaTweener = this.gameObject.AddComponent<FloatLinearTweener>();
        alphaTweener.Set(0f, 0f, 1f, 2.5f, 1.5f, (float value) =>
        {
            canvasGroup.alpha = value;
        });

        alphaTweener.ResetToBeginning();

        // The object stays inactive and hidden until something activates it.
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        BlackoutScreenTransition.instance = null;
    }

    protected override IEnumerator TransitionRoutine(EventHandler onSwap)
    {
        done = false;

        alphaTweener.PlayForward();
        // The callback waits for full opacity, so the swap is never seen.
        while (alphaTweener.value < 1)
        {
            yield return null;
        }

        // Yielding one frame before and one after keeps the swap in a frame of its own while the
        // screen is black.
        yield return null;
        if (onSwap != null) onSwap();
        yield return null;

        // done is set before the fade-out, so anything waiting on it resumes while the screen is
        // still clearing.
        done = true;
        alphaTweener.PlayReverse();
        while (alphaTweener.value > 0)
        {
            yield return null;
        }
        // Deactivating here returns the object to the state Awake left it in.
        gameObject.SetActive(false);
    }
}
