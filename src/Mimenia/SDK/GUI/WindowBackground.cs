namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     The dark back behind a window: the screen's vignette, asked for by the window.
    /// </summary>
    public static class WindowBackground
    {
        public static void Show(bool _show, WindowBase _window)
        {
            if (_show)
            {
                GUIVignette.Show(_window.GetInstanceID());
            }
            else
            {
                GUIVignette.Hide(_window.GetInstanceID());
            }
        }
    }
}
