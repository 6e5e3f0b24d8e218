/*
 * Shows either a fractional bonus as a rounded percentage, such as 0.256 becoming "+26%", or raw
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBubble : Bubble
{
	[SerializeField]
	private Text textMesh;


	public void Set(float bonus)
	{
		int bonusPersent = Mathf.RoundToInt(bonus * 100f);
		textMesh.text = "+" + bonusPersent + "%";
	}

	public void Set(string text)
	{
		textMesh.text = text;
	}
}
