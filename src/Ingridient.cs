using Mimenia.SDK.Items;
using System;
using UnityEngine;

/// <summary>
/// Describes single ingridient. Contas information about part amound items participating in recepie and their weights
/// </summary>
[Serializable]
public class Ingridient
{
    /// <summary>
    /// Список ингридиентов
    /// </summary>
    [Tooltip("Список ингридиентов")]
    public Item IngridientItem;

    /// <summary>
    /// Величина, на которую увеличится весовой коэффициент результата
    /// </summary>
    [Tooltip("Величина, на которую увеличится весовой коэффициент результата")]
    public ItemWeight[] ResultWeights;
}

[Serializable]
public class ItemWeight
{
    /// <summary>
    /// Продукт
    /// </summary>
    [Tooltip("Продукт")]
    public Item Item;

    /// <summary>
    /// Вес
    /// </summary>
    [Tooltip("Вес")]
    public float Weight;
}
