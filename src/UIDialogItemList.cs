using System;
using Mimenia.SDK.GUI;
using UnityEngine.UI;

/// <summary>
///     The dialog part of an item list: its message and a cell per item; the cells of an ItemListBuy show what the player
///     has of each and a button that buys the shortage with gems.
/// </summary>
public class UIDialogItemList : UIDialogPart
{
	public Text Text;

	public GUIList Items;

	public override void Init(UIDialog _owmer, UIDialog.Data _data, ref Action _onClosed)
	{
		UIDialog.ItemList _list = (UIDialog.ItemList)_data;
		UIDialog.ItemListBuy _buy = _data as UIDialog.ItemListBuy;
		Text.text = _list.Message;
		int _count = _list.Items == null ? 0 : _list.Items.Count;
		for (int _i = 0; _i < _count; _i++)
		{
			GUIItem _cell = Items.getElement(_i);
			if (_buy != null)
			{
				((BuyItemPrefab)_cell).Init(_list.Items[_i], null, _buy.Tag, _buy.Object);
			}
			else
			{
				((ItemPrefab)_cell).Init(_list.Items[_i].id, _list.Items[_i].Count.ToString());
			}
		}
		Items.Clear(_count);
	}
}
