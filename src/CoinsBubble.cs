/*
 * Gives a coin bubble button a shine effect, created once from Bubbles.GetShine() and reused on
 * later calls.
 */
using UnityEngine;

public class CoinsBubble : BubbleButton {

    [SerializeField]
    private Animator animator;

    private Transform _shine;

    public void ShowShine() {
        if (_shine == null) {
            _shine = Instantiate(Bubbles.GetShine());
            // Local position, scale and rotation are reset after parenting so the shine sits
            // centered on the bubble.
            _shine.SetParent(transform);
            _shine.localPosition = Vector3.zero;
            _shine.localScale = Vector3.one;
            _shine.rotation = Quaternion.identity;
        } else {
            _shine.gameObject.SetActive(true);
        }
    }

}
