/*
 * Base for border pieces that subclasses orient for one of four sides in Init; it holds their
 * transform and sprite renderer.
 */
using UnityEngine;

public abstract class ZoneBorderElement : MonoBehaviour
{
    public enum Side
    {
        BackLeft = 0,
        BackRight = 1,
        FrontRight = 2,
        FrontLeft = 3
    }
    public enum Arrange
    {
        NotChanged,
        Stretch,
        Fit
    }
    [HideInInspector, SerializeField]protected Transform Trans;
    [HideInInspector, SerializeField]public SpriteRenderer Renderer;
    public Arrange ArrangeType;
    public abstract float Init(Side _side);

    protected virtual void Reset()
    {
        Trans = transform;
        // Unity calls Reset on add or editor reset; a child renderer is reused, else one is added.
        Renderer = GetComponentInChildren<SpriteRenderer>() ?? gameObject.AddComponent<SpriteRenderer>();
    }

    protected T Choose<T>(params T[] _values)
    {
        return _values.GetRandom();
    }
}
