/*
 * Gives a Spine skeleton the asset stored under the entity data key "skel", then resets it so it
 * reinitializes from that asset.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;
using Spine.Unity;
using Mimenia.SDK.Types;

public class SkeletonHandle : MonoBehaviour, IEntityView {
    public SkeletonAnimation Skeleton;

    private void Reset() {
        Skeleton = GetComponent<SkeletonAnimation>();
    }
    public void Init(EntityBase _base, EntityData _data) {
        Skeleton.skeletonDataAsset = _data.GetValue<SkeletonDataAsset>("skel", null);
        Skeleton.Reset();
    }
}
