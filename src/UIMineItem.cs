/*
 * Flies a gathered mine item to a resource indicator over half a second, pulses the indicator,
 * then destroys the item.
 */
using System.Collections;
using UnityEngine;

/// <summary>
///     An item found in the mine: when gathered it flies to a resource indicator.
/// </summary>
public class UIMineItem : MonoBehaviour
{
    private const float FlyTime = 0.5f;

    public Item Target { get; private set; }

    public virtual void Init(Item _target)
    {
        Target = _target;
    }

    public Coroutine PlayGather(ResourceIndicator _target)
    {
        return StartCoroutine(PlayGatherAnimator(_target));
    }

    protected virtual IEnumerator PlayGatherAnimator(ResourceIndicator _target)
    {
        Vector3 _from = transform.position;
        float _time = 0f;
        while (_time < 1f)
        {
            // At 60 frames a second each step adds about 0.033; the clamp makes the last frame
            // land exactly on 1.
            _time = Mathf.Min(1f, _time + Time.deltaTime / FlyTime);
            // The indicator's position is read every frame, so the item follows it if it moves.
            transform.position = Vector3.Lerp(_from, _target.transform.position, Easing.easeInOutCirc(0f, 1f, _time));
            yield return null;
        }
        _target.FinalPulseAnimation();
        Destroy(gameObject);
    }
}
