using System;

/// <summary>
///     Easing curves: the value between start and end at the time t (0..1).
/// </summary>
public static class Easing
{
    public static float easeInOutCirc(float _start, float _end, float _t)
    {
        _t /= 0.5f;
        _end -= _start;
        if (_t < 1f)
        {
            return -_end * 0.5f * ((float)Math.Sqrt(1f - _t * _t) - 1f) + _start;
        }
        _t -= 2f;
        return _end * 0.5f * ((float)Math.Sqrt(1f - _t * _t) + 1f) + _start;
    }

    public static float easeOutCubic(float _start, float _end, float _t)
    {
        _t--;
        _end -= _start;
        return _end * (_t * _t * _t + 1f) + _start;
    }
}
