/*
 * Pops the target into view on enable by tweening its scale from a fifth of its base size, through
 * a wide pose and a tall pose, back to full size. The base scale is remembered in the editor or in
 * Awake. DoScaling picks which object to scale and turns the 2D sizes into 3D ones.
 */
using UnityEngine;

public class PopOnEnable:MonoBehaviour
{
	public Transform		TransformTarget;
	[SerializeField]public	Vector3 baseScale;

	protected virtual void Awake()
	{
		// A near-zero stored scale is treated as unset, so the target's current scale is used
		// instead.
		if (Vector3.SqrMagnitude(baseScale) <= 0.01f)
			baseScale = TransformTarget.localScale;
	}

	void OnValidate()
	{
		if (!Application.isPlaying)
			baseScale = TransformTarget.localScale.Abs();
	}

	void Reset()
	{
		TransformTarget	= transform;
		baseScale		= TransformTarget.localScale.Abs();
	}

	protected virtual void OnEnable()
	{
		DoScaling(TransformTarget, 0.3f, baseScale * 0.2f, new Vector2(1.1f * baseScale.x, 0.8f * baseScale.y), new Vector2(0.95f * baseScale.x, 1.1f * baseScale.y), baseScale);
	}

    public static TweenScaleMulti DoScaling(Transform _target, float _time, params Vector2[] _sizes)
	{
        GameObject target;
        bool is2D;
        Vector3 baseScale;

		// With a Billboard child, only that child is scaled and its depth stays 1; otherwise the
		// whole target is scaled and its depth follows x.
		var bb = _target.GetComponentInChildren<Billboard>();
        if (bb != null)
        {
            is2D = true;
            target = bb.gameObject;
            baseScale = target.transform.localScale.Abs();
        }
        else
        {
            target = _target.gameObject;
            baseScale = Vector3.one;
            is2D = false;
        }

		if (Vector3.SqrMagnitude(baseScale) <= 0.01f)
			baseScale = Vector3.one;

        var sizes = new Vector3[_sizes.Length];
        for (int i = _sizes.Length - 1; i >= 0; i--)
        { var size = _sizes[i]; sizes[i] = new Vector3(size.x, size.y, is2D ? 1 : size.x); }

        return TweenScaleMulti.Begin(target, _time, baseScale, sizes);
    }
}
