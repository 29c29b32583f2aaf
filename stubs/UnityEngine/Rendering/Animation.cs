// Engine stand-in (replaces Unity's UnityEngine): Animator holds its parameters and a one-second state clock; a trigger starts its state at once; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal int hash;

        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public int shortNameHash => hash;
        public bool IsName(string name) => Animator.StringToHash(name) == hash;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        private readonly AnimationClip clip = new AnimationClip { name = "Idle" };
        private float stateStart;
        private int state = StringToHash("Idle");

        public float speed { get; set; } = 1f;
        /// <summary>
        /// Unlike Unity's fixed name hash, string.GetHashCode can change between runs on .NET Core,
        /// so a hash saved from one run may not match the next.
        /// </summary>
        public static int StringToHash(string name) => name == null ? 0 : name.GetHashCode();

        private void Restart(int newState)
        {
            state = newState;
            stateStart = Time.time;
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => Restart(id);
        public void ResetTrigger(string name) => parameters.Remove(StringToHash(name));
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => parameters[id] = value;
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out var value) && value is true;
        /// <summary>
        /// Always false here, as the stub has no transitions, whereas Unity reports true while a
        /// transition is blending.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => Play(StringToHash(stateName), layer, normalizedTime);

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            Restart(stateNameHash);
            stateStart -= normalizedTime * clip.length;
        }

        public void Rebind() => Restart(StringToHash("Idle"));

        public void StopPlayback()
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { hash = state, length = clip.length, normalizedTime = (Time.time - stateStart) * speed / clip.length };

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo { clip = clip } };
    }
}
