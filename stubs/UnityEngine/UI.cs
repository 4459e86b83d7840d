// Stand-in for the Unity engine: UI elements hold what they show; the host prints it. A button's
// click runs the calls wired to it, as the Inspector wires them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        internal List<(MonoBehaviour target, string methodName, object argument)> calls = new List<(MonoBehaviour, string, object)>();

        /// <summary>Not in Unity's runtime API: a call wired in the Inspector, with its argument.</summary>
        public void AddPersistentListener(MonoBehaviour target, string methodName, object argument)
        {
            calls.Add((target, methodName, argument));
        }

        public void Invoke()
        {
            foreach ((MonoBehaviour target, string methodName, object argument) in calls.ToArray())
                Engine.Call(target, methodName, argument);
        }
    }
}
