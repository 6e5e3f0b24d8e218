/*
 * Tutorial action that shows or hides the main UI according to Show, also closing the storage
 * panel when hiding, then completes at once.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;

public class TutorialActionMainUI : TutorialAction 
{
	public const string Name = "Windows/ShowHideMainUI";

	public bool Show;

	protected override void Begin() {
		UIEventManager.SetUIHidden(!Show, null);
		if (!Show)
			GUIManager.Instance.GetWindow<StoragePanel>().Close();

		Complete();
	}
}
