using System;
using System.Collections.Generic;
using Mimenia.SDK.Items;

public partial class UILastSeed
{
    /// <summary>Opens with the items that run out: OK closes and runs the ok action, No closes and runs the no action</summary>
    public void Set(Action _ok, Action _no, List<Item> _last)
    {
        Open();
        okButton.onClick.RemoveAllListeners();
        okButton.onClick.AddListener(() =>
        {
            Close();
            _ok.Execute();
        });
        noButton.onClick.RemoveAllListeners();
        noButton.onClick.AddListener(() =>
        {
            Close();
            _no.Execute();
        });
        items.Clear();
        for (int _i = 0; _i < _last.Count; _i++)
        {
            (items.getElement(_i, true) as ItemPrefab).Init(_last[_i].id, _last[_i].Count.ToString());
        }
    }
}
