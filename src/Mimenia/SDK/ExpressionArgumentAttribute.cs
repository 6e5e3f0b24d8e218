using System;

namespace Mimenia.SDK
{
    /// <summary>
    ///     Names an argument of a formula field for the editor: its name, an example value and what it means.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class ExpressionArgumentAttribute : Attribute
    {
        public readonly string Name;
        public readonly int Value;
        public readonly string Description;

        public ExpressionArgumentAttribute(string _name, int _value, string _description)
        {
            Name = _name;
            Value = _value;
            Description = _description;
        }
    }
}
