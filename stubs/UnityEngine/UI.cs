// Stand-in for the engine's UI (UnityEngine.UI) and events (UnityEngine.Events): the widgets keep
// their state and buttons call their listeners; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1f;
        /// <summary>
        /// Only the vertical part is kept: x always reads as 0 and a set x is dropped, while
        /// Unity's ScrollRect keeps both.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get { return new Vector2(0, verticalNormalizedPosition); }
            set { verticalNormalizedPosition = value.y; }
        }
    }

    public class Outline : Behaviour { }
}
