using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The island's areas (its children): which are unlocked, which area a point of the map lies in.
    /// </summary>
    public class AreaManager : MonoBehaviour
    {
        public static AreaManager instance;

        /// <summary>The areas of a loaded profile are unlocked or locked as it says</summary>
        public static event Action OnAreasApplied;

        [SerializeField]
        private Area[] areas = new Area[0];

        public IEnumerable<Area> Areas
        {
            get { return areas; }
        }

        public Area this[int _index]
        {
            get { return areas.First(a => a.Index == _index); }
        }

        public List<Area> AreasUnlocked
        {
            get { return areas.Where(a => a.Unlocked).ToList(); }
        }

        public int UnlockedByDefaultCount
        {
            get { return areas.Count(a => a.UnlockedByDefault); }
        }

        private void Awake()
        {
            instance = this;
        }

        /// <summary>The area the point of the map lies in, null outside every area</summary>
        public static Area FindArea(Vector3 _position)
        {
            var _node = AstarPath.active.astarData.gridGraph.GetNearest(_position);
            return _node != null && _node.area != -1 ? GetArea(_node.area) : null;
        }

        public static Area GetArea(int _index)
        {
            return instance[_index];
        }

        public static bool GetUnlocked(int _area)
        {
            return GetArea(_area).Unlocked;
        }

        /// <summary>Highlights the area</summary>
        public void Activate(int _index)
        {
            this[_index].ToggleHighlight(true);
        }

        /// <summary>Tells every area's listeners whether it is unlocked</summary>
        public void Apply()
        {
            foreach (var _area in areas)
            {
                _area.Notify();
            }
            OnAreasApplied.Execute();
        }
    }
}
