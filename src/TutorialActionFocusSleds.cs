/*
 * Tutorial step that makes the player's sled vehicle a UI target and has the camera follow it,
 * creating the sled's view first when it has none.
 */
using Mimenia.SDK;
using Mimenia.SDK.Tutorial;

public class TutorialActionFocusSleds : TutorialAction
{
    public const string Name = "NY/FocusSleds";

    protected override void Begin()
    {
        var _sleds = Player.Active.Entities.GetEntity<EntitySleds>();

        if (_sleds != null)
        {
            if (_sleds.ViewObject == null)
            {
                _sleds.ViewObjectCreate();
            }

            Owner.UITargets.Add(_sleds.Vehicle.gameObject);
            GameCamera.UpdateRestrictions();
            GameCamera.instance.Follow( _sleds.Vehicle.transform );
        }

        // This runs whether or not a sled entity was found, so the step still completes when there
        // is none.
        Complete();
    }
}
