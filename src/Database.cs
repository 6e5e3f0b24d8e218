/*
 * Abstract asset base holding DatabaseEntry records, with lookup by id or category and a lazily
 * created component manager. The constructor registers each instance under its runtime type in a
 * static dictionary, which GetFirstInstance reads back by type.
 */
using UnityEngine;
using System.Collections.Generic;
using Mimenia.SDK.Entities;

[ExecuteInEditMode]
public abstract class Database : ScriptableObject
{
	public Database() {
		instances.Replace (GetType (), this);
	}


	[SerializeField]
	private DBComponentManager _components;

	[SerializeField]
	protected DatabaseEntry[] sortedEntries = new DatabaseEntry[0];

	public List<DatabaseEntry> entries = new List<DatabaseEntry> ();

	public static T GetFirstInstance<T> () where T : Database {
			return instances.GetOrDefault(typeof(T)) as T;
	}

	public abstract string GetCategory( byte _index );

	public DBComponentManager Components
	{
		get
		{
			if (_components == null)
			{
				_components = DBComponentManager.Create (this);
				EditorTools.SetDirtySafe (this);
			}

			return _components;
		}
	}

	/// <summary>
	/// Indexes sortedEntries directly when id is in its range, so position stands for id. Otherwise
	/// it searches entries linearly and yields null on no match.
	/// </summary>
	public DatabaseEntry this [int id] {
		get {
			if (sortedEntries.IsInRange (id))
			return sortedEntries [id];
			else return entries.Find( t=> t.id == id );
		}
	}

	public DatabaseEntry First() {
		return entries.Count > 0 ? entries[0] : null;
	}


	public int count {
			get {
					return entries.Count;
			}
	}

	[SerializeField]
	protected int _maxID = -1;

	/// <summary>
	/// Cached once computed; -1 means not yet computed, so entries added later leave it stale until
	/// _maxID is reset.
	/// </summary>
	public int maxID {
			get {
					if (_maxID >= 0) {
							return _maxID;
					}

					_maxID = FindMaxID ();
					return _maxID;
			}
	}

	protected int FindMaxID() {
			// Starting at 0 means an empty list or only negative ids give 0.
			int mid = 0;
			foreach (DatabaseEntry e in entries) {
					if (e.id > mid) {
							mid = e.id;
					}
			}
			return mid;
	}

    public override int GetHashCode()
    {
        int code = base.GetHashCode();
        code += maxID * count;
        return code;
    }

		private static Dictionary<System.Type, Database> instances = new Dictionary<System.Type,Database> ();

	public List<DatabaseEntry> GetByCategory(byte _categoryIndex)
	{
		string cat = GetCategory (_categoryIndex);
		// Compares each entry's key with the name GetCategory returns for the index.
		return entries.FindAll (e => e.GetCategoryKey () == cat);
	}

}
