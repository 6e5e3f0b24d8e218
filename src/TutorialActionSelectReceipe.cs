/*
 * Tutorial action that replaces the owner's UI targets with the recipe object for Data, then
 * updates camera restrictions and completes.
 */
using Mimenia.SDK.Tutorial;

/// <summary>
/// Действие выбирает цель-ui-receipe, который должен быть уже открыт.
/// </summary>
public class TutorialActionSelectReceipe : TutorialAction 
{
	public const string Name = "Targets/UISelectReceipe";
	public const string Description = "Указывает рецепт интерфейса в качетсве цели. Окно производства уже должно быть открыто на этот момент";
	
	public ItemData Data;

	protected override void Begin() {
		// Clearing first means a failed lookup leaves the target list empty rather than holding
		// stale entries.
		Owner.UITargets.Clear();
		var target = UIFeedBase.GetItemObject(Data, true);
		if (target == null) {
			UnityEngine.Debug.LogWarning("No recepie for item " + Data + " found! Abort!");
		} else
			Owner.UITargets.Add(target);
		
		// Reached on both branches, so the action still completes after the missing-recipe
		// warning.
		GameCamera.UpdateRestrictions();
		Complete();
	}
}
