// Stand-in for Candlelight's Property Backing Field asset (not its code): the inspector attribute that names the property
// of a serialized field, and the interface of objects it compares; in a player they only mark the code.
using System;
using UnityEngine;

namespace Candlelight
{
    public class PropertyBackingFieldAttribute : PropertyAttribute
    {
        public PropertyBackingFieldAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    public interface IPropertyBackingFieldCompatible : System.ICloneable
    {
        int GetSerializedPropertiesHash();
    }
}
