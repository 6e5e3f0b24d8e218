using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    ///     A run of stages (a tutorial or a quest's act): Play begins a stage; each stage is ended once it completes and the
    ///     next one begins; past the last stage, or on Stop, the run ends.
    /// </summary>
    public abstract class TutorialBase : MonoBehaviour, ITutorialStageController
    {
        /// <summary>Any run began</summary>
        public static event Action<TutorialBase> OnGlobalStartEvent;

        public event Action<ITutorialStageController> OnStopEvent;

        public List<TutorialStage> Stages = new List<TutorialStage>();

        private readonly List<EntityBase> targets = new List<EntityBase>();
        private readonly List<GameObject> uiTargets = new List<GameObject>();
        private readonly List<Func<bool>> conditions = new List<Func<bool>>();
        private int stageIndex = -1;
        private bool beginning;

        public List<EntityBase> Targets
        {
            get { return targets; }
        }

        public List<GameObject> UITargets
        {
            get { return uiTargets; }
        }

        public List<Func<bool>> Conditions
        {
            get { return conditions; }
        }

        public bool IsWeak { get; set; }

        /// <summary>The stage that runs; null when the run is not going</summary>
        public TutorialStage currentStage
        {
            get { return Stages.Get(stageIndex, null); }
        }

        /// <summary>Begins the run at the stage of the index</summary>
        public void Play(int _stage = 0)
        {
            RefreshLinks();
            OnGlobalStartEvent.Execute(this);
            StateChange(Stages.Get(_stage, null));
        }

        /// <summary>Ends the run where it is</summary>
        public void Stop()
        {
            if (currentStage != null)
            {
                StateChange(null);
            }
        }

        public void StateChange(TutorialStage _stage)
        {
            var _old = currentStage;
            stageIndex = Stages.IndexOf(_stage);
            if (_old != null)
            {
                _old.EndStage();
            }
            if (_stage == null)
            {
                OnStopEvent.Execute(this);
                return;
            }
            // a stage that completes inside Begin is ended once Begin is over
            beginning = true;
            _stage.BeginStage();
            beginning = false;
            TryContinue();
        }

        public void TryContinue()
        {
            var _stage = currentStage;
            if (!beginning && _stage != null && _stage.IsComplete)
            {
                StateChange(Stages.Get(stageIndex + 1, null));
            }
        }

        public void RefreshLinks()
        {
            foreach (var _stage in Stages)
            {
                _stage.Owner = this;
                var _controller = _stage as ITutorialStageController;
                if (_controller != null)
                {
                    _controller.RefreshLinks();
                }
            }
        }
    }
}
