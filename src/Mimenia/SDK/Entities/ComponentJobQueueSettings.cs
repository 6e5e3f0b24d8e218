/*
 * Holds the settings of a job-queue component: its job category, the recipes it can craft, the
 * basic and maximum queue slot counts, the price formula for opening extra slots and a bonus item.
 * Recipe lookups scan RecipeList in order and stop at the first match.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    public class ComponentJobQueueSettings : ComponentSettingsBase
    {
        [SettingCategoryGlobal] public EntityJobCategory CraftType;
        public bool UseBonusTime = false;
        public int BonusTime;
        public List<ItemCraftData> RecipeList = new List<ItemCraftData>();
        [SettingCategoryGlobal] public Sprite CustomCollector;

        public byte queueSlotsBasic;
        public byte queueSlotsMax;

        [SettingCategoryGlobal]
        [ExpressionArgument("i", 1, "Номер открываемого слота. 1ый открываемый - 1, 2ой - 2, и т.д.")]
        public Expression SlotPrice = new Expression("i * 10"); // примерно около 10 монет на первый слот, если i начинается с 1
        public Item Bonus = new Item();

        public ComponentJobQueueSettings()
        {
        }

        public Sprite CollectorImage
        {
            get
            {
                // Falls back to the built-in basket icon when no custom collector sprite is
                // assigned.
                return CustomCollector != null ? CustomCollector : Icons.basket_start.GetSprite();
            }
        }
        private static bool receipe_open = true;
        public ItemCraftData GetRecipe(int _itemId)
        {
            return RecipeList.Find(t => t.Item.id == _itemId);
        }

        public ItemCraftData GetRecipe(ItemData _item)
        {
            return this.GetRecipe(_item.id);
        }

        public ItemCraftData GetRecipeByComponent(int _itemId)
        {
            // Matches only on the first component of each recipe, and skips recipes with no
            // components. A recipe whose second component has this id is not found.
            return RecipeList.Find(t => t.Components.Count > 0 && t.Components[0].id == _itemId);
        }

        public bool GotRecipe(int _itemId)
        {
            // Same search as GetRecipe, so it is true exactly when GetRecipe would return
            // non-null.
            return RecipeList.Find(t => t.Item.id == _itemId) != null;
        }

        public bool GotRecipe(ItemData _item)
        {
            return this.GotRecipe(_item.id);
        }
    }
}
