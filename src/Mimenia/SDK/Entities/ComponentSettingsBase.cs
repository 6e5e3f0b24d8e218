/*
 * Keeps its owning component in a serialized ScriptableObject field and hands it out as
 * iComponent.
 */
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     Settings of one database component for one entry.
    /// </summary>
    public class ComponentSettingsBase : ScriptableObject
    {
        [SerializeField]
        private ScriptableObject owner;

        public iComponent Owner
        {
            get { return owner as iComponent; }
            // A value that is not a ScriptableObject is stored as null.
            set { owner = value as ScriptableObject; }
        }

        public void Destroy()
        {
            Destroy(this);
        }

        public virtual void OnGUIChanged()
        {
        }
    }
}
