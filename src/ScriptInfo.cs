/*
 * Lists the concrete subclasses of a base type found in that type's assembly, along with GUI
 * labels that show each one's inheritance path, so a type can be picked by index. Get builds each
 * list once per base type and includeBase flag, always with a leading null entry, and caches it
 * statically. GetOnce builds an uncached list in which the null entry is optional. Subtypes and
 * Names share indices.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Type = System.Type;

public class ScriptInfo
{
	public Type                             BaseClass;
	public List<Type>                       Subtypes;
	public UnityEngine.GUIContent[]         Names;
	
	private static Dictionary<KeyValuePair<Type, bool>, ScriptInfo> scriptSearchIndexer = new Dictionary<KeyValuePair<Type, bool>, ScriptInfo>();
	
	public Type this[int _i]
	{
		get { return _i < 0 || _i >= Subtypes.Count ? null : Subtypes[_i]; }
	}
	
	
	private ScriptInfo(Type _baseClass, bool _includeBase, bool _includeNull)
	{
		BaseClass = _baseClass;

        Type[] types = System.Reflection.Assembly.GetAssembly(_baseClass).GetTypes();
        
		Subtypes = new List<Type>();
		foreach(Type t in types)
		{
			// Open generic and abstract types are left out. The base type itself passes this test
			// and is removed below when includeBase is false.
			if(_baseClass.IsAssignableFrom(t) && !t.ContainsGenericParameters && !t.IsAbstract)
				Subtypes.Add(t);
		}
		
		if(_includeNull)
			Subtypes.Insert(0, null);
		
		if(!_includeBase)
			Subtypes.Remove(_baseClass);
		
		Subtypes.Sort((_type, _type1) =>
			{
				// There is at most one null entry, and it sorts first, so its "noone" label stays
				// at index 0.
				if(_type == null)
					return -1;
				if(_type1 == null)
					return 1;
				return System.String.Compare(GetFullPath(_type, _baseClass), GetFullPath(_type1, _baseClass));
			});
		
		Names = new UnityEngine.GUIContent[Subtypes.Count];
		for(int i = Subtypes.Count-1; i >= 0; --i)
		{
			Names[i] = Subtypes[i] != null
			           ? new UnityEngine.GUIContent(GetFullPath(Subtypes[i], _baseClass))
			           : new UnityEngine.GUIContent("noone");
		}
	}
	
	
	
	/// <summary>
	/// Walks up the base types, prepending each name, until it reaches the base or object. With
	/// base Animal and Dog : Mammal : Animal, Dog yields "Mammal/Dog".
	/// </summary>
	private string GetFullPath(Type _type, Type _baseClass, string _previousPath = "")
	{
		if(_type.BaseType == typeof(object) || _type.BaseType == _baseClass || _type == _baseClass)
			return _previousPath != string.Empty ? _type.Name + "/" + _previousPath : _type.Name;
		else
			return GetFullPath(_type.BaseType, _baseClass, _previousPath != string.Empty ? _type.Name + "/" + _previousPath : _type.Name);
	}
	
	public int FindIndex(Type _targetClass)
	{
		// Returns -1 for an absent type; null maps to 0 when the null entry is present.
		return Subtypes.IndexOf(_targetClass);
	}
	
	public static ScriptInfo Get(Type _baseClass, bool includeBase)
	{
		var key = new KeyValuePair<Type, bool>(_baseClass, includeBase);
		if(scriptSearchIndexer.ContainsKey(key))
			return scriptSearchIndexer[key];
		
		var scriptSearchers = new ScriptInfo(_baseClass, includeBase, true);
		scriptSearchIndexer.Add(key, scriptSearchers);
		return scriptSearchers;
	}
	
	public static ScriptInfo GetOnce(Type _baseClass, bool includeBase, bool includeNull)
	{
		return new ScriptInfo(_baseClass, includeBase, includeNull);
	}
}
