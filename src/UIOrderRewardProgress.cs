/*
 * Draws a progress bar by setting a slider's width to a fraction of the width it had at Awake. It
 * can also animate between two fractions with an ease-out cubic over one second of frame time.
 */
using System.Collections;
using Mimenia.SDK.GUI;
using UnityEngine;

public class UIOrderRewardProgress : MonoBehaviour
{
    public RectTransform ProgressSlider;

    private float _currentValue;

    private float fullWidth;
    private float fullHeight;

    void Awake()
    {
        fullWidth = ProgressSlider.rect.width;
        fullHeight = ProgressSlider.rect.height;
    }

    public void SetProgress(float _percentage)
    {
        // Input is clamped to 0..1; for example, 0.25 with a full width of 200 gives a width of 50
        // at unchanged height.
        _percentage = Mathf.Clamp01(_percentage);
        _currentValue = _percentage;
        ProgressSlider.sizeDelta = new Vector2(_percentage * fullWidth, fullHeight);
    }

    public Coroutine FillAnimated(float _from, float _to)
    {
        return StartCoroutine(RFillAnimated(_from, _to));
    }

    public Coroutine FillAnimated(float _to)
    {
        return FillAnimated(_currentValue, _to);
    }

    private IEnumerator RFillAnimated(float _from, float _to)
    {
        float time = 0;

        while (time < 1f)
        {
            SetProgress(Easing.easeOutCubic(_from, _to, time));
            yield return null;
            time += Time.deltaTime;
        }

        // The loop stops before time reaches 1, so this call makes the bar end exactly at the
        // target.
        SetProgress(_to);
    }
}
