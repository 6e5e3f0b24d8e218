/*
 * A city-rename window: OK sends the input field's text to CityBillboard.Instance.SetCityName and
 * closes, and Show gets the window from GUIManager and opens it.
 */
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

public class BillboardInterface : WindowBase
{
	[SerializeField] private Button closeButton;
	[SerializeField] private Button okButton;
	[SerializeField] private InputField inputField;

	private void RenameCity()
	{
		string cityName = inputField.text;
		CityBillboard.Instance.SetCityName(cityName);
		Close();
	}

	public override void OnOpen()
	{
		closeButton.onClick.AddListener(() => Close());
		okButton.onClick.AddListener(RenameCity);

		base.OnOpen();
	}

	public override void OnClose()
	{
		// Listeners added in OnOpen are removed here, so reopening the window never stacks
		// duplicate click handlers.
		closeButton.onClick.RemoveAllListeners();
		okButton.onClick.RemoveAllListeners();

		base.OnClose();
	}

	internal static void Show()
	{
		GUIManager.Instance.GetWindow<BillboardInterface>().Open();
	}
}
