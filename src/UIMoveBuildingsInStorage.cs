/*
 * Asks the player to confirm moving an entity into storage. Show fetches the window from the GUI
 * manager, and Init opens it, sets the localized question and binds OK to that entity. OnOpen
 * binds No, and OnClose removes both buttons' listeners, so a reused window does not stack
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;

using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Assets;
using Mimenia.SDK.Connectors;
using Mimenia.SDK.GUI;

public class UIMoveBuildingsInStorage : WindowBase {

	#region Fields

	[SerializeField] protected Button okButton;
	[SerializeField] protected Button noButton;
	[SerializeField] protected Text question;

	private const string tag = "instorage_text";

	#endregion

	#region Main methods

	public static void Show(EntityBase entity) {
		GUIManager.Instance.GetWindow<UIMoveBuildingsInStorage>().Init(entity);
	}
	
	public virtual void Init(EntityBase entity) {

		Open();

		question.text = tag.Localize();

		// The lambda captures this entity, and it stays bound until OnClose clears it.
		okButton.onClick.AddListener(() => OkButtonClick(entity));
	}

	public virtual void OkButtonClick(EntityBase entity) {

		Close();

		// The reset runs with false here and with true when No is pressed.
		UIMainInterface.MainInterface.StartCoroutine(UIMainInterface.MainInterface.ResetObject(false));
		
		Player.Current.Entities.AddEntityInStorage(entity, false);
	}

	public override void OnClose () {

		noButton.onClick.RemoveAllListeners();
		okButton.onClick.RemoveAllListeners();
		question.gameObject.SetActive(false);

		base.OnClose ();
	}
	
	public override void OnOpen () {

		question.gameObject.SetActive(true);

		noButton.onClick.AddListener(() => {
				StartCoroutine(UIMainInterface.MainInterface.ResetObject(true));
				Close();
		});

		base.OnOpen ();
	}

	#endregion
}
