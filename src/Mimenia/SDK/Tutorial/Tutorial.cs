using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    ///     A tutorial: a run of stages that leads the player, played by Tutorials. Its stages share its targets; the UI targets
    ///     are the only UI that a click reaches while it runs; a strong (not weak) tutorial keeps the game from being saved.
    /// </summary>
    public class Tutorial : TutorialBase
    {
        // A data file names an entry of a database by its id: the stages get the database's own
        private void Awake()
        {
            foreach (var _stage in GetComponentsInChildren<TutorialStage>(true))
            {
                foreach (var _field in _stage.GetType().GetFields())
                {
                    var _value = _field.GetValue(_stage);
                    if (_value is EntityData)
                    {
                        _field.SetValue(_stage, EntityDatabase.instance[((EntityData)_value).id]);
                    }
                    else if (_value is ItemData)
                    {
                        _field.SetValue(_stage, ItemDatabase.instance[((ItemData)_value).id]);
                    }
                }
            }
        }
    }
}
