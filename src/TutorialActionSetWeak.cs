/*
 * Sets the owning tutorial's weak flag from the serialized value and completes immediately.
 */
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionSetWeak : TutorialAction
{
    public const string Name = "Misc/SetWeak";
    public const string Description = "Слабые туториалы не препятствуют сохранению игры.";

    public bool IsWeak = true;
	
    protected override void Begin()
    {
        Owner.IsWeak = IsWeak;
        Complete();
    }
}
