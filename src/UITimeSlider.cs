/*
 * Shows a countdown: the slider fills as the value drops toward zero, and the text shows the value
 * as a time.
 */
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UITimeSlider : UIValueSlider
{
    protected override void SetValue(int _value)
    {
        // With maxValue 60 and a value of 15, the slider reads 0.75.
        float progress = Mathf.Clamp01((float) (maxValue - _value)/(float) maxValue);
        slider.value = progress;
        countText.text = Clocks.SecToTime(_value);
    }
}
