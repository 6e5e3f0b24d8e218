using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    ///     What runs stages one after another (a tutorial, a quest's act, a branch of stages): the targets its stages share and
    ///     the moves from stage to stage.
    /// </summary>
    public interface ITutorialStageController
    {
        /// <summary>Entities the stages point at</summary>
        List<EntityBase> Targets { get; }

        /// <summary>UI objects the stages point at</summary>
        List<GameObject> UITargets { get; }

        List<Func<bool>> Conditions { get; }

        /// <summary>A weak run does not keep the profile from being saved</summary>
        bool IsWeak { get; set; }

        event Action<ITutorialStageController> OnStopEvent;

        /// <summary>Ends the current stage and begins this one (null ends the run)</summary>
        void StateChange(TutorialStage _stage);

        /// <summary>Goes on to the next stage when the current one is complete</summary>
        void TryContinue();

        /// <summary>Makes this the owner of its stages</summary>
        void RefreshLinks();
    }
}
