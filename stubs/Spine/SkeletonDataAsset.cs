// Stand-in for spine-unity's SkeletonDataAsset (not Spine's code): the asset of a skeleton's data; nothing is read from it.
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject
{
}
