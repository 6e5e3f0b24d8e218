/*
 * Abstract base for a database record with an id, icon and owner, plus a list of per-component
 * settings kept in step with ComponentList. SetChanged marks the entry dirty and rebuilds at once.
 * SettingsList rebuilds only while the flag is set, then clears it and marks the asset dirty.
 * Duplicate clones the asset and asks each setting's owning component to copy that setting onto
 * the clone.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class DatabaseEntry : ScriptableObject, Candlelight.IPropertyBackingFieldCompatible, ICloneable
{
	[SerializeField]
	private Database owner;

	public abstract List<ScriptableObject> ComponentList ();

	public Database Owner
	{
		get{
			// Resolved lazily through EditorTools when the serialized reference is missing.
			if (owner == null) {
				owner = EditorTools.FindOfType<Database> (this);
			}
			return owner;
		}

		set{ 
			owner = value;
		}
	}

	public int id = -1;

	[SerializeField]
	protected bool isChanged = true;

	public bool IsChanged{ get{ return isChanged; } 

	}

	public void SetChanged(){
		isChanged = true;
		SettingsList ();
	}

	public void SetChangedCategory()
	{
		// Rebuilds settings for every entry the owner lists under this entry's category.
		foreach (DatabaseEntry e in Owner.GetByCategory(GetCategoryID()))
		{
			e.SetChanged ();
		}

	}

	public UnityEngine.Sprite icon;

	public abstract string GetCategoryKey ();

	public abstract byte GetCategoryID ();

	public abstract void SetCategory (byte _categoryID);

	[SerializeField]
	public List<ComponentSettingsBase> settingsList = new List<ComponentSettingsBase> ();

	public virtual void Init ()
	{

	}

	protected void SettingsFree(){
		foreach (ComponentSettingsBase s in settingsList) {
			s.Destroy ();
		}
		settingsList.Clear ();

	}

    public virtual DatabaseEntry Duplicate (int _newID)
	{
		DatabaseEntry e = Instantiate (this); 

		e.id = _newID;
		e.name = GetType().ToString() + _newID;

		// Replaces the list Instantiate copied, so the clone does not share settings objects with
		// its source.
		e.settingsList = new List<ComponentSettingsBase> ();
			foreach (ComponentSettingsBase s in settingsList) {

				var settings = s.Owner.DuplicateSettings( s, e );

				e.settingsList.Add ((ComponentSettingsBase)settings);
			}

		return e;
	}

    public void ApplyGlobals ()
	{
		GUI.changed = true;

		foreach (iComponent comp in ComponentList()) {
			comp.GetDefaults( GetCategoryKey() ).OnGUIChanged();
		}
	}
		

	public List<ComponentSettingsBase> SettingsList ()
	{
		//only when really neccessary! heavy method
		if (!IsChanged) {return settingsList;}

		var components = ComponentList ();
		if (components == null) {
			return settingsList;
		}

		// Walks backwards so RemoveAt does not shift unvisited items. It drops null settings and
		// settings whose component, matched by NameShort, is no longer listed.
		for (var i = settingsList.Count - 1; i >= 0; i--) {
			var setting = settingsList [i];
			if (setting == null || components.Find (t => ((iComponent)t).NameShort () == setting.Owner.NameShort ()) == null) {
				if (setting != null) {
					setting.Destroy ();
				}
				settingsList.RemoveAt (i);
			} 
		}

		// Then creates settings for each component that has none yet, so every listed component
		// ends up with settings.
		foreach (iComponent comp in components) {
			ComponentSettingsBase target = settingsList.Find (t => t.Owner.NameShort () == comp.NameShort ());
			if (target != null) {
				continue;
			}

			target = (ComponentSettingsBase)comp.MakeSettings (this, Owner, GetCategoryKey ());
			settingsList.Add (target);
		}

		isChanged = false;
		EditorTools.SetDirtySafe (this);

		return settingsList;
	}

	protected virtual void OnDestroy(){
		SettingsFree ();
	}

	public ComponentSettingsBase GetSettings( iComponent _component ){
		return settingsList.Find (t => t.Owner.NameShort () == _component.NameShort ());
	}

	public TSettingsType GetSettings<TSettingsType>() where TSettingsType : ComponentSettingsBase {
		return settingsList.Find (t => t.GetType () == typeof(TSettingsType)) as TSettingsType;
	}

	public object Clone ()
	{
		// Returns the same instance, not a copy.
		return this;
	}

	public override int GetHashCode ()
	{
		// Hash depends only on id, so entries with equal ids hash alike.
		return id.GetHashCode ();
	}

	public int GetSerializedPropertiesHash ()
	{
		return this.GetHashCode ();
	}
}
