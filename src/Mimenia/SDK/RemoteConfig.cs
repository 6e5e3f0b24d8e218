/*
 * Turns remote key/value parameters into changes to in-memory game data: level rewards and
 * experience, entity shop pack prices and times, recipe times and task reward formulas. When the
 * player has no saves, Awake fetches values from Firebase Remote Config, caches them in
 * PlayerPrefs with a group id, and reports them through BannerRouter. Otherwise it reloads the
 * cache. In both cases ApplyParams runs at once. On a fetch run it subscribes to
 * Player.OnAfterLoaded, which runs ApplyParams a second time with addItems set. Only that second
 * pass sets the starting item counts of the current player.
 */
using Firebase.RemoteConfig;
using Firebase.Analytics;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using Mimenia.SDK.Tools;
using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Items;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Paths;
using System;
namespace Mimenia.SDK
{
    
    public class RemoteConfig : MonoBehaviour
    {
        /// <summary>
        /// The MD5 of the serialized parameters, with "remoteConfig" as a second argument. Save
        /// sets it, and Load sets it again from PlayerPrefs. Because it comes from the data,
        /// identical parameter sets give the same id, and Load uses it to reject a cache whose data
        /// no longer matches.
        /// </summary>
        public static string groupID;

        private static WWW www;

        /// <summary>
        /// Holds raw string values keyed by the full remote key. The fetch continuation or Load
        /// fills it, and ApplyParams reads it.
        /// </summary>
        private Dictionary<string, string> _params = new Dictionary<string, string>();

        void Awake()
        {
            if (!NativeTools.isLegal) return;

            // Only a player without saves fetches from the network; everyone else reuses the
            // values cached at first launch.
            if (!Player.HaveSaves)
            {

                // The continuation is scheduled on the synchronization context that is current in
                // Awake, so it runs back on Unity's main thread, where PlayerPrefs, StartCoroutine
                // and the game data may be touched.
                FirebaseRemoteConfig.FetchAsync().ContinueWith(Task =>
                {
                    // The outcome is only logged. Activation, saving and applying go ahead even
                    // after a fault or cancel, using whatever values are active at that point.
                    if (Task.IsFaulted) { Debug.Log("params fetching fault "); }
                    else if (Task.IsCanceled) { Debug.Log("params fetching cancelled "); }
                    else if (Task.IsCompleted) { Debug.Log("params fetching completed "); }

                    FirebaseRemoteConfig.ActivateFetched();

                    foreach (string key in FirebaseRemoteConfig.Keys)
                    {
                        _params[key] = FirebaseRemoteConfig.GetValue(key).StringValue;
                    }

                    Save();

                    ApplyParams();

                    // ApplyParams just ran without addItems, so level-0 start items were skipped.
                    // This subscription runs the one pass that grants them once the player has
                    // loaded.
                    Player.OnAfterLoaded += OnAfterLoad;
                }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // The cached path never subscribes to OnAfterLoaded, so starting item counts are
                // not applied again.
                Load();

                ApplyParams();
            }
        }

        private void OnAfterLoad( Player arg1, bool arg2)
        {
            // Unsubscribes first, so the item top-up runs only once even if the player loads more
            // than once.
            Player.OnAfterLoaded -= OnAfterLoad;

            ApplyParams(true);
        }

        private void Load()
        {
            // Cleared first, so a missing or rejected cache leaves no parameters to apply.
            _params.Clear();
            if (!PlayerPrefs.HasKey("remote_data") || !PlayerPrefs.HasKey("remote_group")) return;

            string data = PlayerPrefs.GetString("remote_data");
            groupID = PlayerPrefs.GetString("remote_group");
            // The stored id must equal the hash of the stored data. If someone edited either
            // PlayerPrefs value, the whole cache is discarded.
            if (!groupID.Equals(StringUtils.Md5Sum(data,"remoteConfig")))
            {
                groupID = string.Empty;
                data = string.Empty;
                return;
            }
            Debug.Log("remote config group: " + groupID);

            if (string.IsNullOrEmpty(data)) return;
            JsonObject json = JsonObject.FromJson(data);

            foreach (var pair in json)
            {
                _params[pair.Key] = pair.Value.ToString();
            }
        }

        private void Save()
        {
            // An empty fetch writes nothing and sends nothing, so groupID and any earlier cache
            // stay as they were.
            if (_params.Count < 1) return;

            JsonObject json = new JsonObject();

            foreach (var pair in _params)
            {
                json.Add(pair.Key, pair.Value);
            }

            string data = json.ToString();

            groupID = StringUtils.Md5Sum(data,"remoteConfig");
            Debug.Log("remote config group: " + groupID);
            PlayerPrefs.SetString("remote_data", data);
            PlayerPrefs.SetString("remote_group", groupID);

            // Reports the group id together with the raw data. The coroutine only waits for the
            // request and logs a failure; it never retries.
            StartCoroutine(WWWSaver(BannerRouter.BannerRouter.SendRemoteConfigSettings(groupID, data)));

            // Writes PlayerPrefs to disk now, rather than waiting for the application to quit.
            PlayerPrefs.Save();
        }

        private IEnumerator WWWSaver(WWW www)
        {
            // Waits one frame, then waits until the request finishes.
            yield return null;
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("error sending config " + www.error);
            }
        }


