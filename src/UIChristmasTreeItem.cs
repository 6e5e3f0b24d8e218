/*
 * When showHint is set, opens the recipe hint for the crafted item with its localized name, its
 * "_info" text and components.
 */
using Mimenia.SDK.GUI;

public class UIChristmasTreeItem : ReceipeItem
{
    protected override void ShowHint()
    {
        if (showHint)
        {
            GUIManager.Instance.GetWindow<UIReceipeHint>().Init(receipeCraftData.Item.id, receipeCraftData.Item.name.CapitalLocalize(),
                (receipeCraftData.Item.name +"_info").CapitalLocalize(), -1, receipeCraftData.Components, true);
        }
    }
}
