// Stand-in for Unity's built-in components that the game touches: Animator (states on game time, with
// StateMachineBehaviours told when a state exits), AudioSource, ParticleSystem, Canvas, Material,
// AnimationCurve. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash;
    }

    public class StateMachineBehaviour
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        // The animator controller's data (the host's part): clip lengths, looping states, the entry state and
        // the behaviours attached to states. A state that is not described lasts one second and then returns
        // to the entry state.
        public const float DEFAULT_CLIP_LENGTH = 1f;
        public string entryState = "Default";
        readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
        readonly HashSet<string> looping = new HashSet<string>();
        readonly Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float stateTime;

        static readonly List<Animator> all = new List<Animator>();
        static Animator() { Engine.frameTick += tickAll; }
        public Animator() { all.Add(this); }

        public void setClip(string stateName, float length, bool loop)
        {
            lengths[stateName] = length;
            if (loop) looping.Add(stateName); else looping.Remove(stateName);
        }
        public void addBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            if (!behaviours.ContainsKey(stateName)) behaviours[stateName] = new List<StateMachineBehaviour>();
            behaviours[stateName].Add(behaviour);
        }
        public string currentState { get { return state ?? entryState; } }

        public static int StringToHash(string name) { return name.GetHashCode(); }

        public void Play(string stateName) { Play(stateName, 0, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (state != null && state != stateName) exitState();
            state = stateName;
            stateTime = 0f;
        }
        public void StopPlayback() { }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return info(); }
        AnimatorStateInfo info() { return new AnimatorStateInfo { shortNameHash = StringToHash(currentState) }; }

        List<StateMachineBehaviour> behavioursOf(string stateName)
        {
            return behaviours.TryGetValue(stateName, out List<StateMachineBehaviour> list) ? new List<StateMachineBehaviour>(list) : new List<StateMachineBehaviour>();
        }

        void exitState()
        {
            AnimatorStateInfo exiting = info();
            string s = state;
            state = null;
            foreach (StateMachineBehaviour b in behavioursOf(s)) b.OnStateExit(this, exiting, 0);
        }

        static void tickAll(float deltaTime)
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToArray())
            {
                if (a.state == null || !a.enabled || !a.gameObject.activeInHierarchy || a.looping.Contains(a.state)) continue;
                a.stateTime += deltaTime;
                float length = a.lengths.TryGetValue(a.state, out float l) ? l : DEFAULT_CLIP_LENGTH;
                if (a.stateTime >= length) a.exitState();
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public class ShapeModule { public float radius; }
        readonly ShapeModule shapeModule = new ShapeModule();
        public ShapeModule shape { get { return shapeModule; } }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class Camera : Behaviour { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time) { return time; }
    }
}