        private void ApplyParams(bool addItems = false)
        {
            foreach (var pair in _params)
            {
                // The first underscore-separated segment picks the handler. For example,
                // "level_01_money" splits into ["level","01","money"] and goes to ApplyLevel. Each
                // handler checks the exact segment count it needs.
                string[] path = pair.Key.Split('_');
                if (path.Length > 0)
                {
                    switch (path[0])
                    {
                        case "level":
                            ApplyLevel(pair.Key, path, pair.Value, addItems);
                            break;
                        case "entity":
                            ApplyEntity(pair.Key, path, pair.Value, addItems);
                            break;
                        case "recipe":
                            ApplyRecipe(pair.Key, path, pair.Value, addItems);
                            break;
                        case "item":
                            ApplyItem(pair.Key, path, pair.Value, addItems);
                            break;
                        case "multiply":
                            ApplyMulti(pair.Key, path, pair.Value, addItems);
                            break;
                        default:
                            Debug.LogError("Skip unsupported Key : " + pair.Key + " = " + pair.Value);
                            break;
                    }
                }
            }
        }

        private void ApplyEntity(string _key, string[] _path, string _val, bool addItems)
        {
            // Expects "entity_<name>_<pack>_<field>", so an entity name containing an underscore
            // gives more than four parts and is rejected.
            if (_path.Length == 4)
            {
                string entityKey = _path[1];
                int packNum = -1;
                if (!int.TryParse(_path[2], out packNum))
                {
                    Debug.LogError("wrong pack num in " + _key); return;
                }
                // The pack number in the key starts at 1, so "entity_x_2_price" edits
                // shopPacks[1].
                packNum -= 1;
                string fieldName = _path[3];

                int val = 0;
                if (!int.TryParse(_val, out val))
                {
                    Debug.LogError("wrong value(" + _val + ") num in " + _key); return;
                }

                EntityData ent = DataManager.entities.GetByName(entityKey) as EntityData;
                if (ent == null)
                {
                    Debug.LogError("Entity not found with key " + _key); return;
                }

                // A pack number past the end of shopPacks is rejected and nothing changes.
                if (ent.shopPacks.Length > packNum)
                {
                    EntityBuildData packData = ent.shopPacks[packNum];

                    // Only "time" and "price" are accepted. Both take the integer value parsed
                    // above.
                    if (fieldName.Equals("time"))
                    {
                        packData.time = val;
                    }
                    else if (fieldName.Equals("price"))
                    {
                        packData.price = val;
                    }
                    else
                    {
                        Debug.LogError("wrong key " + _key);
                    }
                }
                else
                {
                    Debug.LogError("wrong pack num in " + _key); return;
                }
            }
            else
            {
                Debug.LogErrorFormat("Error Apply entity " + _key);
            }

        }

        private void ApplyRecipe(string _key, string[] _path, string _val, bool addItems)
        {
            // Expects "recipe_<entity>_<item>_<field>". The item name is resolved to an id before
            // the entity is looked up.
            if (_path.Length == 4)
            {
                string entityKey = _path[1];
                string itemKey = _path[2];
                int itemId = DataManager.items.GetIDByName(itemKey);
                if (itemId < 0)
                {
                    Debug.LogError("wrong item in " + _key); return;
                }
                string fieldName = _path[3];

                int val = 0;
                if (!int.TryParse(_val, out val))
                {
                    Debug.LogError("wrong value(" + _val + ") num in " + _key); return;
                }

                EntityData ent = DataManager.entities.GetByName(entityKey) as EntityData;
                if (ent == null)
                {
                    Debug.LogError("Entity not found with key " + _key); return;
                }

                // Searches the entity's job queue recipes and stops at the first recipe whose item
                // has that id.
                List<ItemCraftData> recipes = ent.GetSettings<ComponentJobQueueSettings>().RecipeList;
                foreach (var rec in recipes)
                {
                    if (rec.Item != null)
                    {
                        if (rec.Item.id.Equals(itemId))
                        {
                            // Only "time" changes a recipe. Any other field name still ends the
                            // search at the matching recipe, with no error logged.
                            if (fieldName.Equals("time"))
                            {
                                rec.Time = val;
                            }
                            return;
                        }
                    }
                }

                Debug.LogError("Recipe not found with key " + _key);
            }
            else
            {
                Debug.LogError("Error Apply entity " + _key);
            }
        }

