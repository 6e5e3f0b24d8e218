/*
 * Property attribute that only stores a base type and a flag saying whether that base type itself
 * is included.
 */
using UnityEngine;

using Type = System.Type;

public class TypeSerialisedFilterAttribute : PropertyAttribute
{
	public readonly Type FilterType;
	public readonly bool IncludeBase;
	
	public TypeSerialisedFilterAttribute(Type _baseType, bool _includeBase = false)
	{
		FilterType = _baseType;
		IncludeBase = _includeBase;
	}
}
