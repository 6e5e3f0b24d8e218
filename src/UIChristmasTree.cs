using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;

/// <summary>
///     The Christmas tree's decor window: a cell for each decor recipe of the tree, active while the player has that decor;
///     a cell dragged over the tree hangs the decor on it.
/// </summary>
public class UIChristmasTree : UIFeedBase
{
    protected override void SetUIInfo(ref FeedUIResult _info)
    {
        _info.Receipes = targetJob.Settings.RecipeList;
        ShowPanel();
    }

    protected override void InitReciept(List<ItemCraftData> _recipes)
    {
        for (int i = 0; i < _recipes.Count; i++)
        {
            RecieptItems.getElement(i).GetComponent<ReceipeItem>().Init(_recipes[i].Item.Data.icon, target, _recipes[i],
                Player.Current.Items.CanRemoveItem(_recipes[i].Item), _recipes[i].Item.id, true);
        }
    }

    protected override bool DragHandle(GameObject _target, int _recipeId)
    {
        var _view = _target.GetComponentInParent<EntityView>();
        if (_view == null || _view.Entity != target || !((EntityChristmasTree)target).Decorate(targetJob.Settings.GetRecipe(_recipeId)))
        {
            return false;
        }
        AddInCollectedItem(target);
        return true;
    }
}
