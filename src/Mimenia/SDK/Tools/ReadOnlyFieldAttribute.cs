/*
 * Property attributes that carry a display name. The abstract base stores the name once, in its
 * constructor. The three subclasses add nothing but their own type.
 */
using UnityEngine;

namespace Mimenia.SDK.Tools
{
    /// <summary>
    /// Abstract, so only the typed subclasses can be applied to fields.
    /// </summary>
    public abstract class ReadOnlyPropertyAttribute : PropertyAttribute
    {
        public ReadOnlyPropertyAttribute(string displayName)
        {
            Displayname = displayName;
        }

        public string Displayname
        {
            get;
            // The private setter keeps the name fixed after construction.
            private set;
        }
    }

    /// <summary> Readonly view </summary>
    public class ReadOnlyObjectAttribute : ReadOnlyPropertyAttribute
    {
        public ReadOnlyObjectAttribute(string displayName) : base(displayName) { }
    }

    /// <summary> Readonly view </summary>
    public class ReadOnlyInt32Attribute : ReadOnlyPropertyAttribute
    {
        public ReadOnlyInt32Attribute(string displayName) : base(displayName) { }
    }

    /// <summary> Readonly view </summary>
    public class ReadOnlyVector3Attribute : ReadOnlyPropertyAttribute
    {
        public ReadOnlyVector3Attribute(string displayName) : base(displayName) { }
    }
}
