using Mimenia.SDK.Items;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The game's sounds that belong to items: a tool plays the sound of its name.
    /// </summary>
    public class SoundManager
    {
        public static readonly SoundManager instance = new SoundManager();

        /// <summary>The tool's sound; nothing for a collect by hand</summary>
        public void PlayToolSound(ItemData _tool)
        {
            if (_tool != null)
            {
                AudioController.Play(_tool.name);
            }
        }
    }
}
