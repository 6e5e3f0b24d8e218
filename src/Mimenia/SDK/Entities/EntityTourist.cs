using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A tourist on the island: a name and requests for items (entry values "names" and "wants", ids of items, two of which
    ///     it asks for, 1 to 3 of each); a tap shows its window. Keeps its requests in the player's data.
    /// </summary>
    public class EntityTourist : EntityBase
    {
        /// <summary>Items the tourist asks for</summary>
        public class Request
        {
            public Item Item;
            public bool IsComplete;
        }

        public List<Request> Requests { get; private set; }

        public string Name
        {
            get
            {
                var _names = EntityData.GetValue("names", name).Split(',');
                // ID modulo the name count keeps one tourist's name fixed, e.g. ID 7 with 3 names
                // gives the second; without "names" the entity's name is used.
                return _names[ID % _names.Length];
            }
        }

        protected override void Init()
        {
            Requests = new List<Request>();
            var _map = GetData<ComponentMapObjectData>();
            _map.IsDraggable = false;
            _map.OnSelectFirst += _selected =>
            {
                if (_selected)
                {
                    GUIManager.Instance.OpenWindow<UITourist>(this);
                }
                return true;
            };
        }

        /// <summary>A new tourist makes its requests</summary>
        public override void Start()
        {
            var _wants = new List<string>(EntityData.GetValue("wants", "").Split(','));
            // Each drawn id leaves the list, so the two requests never name the same item; fewer
            // than two ids give fewer requests.
            while (Requests.Count < 2 && _wants.Count > 0)
            {
                var _id = _wants[UnityEngine.Random.Range(0, _wants.Count)];
                _wants.Remove(_id);
                // Random.Range with ints leaves out the max, so counts run from 1 to 3.
                Requests.Add(new Request { Item = new Item(int.Parse(_id), UnityEngine.Random.Range(1, 4)) });
            }
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            var _requests = new JsonArray();
            foreach (var _request in Requests)
            {
                var _item = _request.Item.Serialize();
                // "d" keeps the completion beside the item's own fields.
                _item.Add("d", _request.IsComplete);
                _requests.Add(_item);
            }
            _json.Add("q", _requests);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            foreach (JsonObject _request in JSONHelper.Get(_data, "q", new JsonArray()))
            {
                // Appended to the list; a missing "d" reads as not complete.
                Requests.Add(new Request { Item = new Item(_request), IsComplete = JSONHelper.Get(_request, "d", false) });
            }
        }
    }
}
