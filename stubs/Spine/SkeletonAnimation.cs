// Stand-in for spine-unity's SkeletonAnimation (not Spine's code; global, as in the old spine-unity layout): nothing is
// drawn, it keeps the skeleton data and the animation set on it.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;

    [System.NonSerialized]
    public Spine.AnimationState state = new Spine.AnimationState();

    string animationName;

    public string AnimationName
    {
        get { return animationName; }
        set
        {
            if (value == animationName)
                return;
            animationName = value;
            state.current = string.IsNullOrEmpty(value) ? null : new Spine.TrackEntry();
        }
    }

    // The skeleton is made anew from its data: no animation plays.
    public void Reset()
    {
        animationName = null;
        state = new Spine.AnimationState();
    }
}
