/*
 * Base class for per-player MonoBehaviour components that save to and load from a JsonObject.
 * Short and full display names come from GetStaticFieldValue, called on the runtime type with the
 * constants NameShort and NameFull. CanSave permits saving only while the owning Player is the
 * active one. OnActivated, OnDeactivated and BeforeDeserialize are empty hooks for subclasses.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// Adds no members, so it behaves exactly like PlayerStored but is a distinct subtype.
    /// </summary>
    public abstract class PlayerStoredOptional : PlayerStored { }

    public abstract class PlayerStored : MonoBehaviour, ISerializable < JsonObject >
    {
        [System.NonSerialized, HideInInspector]
        public Player Player;

        public const string NameShort = "NameShort",
                            NameFull = "NameFull";

        [CanBeNull]
        public abstract JsonObject Serialize();

        public abstract void Deserialize ( [CanBeNull] JsonObject _data );

        public virtual string GetNameShort ()
        {
            // GetType() returns the concrete subclass, so each subclass answers with its own field
            // rather than one on PlayerStored.
            return GetType().GetStaticFieldValue < string > ( NameShort );
        }

        public virtual string GetNameFull ()
        {
            return GetType().GetStaticFieldValue < string > ( NameFull );
        }

        public virtual bool CanSave ()
        {
            // This is a reference comparison: it is true only when Player.Active is the very
            // object held in this component's Player field.
            return ReferenceEquals ( Player.Active, Player );
        }

        public virtual void OnActivated ()
        {
        }

        public virtual void OnDeactivated ()
        {
        }

        public virtual void BeforeDeserialize ()
        {
        }
    }
}
