/*
 * Exposes a value clamped to 0..1 (for example, 1.4 becomes 1) and mirrors it onto fillImage's
 * fill amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpSlider : MonoBehaviour {
	public Image fillImage;

    private float fillAmount;

    public float value
    {
        get { return fillAmount; }
        set { fillAmount = value <= 0 ? 0 : value > 1 ? 1 : value;
            fillImage.fillAmount = fillAmount;
        }
    }
}
