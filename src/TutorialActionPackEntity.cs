/*
 * Replaces each target entity with a finished builder at the same spot, and the builder keeps the
 * entity's serialized state.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionPackEntity : TutorialAction 
{
	public const string Name = "Entities/Pack";

	protected override void Begin() {
		foreach (var entity in Owner.Targets) {
			PackEntity(entity);
		}
		Complete();
	}

	private void PackEntity(EntityBase _entity) {
		var position = _entity.ViewObjectWorldPosition;
		// Serialized before Destroy so the builder can carry it in JSONData.
		var json = _entity.Serialize();

		_entity.Destroy(false, true);

		var builder = EntityBuilder.CreateStatic(_entity.EntityData, position, false);
		// The build timer is finished before the saved data is attached.
		builder.BuildTimerComplete();
		builder.JSONData = json;
	}
}
