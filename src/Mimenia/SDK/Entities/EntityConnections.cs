/*
 * Looks up the component list configured for an entity or item category in the matching database
 * singleton. Both overloads return a new empty list when the database is absent or the category
 * has no settings entry. Otherwise they return the pack's own Components list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Entities {
	public static class EntityConnections {
		public static List<ScriptableObject> CategoryComponentList(EntityCategory category)
		{
			if (EntityDatabase.instance == null) {
				Debug.LogError ("EntityDatabase not found!");
				return new List<ScriptableObject> ();
			} else {
				var pack = EntityDatabase.instance.categorySettings.Find ((e) => e.category == category);
				if (pack == null) return new List<ScriptableObject> ();
				return pack.Components;
			}
		}

		public static List<ScriptableObject> CategoryComponentList(Items.ItemCategory category)
		{
			if (ItemDatabase.instance == null) {
				Debug.LogError ("EntityDatabase not found!");
				return new List<ScriptableObject> ();
			} else {
				var pack = ItemDatabase.instance.categorySettings.Find ((e) => e.category == category);
				if (pack == null) return new List<ScriptableObject> ();
				return pack.Components;
			}
		}
	}
}
