/*
 * Keeps a UI Text showing the localized string for a tag. It rewrites the text when the language
 * changes, the tag or the format arguments are set, or the component is enabled. The target Text
 * is found lazily, first on this object and then as the first Text in its children, and cached.
 * With arguments, the localized string is used as a format pattern. Without them, capital chooses
 * a capitalized lookup.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI {
    public class UILocale : LanguageReciever
    {
	    [LocaleTag]
	    [SerializeField]
	    private string _tag;

	    [SerializeField]
	    private bool capital;

	    [SerializeField]
	    private object[] data;

	    private Text _text;

	    public string LocaleTag
	    {
		    get { return _tag; }
		    set
		    {
			    _tag = value;
			    reWrite();
		    }
	    }

	    public override void ChangedLanguage(LanguageCode language)
	    {
		    reWrite();
	    }

	    private void reWrite()
	    {
		    // An empty tag leaves the current text untouched.
		    if(string.IsNullOrEmpty(_tag)) return;

            if (_text == null)
            {
	            _text = GetComponent<Text>();
            }

            if (_text == null)
            {
                Text[] txts = GetComponentsInChildren<Text>();
                if (txts != null && txts.Length > 0)
                {
	                _text = txts[0];
                }
            }

            if (_text != null)
            {
                // Any non-null data, even an empty array, takes the format path, where capital has
                // no effect.
                if (data != null)
                {
	                _text.text = string.Format(Language.Get(_tag), data);
                }
                else
                {
	                _text.text = capital ? _tag.CapitalLocalize() : _tag.Localize();
                }
            }
	    }

        public void Localize(string pTag, params object[] data)
		{
			_tag = pTag;
			this.data = data;
			reWrite();
		}

		public void UpdateData(params object[] data)
		{
			this.data = data;
			reWrite();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			reWrite();
		}
    }
}
