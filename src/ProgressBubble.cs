/*
 * Shows a progress value as the fill amount of an Image, readable and writable through
 * curPorgress.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBubble : Bubble
{
	[SerializeField]
	private Image progress;


	public void Set(float progress, Sprite icon)
	{
		// Unity's Image keeps fillAmount between 0 and 1, so 1.5 shows as full.
		this.progress.fillAmount = progress;
	}

	public float curPorgress
	{
		get
		{ return progress.fillAmount; }
		set
		{ progress.fillAmount = value; }
	}
}