        private void ApplyItem(string _key, string[] _path, string _val, bool addItems)
        {
            // Expects "item_<name>_<field>", and the value must parse as a float.
            if (_path.Length == 3)
            {
                string fieldName = _path[2];
                ItemData item = DataManager.items.GetItemDataByName(_path[1]) as ItemData;

                if (item == null)
                {
                    Debug.LogError("Item not found with key " + _key); return;
                }

                float val = 0;
                if (!float.TryParse(_val, out val))
                {
                    Debug.LogError("Item value error with key " + _key); return;
                }

                Debug.LogError("Error Apply item. Wrong type (" + fieldName + ") in " + _key);
            }
            else
            {
                Debug.LogError("Error Apply item " + _key);
            }
        }

        private void ApplyMulti(string _key, string[] _path, string _val, bool addItems)
        {
            // Expects "multiply_<category>_<reward type name>". The category is compared through
            // its ToString text, and the reward type through its name.
            if (_path.Length == 3)
            {
                foreach (var category in DataManager.tasks.Settings)
                {
                    if (category.Category.ToString().Equals(_path[1]))
                    {
                        foreach (var reward in category.CurrencyRewards)
                        {
                            if (reward.Type.name.Equals(_path[2]))
                            {
                                // Stores the value as the formula string of the first matching
                                // reward and stops there. If nothing matches, or the key has the
                                // wrong number of parts, the error below is logged.
                                reward.PriceFormula.Formula = _val;
                                return;
                            }
                        }
                    }
                }
            }

            Debug.LogError("Error Apply multiply " + _key);
        }


        private void ApplyLevel(string _key, string[] _path, string _val, bool addItems)
        {
            //level_01_money = 100
            int levelNum = -1;
            string itemKey = string.Empty;
            int val = 0;
            int itemID = 0;

            // A key that does not have exactly three parts is ignored, and nothing is logged.
            if (_path.Length == 3)
            {
                if (!int.TryParse(_path[1], out levelNum))
                {
                    Debug.LogError("error parce level in " + _key); return;
                }

                // Level numbers in keys start at 1: "level_01" edits levels[0], while "level_00"
                // becomes -1, which stands for the player's starting items.
                levelNum--;

                itemKey = _path[2];

                if (!int.TryParse(_val, out val))
                {
                    Debug.LogErrorFormat("error parce value {0} in {1}", _val, _key);
                    return;
                }

                // "exp" maps to the experience item id. Every other name is looked up, and an
                // unknown name gives a negative id, which the check below rejects.
                if (itemKey.Equals("exp"))
                {
                    itemID = DataManager.items.expId;
                }
                else
                {
                    itemID = DataManager.items.GetIDByName(itemKey);
                }

                // Negative values and unknown items are refused here, with an error logged.
                if (val >= 0 && itemID >= 0)
                {
                    Debug.LogFormat("Apply level {0} : {1}({2})={3} ", levelNum + 1, itemKey, itemID, val);

                    if (levelNum < 0) // level 0 is Player start items!
                    {
                        if (addItems)
                        {
                            if (Player.Current == null) return;

                            // Moves the player's count to exactly val by adding the difference.
                            // With 30 owned and val 100, 70 are added; with 120 owned, -20 are
                            // added.
                            int cur = Player.Current.Items.ItemCount(itemID);
                            if (cur != val)
                            {
                                Player.Current.Items.AddItem(itemID, val - cur, gameObject, StatisticTag.bySystemGain, ProcessMethod.traded);
                            }
                        }
                    }
                    else if (levelNum < DataManager.levelData.levels.Length)
                    {
                        SingleLevedData level = DataManager.levelData.levels[levelNum];

                        // Compares ids rather than the key, so any name that resolves to the
                        // experience id sets the level's experience instead of a reward entry.
                        if (itemID == DataManager.items.expId)
                        {
                            level.experience = val;
                        }
                        else
                        {
                            // Overwrites the count of an existing reward for this item. Setting
                            // itemID to -1 marks it as handled, so no duplicate is appended below.
                            foreach (Item levelItem in level.reward)
                            {
                                if (levelItem.id.Equals(itemID))
                                {
                                    levelItem.Count = val;
                                    itemID = -1;
                                    break;
                                }
                            }

                            // If the item was not among the rewards, a new reward entry with count
                            // val is appended.
                            if (itemID >= 0)
                            {
                                Item newReward = new Item(itemID, val);
                                level.reward.Add(newReward);
                                itemID = -1;
                            }
                        }
                    }

                }
                else
                {
                    Debug.LogErrorFormat("Error Apply level {0} : {1}({2}) ={3} ", levelNum + 1, itemKey, itemID, val);
                }
            }
        }
    }
}
