// Stand-in for Unity's Animator: keeps its parameters, and SetTrigger(name) plays the clip of that
// name from its runtimeAnimatorController, sending the clip's AnimationEvents to its GameObject as
// scaled time passes. No state machine, no curves.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimationClip playing;
        float elapsed;
        bool justStarted;
        string state = string.Empty;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (runtimeAnimatorController == null)
                return;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                if (clip.name == name)
                    Start(clip, 0f);
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        /// <summary>Jumps to a state at a normalized time; its clip plays on from there, without the events it skipped.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            playing = null;
            if (runtimeAnimatorController != null)
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                    if (clip.name == stateName)
                        Start(clip, normalizedTime * clip.length);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }

        void Start(AnimationClip clip, float at)
        {
            playing = clip;
            state = clip.name;
            elapsed = at;
            justStarted = true;
        }

        internal void Stop() { playing = null; }

        internal void Tick(float deltaTime)
        {
            if (playing == null)
                return;
            AnimationClip clip = playing;
            float from = elapsed;
            bool first = justStarted;
            justStarted = false;
            elapsed += deltaTime;
            foreach (AnimationEvent e in clip.events.ToArray())
            {
                if ((first ? e.time >= from : e.time > from) && e.time <= elapsed)
                {
                    foreach (MonoBehaviour b in gameObject.GetComponents<MonoBehaviour>())
                        Host.Send(b, e.functionName);
                    if (playing != clip || !gameObject.activeInHierarchy)
                        return;
                }
            }
            if (elapsed >= clip.length)
                playing = null;
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            parameters = new Dictionary<string, object>(parameters);
        }
    }
}
