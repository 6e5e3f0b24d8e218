/*
 * Copies a dialog label's text into a UI Text component on initialization.
 */
using System;
using UnityEngine.UI;

public class UIDialogText : UIDialogPart
{
	public Text Text;

	public override void Init(UIDialog _owmer, UIDialog.Data _data, ref Action _onClosed)
	{
		// Throws InvalidCastException when the data is not a UIDialog.Label.
		UIDialog.Label label = (UIDialog.Label)_data;
		Text.text = label.Text;
	}
}
