using System;

namespace Mimenia.SDK
{
    /// <summary>
    ///     Names an argument of a formula field for the editor: its name, an example value and what it means.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class ExpressionArgumentAttribute : Attribute
    {
        public ExpressionArgumentAttribute(string _name, int _value, string _description)
        {
        }
    }
}
