/*
 * Inspector property attributes. IdAttribute carries a type, DatabaseEntryFilterAttribute an
 * optional category name that is null when none is given, and TypeSwitchAttribute a list of types.
 */
using UnityEngine;

public class IdAttribute : PropertyAttribute
{
    public readonly System.Type type;

    public IdAttribute(System.Type type)
    {
        this.type = type;
    }
}

[System.AttributeUsage(System.AttributeTargets.Field)]
public class DatabaseEntryFilterAttribute : PropertyAttribute
{
		public string Category;
		public DatabaseEntryFilterAttribute() {
				Category = null;
		}

		public DatabaseEntryFilterAttribute(string _categoryName) {
				Category = _categoryName;
		}

}

public class TypeSwitchAttribute : PropertyAttribute
{
    public System.Type[] types;

    public TypeSwitchAttribute(params System.Type[] types)
    {
        this.types = types;
    }
}
