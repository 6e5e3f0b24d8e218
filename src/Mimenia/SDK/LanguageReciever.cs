using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     A component that shows localised text: told the current language whenever it is enabled.
    /// </summary>
    public abstract class LanguageReciever : MonoBehaviour
    {
        public abstract void ChangedLanguage(LanguageCode _code);

        protected virtual void OnEnable()
        {
            ChangedLanguage(Language.CurrentLanguage);
        }
    }
}
