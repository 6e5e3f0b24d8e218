using System;
using System.Linq;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    ///     Plays the tutorials and keeps in the profile how many times each one was played to its end and the stage each
    ///     running one was at, where it goes on from at the next start. While a strong tutorial runs the game is not saved.
    /// </summary>
    public static class Tutorials
    {
        private const string CountsKey = "tutorials";
        private const string StagesKey = "tutorialStages";

        public static event Action<Tutorial, int> OnBegin;
        public static event Action<Tutorial, int> OnEnd;

        /// <summary>A tutorial that is not weak runs</summary>
        internal static bool BlocksSaving
        {
            get { return UnityEngine.Object.FindObjectsOfType<Tutorial>().Any(t => IsPlaying(t) && !t.IsWeak); }
        }

        public static bool IsPlaying(Tutorial _tutorial)
        {
            return _tutorial != null && _tutorial.currentStage != null;
        }

        /// <summary>How many times the tutorial ran to its end</summary>
        public static int PlayCount(Tutorial _tutorial)
        {
            return PlayerData.Get<JsonObject>(CountsKey).Get(_tutorial.name, 0);
        }

        /// <summary>Plays the tutorial anew, from the stage it was at when the profile was saved, else from its first stage</summary>
        public static void Play(Tutorial _tutorial)
        {
            PlayerData.SerializationSubscribe<JsonObject>(StagesKey, SaveStages, null);
            _tutorial.RefreshLinks();
            _tutorial.Stages.ForEach(s => s.ResetComplete());
            _tutorial.OnStopEvent -= OnStop;
            _tutorial.OnStopEvent += OnStop;
            OnBegin.Execute(_tutorial, PlayCount(_tutorial));
            _tutorial.Play(PlayerData.Get<JsonObject>(StagesKey).Get(_tutorial.name, 0));
        }

        // The run ended: one more play, no stage to go on at, and its targets no longer limit the player
        private static void OnStop(ITutorialStageController _controller)
        {
            var _tutorial = (Tutorial)_controller;
            _tutorial.OnStopEvent -= OnStop;
            _tutorial.Targets.Clear();
            _tutorial.UITargets.Clear();
            GameCamera.UpdateRestrictions();
            var _stages = PlayerData.Get<JsonObject>(StagesKey);
            if (_stages != null)
            {
                _stages.Remove(_tutorial.name);
            }
            var _counts = PlayerData.Get<JsonObject>(CountsKey) ?? new JsonObject();
            int _count = PlayCount(_tutorial) + 1;
            _counts[_tutorial.name] = _count;
            PlayerData.Set(CountsKey, _counts);
            OnEnd.Execute(_tutorial, _count);
        }

        private static JsonObject SaveStages(Player _player)
        {
            var _stages = new JsonObject();
            foreach (var _tutorial in UnityEngine.Object.FindObjectsOfType<Tutorial>().Where(IsPlaying))
            {
                _stages[_tutorial.name] = _tutorial.Stages.IndexOf(_tutorial.currentStage);
            }
            return _stages;
        }
    }
}
