// Stand-in for Unity's legacy Animation (not Unity's code): keeps which clip was asked to play (queued or not) and when; nothing moves.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        internal string playing;
        internal float startedAt;

        public bool Play()
        {
            playing = "Default";
            startedAt = Time.time;
            return true;
        }

        public void CrossFadeQueued(string animation)
        {
            // Switches at once; Unity queues it after current clips.
            playing = animation;
            startedAt = Time.time;
        }

        public bool Play(string animation)
        {
            playing = animation;
            startedAt = Time.time;
            return true;
        }

        /// <summary>Clips have no length here: nothing is still playing</summary>
        public bool isPlaying
        {
            get { return false; }
        }
    }
}
