namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     The window of the Facebook quest chain: its steps are UISuperFriendlyButtons.
    /// </summary>
    public class UISuperFriendly : WindowBase
    {
        /// <summary>How many steps of the chain are done</summary>
        public static int QuestStage;
    }
}
