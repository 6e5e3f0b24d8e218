using System;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     A serialized tag of a localised text (see Language).
    /// </summary>
    [Serializable]
    public class StringLocale
    {
        [SerializeField]
        private string tag;

        public string Tag
        {
            get { return tag; }
        }

        public static implicit operator StringLocale(string _tag)
        {
            return new StringLocale { tag = _tag };
        }

        /// <summary>The text of the tag in the current language</summary>
        public static explicit operator string(StringLocale _locale)
        {
            return Language.Get(_locale.tag);
        }
    }
}
