/*
 * Extends the quest item slot with a door animation. A flag makes the full close play once per
 * load, and ResetPrefab clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;

public class TrainItemPrefab : LoadItemPrefab
{
    [SerializeField]
    protected Animator doorAnimation;
    [SerializeField]
    protected Image loadItemImage;

    public void ResetPrefab()
    {
        isLoaded = false;
    }
    private bool isLoaded;

    public override bool LoadedItem
    {
        set
        {
            if (value)
            {
                // The first true after a reset plays "Close", and later ones jump straight to
                // "SetClose".
                if(!isLoaded)
                {
                    doorAnimation.CrossFade("Close", 0);
                    isLoaded = true;
                }
                else
                {
                    doorAnimation.CrossFade("SetClose", 0);
                }
            }
            base.LoadedItem = value;
        }
    }

    public override void Init(OtherQuestTask quest, System.Action refresh)
    {
        base.Init(quest, refresh);
        // The load image copies the icon that base Init set, but it starts hidden.
        loadItemImage.sprite = image.sprite;
        loadItemImage.enabled = false;
    }
}
