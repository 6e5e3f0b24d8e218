/*
 * Swaps a UI image between two sprites: the first when current, the second otherwise.
 */
using Mimenia.SDK;
using Mimenia.SDK.Animation;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

public class MagicButtonAnim : MonoBehaviour {
	public UnityEngine.UI.Image ShopImage;
	public Sprite[] sprites = new Sprite[2];
	
	public void SetSprite(bool IsCurrent) {
		// Fewer than two sprites leaves the image unchanged.
		if (sprites.Length < 2) {
			return;
		}
		ShopImage.sprite = IsCurrent ? sprites[0] : sprites[1];
	}
}
