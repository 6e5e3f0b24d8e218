using System;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The floating message over the HUD: a text shown for a while, then hidden.
    /// </summary>
    public class SoaringText : MonoBehaviour
    {
        private const float DefaultTime = 2f;

        public static SoaringText instance;

        /// <summary>The message has gone</summary>
        public event Action hideMessage;

        [SerializeField]
        private Text label;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>Shows the text of the tag, or the text itself when it is no tag</summary>
        public void Init(string _textOrKey)
        {
            Show(Language.Get(_textOrKey), DefaultTime);
        }

        /// <summary>Shows that the level is needed</summary>
        public void Init(int _requiredLevel, float _time = DefaultTime)
        {
            Show(Language.Get("need_level", _requiredLevel.ToString()), _time);
        }

        private void Show(string _text, float _time)
        {
            CancelInvoke();
            label.text = _text;
            Invoke("Hide", _time);
        }

        private void Hide()
        {
            label.text = string.Empty;
            hideMessage.Execute();
        }
    }
}
