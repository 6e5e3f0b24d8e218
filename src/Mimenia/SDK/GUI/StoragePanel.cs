namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     The storage panel of the HUD, which a tutorial step closes.
    /// </summary>
    public class StoragePanel : WindowBase
    {
    }
}
