// Stand-in for the tween base that the game's FloatLinearTweener derives from (its library is not in this repository):
// once played, the tween steps forward or back every frame until its step says it is done, then runs onFinished.
using UnityEngine;

public abstract class Tweener : MonoBehaviour
{
    public delegate void EventHandler();

    public EventHandler onFinished;

    int direction;

    public virtual void ResetToBeginning()
    {
        direction = 0;
    }

    public virtual void SetToFinished()
    {
        direction = 0;
    }

    public virtual void PlayForward()
    {
        direction = 1;
    }

    public virtual void PlayReverse()
    {
        direction = -1;
    }

    protected abstract bool TweenForward();

    protected abstract bool TweenReverse();

    public abstract void ApplyValue();

    void Update()
    {
        if (direction == 0)
            return;
        bool done = direction > 0 ? TweenForward() : TweenReverse();
        if (!done)
            return;
        direction = 0;
        if (onFinished != null)
            onFinished();
    }
}
