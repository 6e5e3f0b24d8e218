/*
 * Animates a counter and slider toward a new target. Setting Value scales the target, cancels any
 * running animation and starts UpdateAnimation, which steps cCount toward the target and redraws
 * through the overridable SetValue. SetWithoutAnimation sets the maximum and the count at once,
 * and both are stored multiplied by visualMultiplier.
 */
using System.Collections;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIValueSlider : MonoBehaviour
{
	[SerializeField]
	protected Text countText;
	[SerializeField]
	protected MainSlider slider;
	[SerializeField]
	private float timeout;
	[SerializeField]
	private float durationAddMultiplier;
	[SerializeField]
	private int visualMultiplier = 1;

	private const float UPDATE_DELTA_TIME = 0.015f;

	protected int newval;
	protected int cCount;
	protected int maxValue;
	public bool showAsPercentage;

	protected virtual void AnimationFinish()
	{
		StopAllCoroutines();
	}

	public virtual int Value
	{
		get
		{
			return cCount;
		}
		set
		{
			// The restart begins from the current cCount, so an interrupted animation carries on
			// from where it stopped.
			newval = value * visualMultiplier;
			StopAllCoroutines();
			this.StartCoroutineSafe(UpdateAnimation());
		}
	}

	public void SetWithoutAnimation(int newCount, int maxValue)
	{
		this.maxValue = maxValue * visualMultiplier;
		cCount = newCount * visualMultiplier;
		SetValue(cCount);
	}

	private float AnimationDurationByCount(int countToUpdate)
	{
		if(countToUpdate < 1000)
		{
			return 0.15f;
		}
		else if(countToUpdate < 10000)
		{
			return 0.25f;
		}
		else
		{
			return 0.5f;
		}
	}

	private IEnumerator UpdateAnimation()
	{
		float progress = 0f;
		float startValue = cCount;
		float endValue = newval;
		// For example, going from 200 to 5000 is a gap of 4800, which gives 0.25 s; with
		// durationAddMultiplier 1 that becomes 0.5 s, or about 34 steps of 0.03.
		float duration = AnimationDurationByCount(Mathf.Abs(cCount - newval))*(1 + durationAddMultiplier);
        
		yield return new WaitForEndOfFrame();
		if(timeout > 0f)
		{
			yield return new WaitForSeconds(timeout);
		}

		while(progress <= 1f)
		{
			progress += UPDATE_DELTA_TIME / duration;
			// Lerp clamps progress above 1, so the last step lands exactly on endValue.
			cCount = (int)Mathf.Lerp(startValue, endValue, progress);

			cCount = cCount < 0 ? 0 : cCount;

			SetValue(cCount);
			yield return new WaitForSeconds(UPDATE_DELTA_TIME);
		}

		AnimationFinish();
	}

	protected virtual void SetValue(int _value)
	{
		// When no maximum has been set, the slider stays full and only the raw count is shown.
		if(maxValue > 0)
		{
			float progress = Mathf.Clamp01((float)_value / (float)maxValue);
			slider.value = progress;
			if(showAsPercentage)
			{
				countText.text = (progress*100).ToString("##0") + "%";
			}
			else
			{
				countText.text = _value + "/" + maxValue;
			}
		}
		else
		{
			slider.value = 1f;
			countText.text = _value.ToString();
		}
	}
}
