/*
 * Settings asset with a fixed sheet title list; its setter ignores assignments.
 */
using UnityEngine;

[System.Serializable]
public class DatabaseSettings : ScriptableObject {
		
		public string[] sheetTitles {get {return new string[] {"Entities"};} set {}}
}
