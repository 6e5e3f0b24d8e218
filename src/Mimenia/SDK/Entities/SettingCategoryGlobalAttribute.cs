using System;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     Marks a component setting that is the same for every entry of a category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingCategoryGlobalAttribute : Attribute
    {
    }
}
