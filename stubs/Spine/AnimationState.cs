// Stand-in for the Spine runtime's AnimationState and TrackEntry (not Spine's code): the animation playing on track 0;
// no skeleton data is read, so every animation lasts a second and its time stays at its start.
namespace Spine
{
    public class AnimationState
    {
        internal TrackEntry current;

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex == 0 ? current : null;
        }
    }

    public class TrackEntry
    {
        public float Time;
        public float EndTime = 1f;
    }
}

namespace Spine.Unity
{
    internal static class NamespacePlaceholder
    {
    }
}
