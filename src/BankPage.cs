using System;
using UnityEngine;

/// <summary>
///     A page of the bank: the currency it sells (tab, title, icon) and the pictures of its bundles.
/// </summary>
[Serializable]
public class BankPage
{
    public Sprite icon;
    public Sprite[] prefabs;
    public TabItem button;
    public string pageName;
    public int itemId;
    public string titleLocaleKey;
}
