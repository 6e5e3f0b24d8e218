namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A feed window that makes one product at a time, for the zoom it keeps while open.
    /// </summary>
    public abstract class UIFarm : UIFeedBase
    {
        protected ItemData producing;
        protected float lastZoom = -1f;
    }
}
