/*
 * Dialog button part: it shows a label and an optional item icon with its count, and routes its
 * click through the owning dialog, so a press closes the dialog and then runs the button's action.
 */
using System;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

public class UIDialogButton : UIDialogPart
{
	public abstract class Data : UIDialog.Data
	{
		public string Text;

		public Action OnPressed;

		public bool CallOnClose;

		public Item Item;

		public Data(string _text, Action _onPressed = null, bool _callOnClose = false, Item _itemDisplay = null)
		{
			Text = _text;
			OnPressed = _onPressed;
			CallOnClose = _callOnClose;
			Item = _itemDisplay;
		}
	}

	public Button Button;

	public Text Text;

	public GameObject ItemPanel;

	public Image ItemIcon;

	public Text ItemCount;

	public override void Init(UIDialog _owmer, UIDialog.Data _data, ref Action _onClosed)
	{
		Data info = (Data)_data;
		// With CallOnClose the action is also added to the dialog's close handlers, so closing the
		// dialog any other way runs it too. Pressing clears those handlers first, so the action
		// does not run twice.
		if (info.CallOnClose && info.OnPressed != null)
		{
			_onClosed += delegate
			{
				info.OnPressed();
			};
		}
		// Cleared because pooled parts are reinitialised for new dialogs.
		Button.onClick.RemoveAllListeners();
		Button.onClick.AddListener(_owmer.ExecuteAndClose(info.OnPressed));
		if (Text != null)
		{
			Text.text = info.Text;
		}
		ItemPanel.SetActive(info.Item != null);
		if (info.Item != null)
		{
			ItemIcon.sprite = info.Item.Data.icon;
			ItemCount.text = info.Item.Count.ToString();
		}
	}
}
