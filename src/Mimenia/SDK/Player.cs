/*
 * The player component that makes itself Current and attaches its stored profile parts on Awake.
 * Start then loads the profile, from PlayerPrefs first or else from the server within a timeout.
 * It reads its own "pl" section and hands each PlayerStored part the section under its short name.
 * After that it raises the load events and starts autosaving. Save writes the same sections back,
 * but only once loading has finished. Raising the level fires OnLevelUp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Networking;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The player: level, items and the other stored parts of the profile, loaded at start and saved locally and on the server.
    /// </summary>
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// The key of the player's own section; parts are keyed by their short names, so a part
        /// named "pl" would overwrite it on save.
        /// </summary>
        private const string PlayerSection = "pl";
        /// <summary>
        /// Seconds before the first autosave and between autosaves, passed to InvokeRepeating at
        /// the end of Start.
        /// </summary>
        private const float AutoSaveTime = 60f;

        /// <summary>The level from which the game's Facebook features are open</summary>
        public const int FBLevel = 3;

        /// <summary>
        /// Set in Awake, so the most recently woken Player replaces any earlier one.
        /// </summary>
        public static Player Current { get; private set; }

        public static Player Active
        {
            get { return Current; }
        }

        /// <summary>A profile was found at start, locally or on the server</summary>
        public static bool HaveSaves { get; private set; }

        public static bool FBAvailible
        {
            // Reads Current's level, not this instance's. For example, level 3 or more opens the
            // features.
            get { return Current.level >= FBLevel; }
        }

        public static GameVersion VersionCurrent
        {
            get { return GameVersion.Current; }
        }

        public static event Action<Player, bool> OnBeforeLoad;
        public static event Action<Player, bool> OnLoaded;
        public static event Action<Player, bool> OnAfterLoaded;
        public static event Action<Player> OnLevelUp;
        public static event Action<Player> OnActiveChanged;
        public static event Action<Player> OnSaved;
        public static event Action<Player, GameVersion> OnVersionChanged;

        private int currentLevel = 1;
        /// <summary>
        /// The time the loaded profile was saved, read from "t"; with no profile it is
        /// DateTime.FromBinary(0).
        /// </summary>
        private DateTime savedTime;

        public GameVersion VersionLoaded { get; private set; }
        public bool Loaded { get; private set; }

        public string UserId
        {
            // The key of the profile in PlayerPrefs and on the server, so one profile belongs to
            // one device.
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        public string IMEI
        {
            get { return NativeTools.IMEI; }
        }

        public PlayerItems Items
        {
            // Looked up on each read; the component exists because Awake adds it.
            get { return GetComponent<PlayerItems>(); }
        }

        public PlayerEntities Entities
        {
            get { return GetComponent<PlayerEntities>(); }
        }

        public CBQuestManager Quests
        {
            get { return GetComponent<CBQuestManager>(); }
        }

        public TaskManagerBasic Tasks
        {
            get { return GetComponent<TaskManagerBasic>(); }
        }

        public PlayerPopulation Population
        {
            // A new object on each read, and its sums are recomputed on every access.
            get { return new PlayerPopulation(this); }
        }

        public int level
        {
            get { return currentLevel; }
            // Fires once per rising assignment, even across several levels: going from 2 to 5
            // fires once, while an equal or lower value fires nothing. Deserialize writes
            // currentLevel directly, so loading never fires it.
            set
            {
                int _old = currentLevel;
                currentLevel = value;
                if (value > _old && OnLevelUp != null)
                {
                    OnLevelUp(this);
                }
            }
        }

        public bool IsCurrent()
        {
            return this == Current;
        }

        /// <summary>The clock has just (within the last second) reached that hour of the day</summary>
        public bool IsTimeReachedNow(int _hour)
        {
            // True for one second after the hour passes. For example, _hour 9 at 09:00:00.5 gives
            // 0.5 s, which is under 1. Negative hours are refused before Clocks is asked.
            return _hour >= 0 && (DateTime.Now - Clocks.LastHour(_hour)).TotalSeconds < 1;
        }

        /// <summary>The clock reached that hour of the day while the player was away, since the profile was saved</summary>
        public bool IsTimeReachedOffline(int _hour)
        {
            // HaveSaves is checked first, because without a profile savedTime is the FromBinary(0)
            // default and every hour would count.
            return HaveSaves && _hour >= 0 && Clocks.LastHour(_hour) > savedTime;
        }

        private void Awake()
        {
            // OnActiveChanged fires before the parts below are added, so handlers find no Items or
            // Quests component yet.
            Current = this;
            if (OnActiveChanged != null)
            {
                OnActiveChanged(this);
            }
            // Each type is cast to PlayerStored and given this player as its owner.
            foreach (var _type in new[] { typeof(PlayerItems), typeof(PlayerData), typeof(TaskManagerBasic), typeof(PlayerEntities), typeof(AreaSavedata), typeof(CBQuestManager) })
            {
                ((PlayerStored)gameObject.AddComponent(_type)).Player = this;
            }
        }

        private IEnumerator Start()
        {
            if (OnBeforeLoad != null)
            {
                OnBeforeLoad(this, true);
            }

            var _zip = new zipLoader();
            Dictionary<string, string> _profile = null;
            // The local profile comes first; an empty one falls through to the server.
            if (ServerConfig.storeLocalProfile && _zip.loadFromPref(UserId).Count > 0)
            {
                _profile = _zip.loaded;
            }
            else if (ServerConfig.storeProfileOnServer)
            {
                StartCoroutine(_zip.Load(ServerConfig.uServer + ServerConfig.uProfile, UserId));
                // Real time is used, so the timeout ignores Time.timeScale.
                float _timeout = Time.realtimeSinceStartup + ServerConfig.LOADING_TIMEOUT;
                // Waits one frame at a time. On timeout, failure or an empty reply, _profile stays
                // null and a fresh profile starts.
                while (_zip.working && Time.realtimeSinceStartup < _timeout)
                {
                    yield return null;
                }
                if (_zip.doneNorm && _zip.loaded.Count > 0)
                {
                    _profile = _zip.loaded;
                }
            }

            HaveSaves = _profile != null;
            // Runs even with null, so every part is reset to its defaults.
            Deserialize(_profile);
            Loaded = true;
            // Only loaded profiles report a version change; without one, VersionLoaded equals the
            // current version.
            if (HaveSaves && VersionLoaded != VersionCurrent && OnVersionChanged != null)
            {
                OnVersionChanged(this, VersionLoaded);
            }
            if (OnLoaded != null)
            {
                OnLoaded(this, true);
            }
            if (OnAfterLoaded != null)
            {
                OnAfterLoaded(this, true);
            }
            InvokeRepeating("AutoSave", AutoSaveTime, AutoSaveTime);
        }

        private void Deserialize(Dictionary<string, string> _profile)
        {
            string _text;
            // _own is null when there is no profile or no "pl" section. The calls below pass level
            // 1, time 0 and version "1.0" as their defaults.
            var _own = _profile != null && _profile.TryGetValue(PlayerSection, out _text) ? JsonObject.FromJson(_text) : null;
            currentLevel = JSONHelper.Get(_own, "l", 1);
            savedTime = DateTime.FromBinary(JSONHelper.Get(_own, "t", 0L));
            // A profile without "v" reads as 1.0, but no profile at all counts as the current
            // version.
            VersionLoaded = _own != null ? new GameVersion(JSONHelper.Get(_own, "v", "1.0")) : VersionCurrent;
            foreach (var _part in GetComponents<PlayerStored>())
            {
                _part.BeforeDeserialize();
                // A part with no saved section receives null.
                _part.Deserialize(_profile != null && _profile.TryGetValue(_part.GetNameShort(), out _text) ? JsonObject.FromJson(_text) : null);
            }
        }

        private Dictionary<string, string> Serialize()
        {
            var _own = new JsonObject();
            _own.Add("l", currentLevel);
            // Local clock time, read back later as savedTime.
            _own.Add("t", DateTime.Now.ToBinary());
            _own.Add("v", VersionCurrent.ToString());
            var _profile = new Dictionary<string, string> { { PlayerSection, _own.ToString() } };
            foreach (var _part in GetComponents<PlayerStored>())
            {
                // A part that can't save, or that returns null, leaves no section and receives
                // null on the next load.
                var _data = _part.CanSave() ? _part.Serialize() : null;
                if (_data != null)
                {
                    _profile[_part.GetNameShort()] = _data.ToString();
                }
            }
            return _profile;
        }

        /// <summary>Saves the loaded profile to PlayerPrefs and posts it to the server, as the settings and arguments allow; not
        ///     while a strong tutorial runs</summary>
        public void Save(bool _local = true, bool _toServer = true)
        {
            // Nothing is written before Start has loaded, which stops defaults from overwriting a
            // stored profile, or while a tutorial blocks saving.
            if (!Loaded || Tutorial.Tutorials.BlocksSaving)
            {
                return;
            }

            var _profile = Serialize();
            var _zip = new zipLoader();
            if (_local && ServerConfig.storeLocalProfile)
            {
                _zip.saveToPref(UserId, _profile);
                // Writes PlayerPrefs to disk now.
                PlayerPrefs.Save();
            }
            if (_toServer && ServerConfig.storeProfileOnServer)
            {
                // The post runs as a coroutine, so OnSaved fires once it is started, not when the
                // server answers.
                StartCoroutine(_zip.save(ServerConfig.uServer + ServerConfig.uProfile, UserId, _profile, ServerConfig.SavedParams));
            }
            if (OnSaved != null)
            {
                OnSaved(this);
            }
        }

        private void AutoSave()
        {
            Save();
        }

        private void OnApplicationQuit()
        {
            // Quitting saves locally only; the server post is skipped.
            Save(true, false);
        }
    }
}
