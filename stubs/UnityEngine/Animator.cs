// Stand-in for Unity's Animator (not Unity's code): keeps parameters and the state last played, whose time runs with Time.time and speed over a fixed 1 s length; no controller, transitions or motion.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float,
        Int,
        Bool,
        Trigger
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public int nameHash;
        public AnimatorControllerParameterType type;
    }

    public struct AnimatorStateInfo
    {
        int stateHash;
        float time;
        float stateLength;
        float stateSpeed;

        internal AnimatorStateInfo(int shortHash, float normalized, float length, float speed)
        {
            stateHash = shortHash;
            time = normalized;
            stateLength = length;
            stateSpeed = speed;
        }

        public int shortNameHash
        {
            get { return stateHash; }
        }

        public float normalizedTime
        {
            get { return time; }
        }

        public float length
        {
            get { return stateLength; }
        }

        public float speed
        {
            get { return stateSpeed; }
        }

    }

    public class Animator : Behaviour
    {
        // Every state is taken to last this long, as no clips exist in the stand-in.
        internal const float StateLength = 1f;
        static readonly Dictionary<int, string> knownNames = new Dictionary<int, string>();

        [NonSerialized] Dictionary<int, Param> values = new Dictionary<int, Param>();
        [NonSerialized] List<int> order = new List<int>();
        [NonSerialized] int stateHash;
        [NonSerialized] float stateSeconds;
        [NonSerialized] float stateClock = Time.time;
        [NonSerialized] float speedValue = 1f;

        class Param
        {
            public AnimatorControllerParameterType type;
            public double value;
        }

        // CRC-32 of the UTF-8 bytes: the same string always gives the same hash.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            int hash = (int)~crc;
            knownNames[hash] = name ?? string.Empty;
            return hash;
        }

        public bool isInitialized
        {
            get { return gameObject != null && gameObject.activeInHierarchy; }
        }

        public int layerCount
        {
            // Always one layer here, even with no controller; Unity reports the layers of the
            // assigned controller.
            get { return 1; }
        }

        public float speed
        {
            get { return speedValue; }
            set
            {
                stateSeconds = CurrentSeconds();
                stateClock = Time.time;
                speedValue = value;
            }
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                return order.Select(h => new AnimatorControllerParameter
                {
                    name = knownNames.TryGetValue(h, out var n) ? n : string.Empty,
                    nameHash = h,
                    type = values[h].type
                }).ToArray();
            }
        }

        float CurrentSeconds()
        {
            return stateSeconds + (Time.time - stateClock) * speedValue;
        }

        void SetState(int hash, float seconds)
        {
            if (hash == stateHash && float.IsNegativeInfinity(seconds))
                return;
            stateHash = hash;
            stateSeconds = float.IsNegativeInfinity(seconds) ? 0f : seconds;
            stateClock = Time.time;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        /// <summary>
        /// The layer argument is ignored, and the hash need not name any state: the stub plays
        /// whatever it is given.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            SetState(stateNameHash, normalizedTime * StateLength);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTimeOffset);
        }

        /// <summary>
        /// The transition duration is ignored, so the state switches at once instead of blending as
        /// in Unity.
        /// </summary>
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateHashName, layer, normalizedTimeOffset);
        }

        /// <summary>
        /// The layer index is ignored: every index reports the same single state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateHash, CurrentSeconds() / StateLength, StateLength, speedValue);
        }

        public void Update(float deltaTime)
        {
            stateSeconds += deltaTime * speedValue;
        }

        // Back to the default state, with every parameter at its default value.
        public void Rebind()
        {
            foreach (var p in values.Values)
                p.value = 0d;
            stateHash = 0;
            stateSeconds = 0f;
            stateClock = Time.time;
        }

        /// <summary>
        /// Setting a parameter that was never declared adds it here, whereas Unity only accepts
        /// parameters defined in the controller and warns otherwise.
        /// </summary>
        void Set(int hash, AnimatorControllerParameterType type, double value)
        {
            Param p;
            if (!values.TryGetValue(hash, out p))
            {
                values[hash] = p = new Param();
                order.Add(hash);
            }
            p.type = type;
            p.value = value;
        }

        double Get(int hash)
        {
            Param p;
            return values.TryGetValue(hash, out p) ? p.value : 0d;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        /// <summary>
        /// The trigger stays set until ResetTrigger, since no transition here consumes it as one
        /// would in Unity.
        /// </summary>
        public void SetTrigger(int id)
        {
            Set(id, AnimatorControllerParameterType.Trigger, 1f);
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            Set(id, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public bool GetBool(int id)
        {
            return Get(id) != 0d;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            Set(id, AnimatorControllerParameterType.Float, value);
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public float GetFloat(int id)
        {
            return (float)Get(id);
        }

        public void SetInteger(string name, int value)
        {
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            Set(id, AnimatorControllerParameterType.Int, value);
        }

        public int GetInteger(string name)
        {
            return GetInteger(StringToHash(name));
        }

        public int GetInteger(int id)
        {
            return (int)Get(id);
        }

        // No controller is loaded: every state is taken to exist.
        public bool HasState(int layerIndex, int stateID)
        {
            return true;
        }

        public void ResetTrigger(int id)
        {
            Set(id, AnimatorControllerParameterType.Trigger, 0f);
        }

        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration)
        {
            Play(stateHashName);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            Play(stateName);
        }

        // No transitions run: the next state is empty.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(0, 0f, 0f, 0f);
        }
    }
}
