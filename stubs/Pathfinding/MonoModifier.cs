// Stand-in for the A* Pathfinding Project's MonoModifier (not its code): a component that changes the paths of the Seeker
// it is registered with.
using UnityEngine;

namespace Pathfinding
{
    public abstract class MonoModifier : MonoBehaviour
    {
        public abstract void Apply(Path p);
    }
}
