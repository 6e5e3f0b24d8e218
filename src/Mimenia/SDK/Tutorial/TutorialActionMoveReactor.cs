namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    ///     An entity that a tutorial's move stage walks: told when its walk begins and when it ends.
    /// </summary>
    public interface TutorialActionMoveReactor
    {
        void TutorialMoveBegin();
        void TutorialMoveEnd();
    }
}
