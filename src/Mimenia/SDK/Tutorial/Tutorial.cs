namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    ///     A tutorial: a run of stages that leads the player, played by Tutorials. Its stages share its targets; the UI targets
    ///     are the only UI that a click reaches while it runs; a strong (not weak) tutorial keeps the game from being saved.
    /// </summary>
    public class Tutorial : TutorialBase
    {
    }
}
