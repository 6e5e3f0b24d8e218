using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    ///     A stage that makes the player's entities of an entry the targets of the stages after it, nearest to the middle of
    ///     the screen first.
    /// </summary>
    public class TutorialActionSetTarget : TutorialAction
    {
        public enum OrderType
        {
            CameraDistance
        }

        public EntityData Entity;

        protected override void Begin()
        {
            Owner.Targets.Clear();
            Owner.Targets.AddRange(Player.Current.Entities.GetEntities(Entity));
            SortTargets(Owner.Targets, OrderType.CameraDistance);
            GameCamera.UpdateRestrictions();
            Complete();
        }

        public static void SortTargets(List<EntityBase> _targets, OrderType _order)
        {
            _targets.Sort((a, b) => Distance(a.ViewObjectPosition).CompareTo(Distance(b.ViewObjectPosition)));
        }

        public static void SortTargets(List<GameObject> _targets, OrderType _order)
        {
            _targets.Sort((a, b) => Distance(a.transform.position).CompareTo(Distance(b.transform.position)));
        }

        // How far the point lies on the map from the point in the middle of the screen
        private static float Distance(Vector3 _point)
        {
            return (_point - GameCamera.instance.GetPivot()).xz().sqrMagnitude;
        }
    }
}
