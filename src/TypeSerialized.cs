/*
 * Wraps a System.Type so Unity can serialize it: the type is saved as its assembly-qualified name
 * and looked up again by that name after loading. Implicit conversions in both directions let it
 * stand in for Type, and equality and hashing compare the wrapped types rather than the wrappers.
 */
using System;
using UnityEngine;
using Type = System.Type;
using Object = UnityEngine.Object;

[Serializable]
public class TypeSerialized : ISerializationCallbackReceiver
{
	[SerializeField]
	string typeName;
	Type type;
	
	private TypeSerialized(Type _type)
	{
		type = _type;
	}
	
	public Type Type { get { return type; } }
	
	public static implicit operator Type(TypeSerialized d)
	{
		return GetType(d);
	}
	
	public static implicit operator TypeSerialized(Type d)
	{
		return new TypeSerialized(d);
	}
		
    public override bool Equals(object obj)
    {
		// A wrapper holding no type counts as equal to null, which matches the == operator when
		// both sides give a null type.
		if(type == null && obj == null)
			return true;
		
		TypeSerialized s = obj as TypeSerialized;
        if (s != null)
            return this == s;
		
        return false;
    }
	
    public override int GetHashCode()
    {
       	Type t = GetType(this);
		// -1 is the hash for a wrapper with no type.
		return t != null ? t.GetHashCode() : -1;
    }
	
	public static Type GetType(TypeSerialized _type)
	{
		return !ReferenceEquals(_type, null) ? _type.type : null;
	}
	
	public static bool operator == (TypeSerialized f1, TypeSerialized f2)
    {                             
        // Check for ReferenceEquals first
        if (object.ReferenceEquals(f1, f2))
            return true;

        return GetType(f1) == GetType(f2);
    }
	
    public static bool operator != (TypeSerialized f1, TypeSerialized f2)
    {
        return !(f1 == f2);
    }
	
    public override string ToString()
    {
        return Type != null ? Type.Name : string.Empty;
    }
	
	
	#region ISerializationCallbackReceiver implementation
	public void OnAfterDeserialize ()
	{
		// Type.GetType returns null when the stored name no longer resolves, and the name itself
		// is kept.
		type = typeName != null ? Type.GetType(typeName) : null;
	}
	
	public void OnBeforeSerialize ()
	{
		// An existing name is never overwritten, so a name that failed to resolve survives the
		// next save.
		if(typeName == null && type != null)
			typeName = type.AssemblyQualifiedName;
	}
	#endregion
}
