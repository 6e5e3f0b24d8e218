/*
 * A tutorial step that highlights the first tree recipe whose item the player already owns, then
 * finishes at once. It scans the tree's job-queue recipe list in order. The item's UI object is
 * added to the tutorial owner's targets only when the tree window is the current feed window.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;

public class TutorialActionSelectTreeDecor : TutorialAction
{
    public const string Name = "NY/SelectTreeDecor";

    protected override void Begin()
    {
        ItemCraftData _neededData = null;

        var _tree = Player.Current.Entities.GetEntity<EntityChristmasTree>();
        var _settings = _tree.GetSettings<ComponentJobQueueSettings>();
        foreach (ItemCraftData _data in _settings.RecipeList)
        {
            int _count = Player.Current.Items.ItemCount(_data.Item.id);

            if (_count > 0)
            {
                _neededData = _data;
                break;
            }
        }

        if (_neededData != null)
        {
            var _window = GUIManager.Instance.GetWindow<UIChristmasTree>();

            // Highlighting happens only when the tree window is the open feed window; otherwise
            // nothing is targeted.
            if (UIFeedBase.CurrentFeedWindow == _window)
            {
                var _obj = UIFeedBase.GetItemObject(_neededData.Item.Data, true);
                Owner.UITargets.Add(_obj);
                GameCamera.UpdateRestrictions();
            }
        }

        // Completes whether or not anything was highlighted.
        Complete();
    }
}
