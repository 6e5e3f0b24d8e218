using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    ///     A stage of a tutorial or of a quest's act, a component of its controller's objects: the controller begins it, the
    ///     stage completes itself (at once or when what it waits for happens), then the controller ends it and begins the next.
    /// </summary>
    public abstract class TutorialStage : MonoBehaviour, ITutorialStage
    {
        /// <summary>The node of a stage in the scene</summary>
        public struct StageView
        {
            public Transform Transform;
        }

        public ITutorialStageController Owner { get; set; }

        /// <summary>The top controller of the stage: a tutorial or a quest's act</summary>
        public ITutorialStageController Root
        {
            get
            {
                var _stage = Owner as TutorialStage;
                return _stage != null ? _stage.Root : Owner;
            }
        }

        public bool IsComplete { get; private set; }

        protected StageView View
        {
            get { return new StageView { Transform = transform }; }
        }

        protected abstract void Begin();

        /// <summary>After the stage completed; it may have completed inside Begin</summary>
        protected virtual void End()
        {
        }

        /// <summary>The stage is done: its controller goes on when it is the current stage</summary>
        protected void Complete()
        {
            IsComplete = true;
            if (Owner != null)
            {
                Owner.TryContinue();
            }
        }

        public virtual void ResetComplete()
        {
            IsComplete = false;
        }

        /// <summary>How many steps of the player's the stage waits for</summary>
        public abstract int GetCost();

        protected virtual string Autoname()
        {
            return GetType().Name;
        }

        public void Destroy()
        {
            Destroy(this);
        }

        internal void BeginStage()
        {
            Begin();
        }

        internal void EndStage()
        {
            End();
        }
    }
}
