// Stand-in for the Unity engine's UI: graphics, buttons, sliders, events and the graphic raycaster.
// Nothing is drawn; a graphic covers the screen rectangle of its RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        /// <summary>A copy whose listeners on copied objects point at their copies.</summary>
        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate d in calls)
            {
                copy.calls.Add(d.Target is Object o && map.TryGetValue(o, out Object target)
                    ? Delegate.CreateDelegate(d.GetType(), target, d.Method)
                    : d);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored in this stub.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : Behaviour
    {
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Slider : Behaviour
    {
        float current;

        public float minValue;
        public float maxValue = 1;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Kept between minValue and maxValue; a change is sent to onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>The active graphics under this canvas that cover the pointer, topmost first.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            List<Graphic> found = new List<Graphic>();
            Collect(transform, found);
            // Here, graphics that come later in hierarchy order are listed first, whereas Unity
            // sorts hits by each graphic's depth on the canvas.
            for (int i = found.Count - 1; i >= 0; i--)
            {
                Graphic g = found[i];
                if (g.enabled && g.raycastTarget && g.transform is RectTransform rect && rect.Contains(eventData.position))
                {
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
                }
            }
        }

        static void Collect(Transform t, List<Graphic> found)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            Graphic g = t.GetComponent<Graphic>();
            if (g != null)
            {
                found.Add(g);
            }
            foreach (Transform child in t.children)
            {
                Collect(child, found);
            }
        }
    }
}
