/*
 * Sets up one quest button by comparing its FBType with UISuperFriendly.QuestStage: earlier stages
 * show the done flag and description, the next stage gets a clickable button, and later stages are
 * shown grayscale and ignore clicks.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

public class UISuperFriendlyButton : MonoBehaviour
{
    public Text buttonText;
    public Image doneFlag;
    public Button button;
    public int FBType;
    const string rewardTag = "take_reward";

    [SerializeField] private Text descriptionText;

    public void Init(System.Action<int> onClick)
    {
        buttonText.text = Language.Get("FB_QUEST_" + FBType);
        descriptionText.text = Language.Get("FB_QUEST_" + FBType);

        // Clearing listeners first keeps repeated Init calls from stacking click handlers.
        button.onClick.RemoveAllListeners();

        Image im = button.GetComponent<Image>();
        // With QuestStage 2, FBType 4 is grayed out and FBType 3 stays active.
        if (FBType > UISuperFriendly.QuestStage + 1 )//show in grayscale but don't do anything (future time) 
        {
            im.material = Materials.Get(MaterialType.Grayscale);
            im.raycastTarget = false;
        }
        else
        {
            im.material = null;
            im.raycastTarget = true;
        }

        if (UISuperFriendly.QuestStage < FBType)//not done
        {
            doneFlag.gameObject.SetActive(false);
            button.gameObject.SetActive(true);
            // The lambda passes this button's FBType back to the caller's handler.
            button.onClick.AddListener(() => { onClick.Invoke(FBType); });
            descriptionText.enabled = false;
        }
        else//task is done - just show the result
        {
            button.gameObject.SetActive(false);
            doneFlag.gameObject.SetActive(true);
            descriptionText.enabled = true;
        }

    }

}
