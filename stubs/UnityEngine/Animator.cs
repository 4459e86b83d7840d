// Stand-in for the Unity engine: the Animator keeps the parameters that the scripts set, and plays
// a controller that the host gives it, as the editor's controller asset would.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Not in Unity's API: the controller asset that the editor would hold.</summary>
    public class AnimatorController
    {
        public string defaultState;
        public List<AnimatorState> states = new List<AnimatorState>();
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();

        /// <summary>A state whose clip lasts length seconds (0 rests), then goes to next or loops.</summary>
        public AnimatorController State(string name, float length, string next = null, string clipEvent = null)
        {
            states.Add(new AnimatorState { name = name, length = length, next = next, clipEvent = clipEvent });
            defaultState = defaultState ?? name;
            return this;
        }

        /// <summary>A transition to a state when a trigger is set (value null) or a bool has value.</summary>
        public AnimatorController On(string parameter, string to, string from = null, bool? value = null)
        {
            transitions.Add(new AnimatorTransition { parameter = parameter, to = to, from = from, value = value });
            return this;
        }
    }

    public class AnimatorState
    {
        public string name;
        public float length;
        public string next;
        public string clipEvent;
        /// <summary>A float parameter that sets the state's pace.</summary>
        public string speedParameter;
        /// <summary>When set, the clip moves the object from swingFrom to swingTo and back.</summary>
        public bool swing;
        public Vector3 swingFrom, swingTo;
    }

    public class AnimatorTransition
    {
        public string from;     // null: from any state
        public string parameter;
        public bool? value;     // null: a trigger
        public string to;
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        public AnimatorController runtimeAnimatorController;
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, int> ints = new Dictionary<string, int>();
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private HashSet<string> triggers = new HashSet<string>();
        private AnimatorState state;
        private float stateTime;

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetInteger(string name, int value) => ints[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => triggers.Add(name);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state?.name };

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.floats = new Dictionary<string, float>(floats);
            copy.ints = new Dictionary<string, int>(ints);
            copy.bools = new Dictionary<string, bool>(bools);
            copy.triggers = new HashSet<string>(triggers);
            return copy;
        }

        private void Enter(string name)
        {
            state = runtimeAnimatorController.states.Find(s => s.name == name);
            stateTime = 0.0f;
        }

        internal void Tick(float deltaTime)
        {
            if (runtimeAnimatorController == null)
                return;
            if (state == null)
                Enter(runtimeAnimatorController.defaultState);

            foreach (AnimatorTransition transition in runtimeAnimatorController.transitions)
            {
                if ((transition.from != null && transition.from != state.name) || transition.to == state.name)
                    continue;
                if (transition.value == null ? triggers.Remove(transition.parameter) : GetBool(transition.parameter) == transition.value)
                {
                    Enter(transition.to);
                    break;
                }
            }

            stateTime += deltaTime * (state.speedParameter == null ? 1.0f : floats.GetValueOrDefault(state.speedParameter));
            if (state.swing)
            {
                float phase = stateTime / state.length % 1.0f;
                transform.localPosition = Vector3.Lerp(state.swingFrom, state.swingTo, 1.0f - System.Math.Abs(1.0f - 2.0f * phase));
            }
            if (state.length > 0 && stateTime >= state.length)
            {
                AnimatorState ended = state;
                if (ended.next != null)
                    Enter(ended.next);
                else
                    stateTime -= ended.length;
                if (ended.clipEvent != null)
                    SendMessage(ended.clipEvent);
            }
        }
    }
}
