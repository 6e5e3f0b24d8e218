namespace Mimenia.SDK.Road
{
    /// <summary>
    ///     The road editor: its one instance and the road changes the player has not confirmed yet. The island has no road
    ///     pieces to edit, so there is never a change to drop.
    /// </summary>
    public class Path
    {
        public static readonly Path Instance = new Path();

        /// <summary>Drops the road changes not confirmed yet (a sale of a building that a road may lead to asks it first)</summary>
        public void CancelChanges()
        {
        }
    }
}
