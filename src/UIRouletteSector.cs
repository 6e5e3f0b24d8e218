/*
 * Shows one roulette prize with its item's icon and count, and tracks a single selected sector
 * across all instances.
 */
using UnityEngine;
using UnityEngine.UI;

using Mimenia.SDK.Connectors;
using Mimenia.SDK.Items;

public class UIRouletteSector : MonoBehaviour {

	#region Fields

	public Image icon;
	public Text text;

	/// <summary>
	/// Kept out of Unity serialization and assigned in Init.
	/// </summary>
	[System.NonSerialized]
	public Item myItem;

	#endregion

	#region Properties

	/// <summary>
	/// Setting passes white to the previous sector's Colorize and green to the new one, and null
	/// clears the selection.
	/// </summary>
	private static UIRouletteSector currentlySelected = null;
	public static UIRouletteSector CurrentlySelected {
		get { return currentlySelected; }
		set {
			if (currentlySelected != null) {
				currentlySelected.Colorize ( Color.white );
			}
			
			currentlySelected = value;
			
			if (currentlySelected != null) {
				currentlySelected.Colorize ( Color.green );
			}
		}
	}

	#endregion

	#region Main methods

	private void Colorize ( Color pColor ) {

	}

	public void Init ( Item newItem ) {
		myItem = newItem;
		icon.sprite = myItem.Data.icon;
		text.text = myItem.Count.ToString ();
	}

	#endregion
}
