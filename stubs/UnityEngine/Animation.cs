// Stand-in for the Unity engine (UnityEngine): legacy Animation and AnimationState; keeps which clips play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; internal set; }
        public bool enabled;
        public int layer;
        public float normalizedTime;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        // Any name gives a state (clips are not loaded).
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) { s = new AnimationState { name = name }; states[name] = s; }
                return s;
            }
        }

        // Plays the clip; the others on its layer stop (Unity's default PlayMode.StopSameLayer).
        public bool Play(string animation)
        {
            AnimationState st = this[animation];
            foreach (var s in states.Values) if (s.layer == st.layer) s.enabled = false;
            st.enabled = true;
            return true;
        }

        // The target weight is taken at once.
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState st = this[animation];
            st.enabled = targetWeight > 0f;
        }

        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }
    }
}
