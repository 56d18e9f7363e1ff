/*
 * Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems), written from how the
 * game's scripts call it: Text, Image, Button, Toggle and ToggleGroup, and the pointer events that
 * the host's taps, presses, drags, enters and exits deliver to the handlers of the object under the
 * pointer (or its nearest parent that handles them).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
        public Vector2 delta;
    }

    public class EventSystem
    {
        /// <summary>
        /// Always present in this stub, whereas Unity's EventSystem.current is null until an
        /// EventSystem is enabled in the scene.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>The object under the current tap, null when the tap hits nothing.</summary>
        public GameObject currentSelectedGameObject { get; internal set; }
    }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        static GameObject pressed;
        static readonly PointerEventData pointer = new PointerEventData();

        /// <summary>The nearest object from target upwards with a running handler of type T.</summary>
        static GameObject Handler<T>(GameObject target)
        {
            for (var t = target ? target.transform : null; t != null; t = t.parent)
            {
                if (t.gameObject.components.Any(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static void Execute<T>(GameObject target, Action<T> call)
        {
            var handler = Handler<T>(target);
            if (handler == null)
            {
                return;
            }
            foreach (var c in handler.components.OfType<T>().ToArray())
            {
                Guard(() => call(c));
            }
        }

        /// <summary>A finger goes down on target (null: on nothing); one frame passes.</summary>
        public static void Press(GameObject target)
        {
            pointer.delta = Vector2.zero;
            // Every press is placed at the middle of the screen, whatever the target; Unity
            // reports where the finger actually touches.
            pointer.position = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Input.Press();
            // Here it becomes the pressed target, whatever that is; in Unity it is the selected
            // object, which a press on an object that cannot be selected clears rather than sets.
            EventSystem.current.currentSelectedGameObject = target;
            pressed = target;
            Execute<IPointerDownHandler>(target, h => h.OnPointerDown(pointer));
            Step();
        }

        /// <summary>The finger lifts over target; a click if it went down there. One frame passes.</summary>
        public static void Release(GameObject target)
        {
            Input.Release();
            var down = pressed;
            pressed = null;
            Execute<IPointerUpHandler>(down ?? target, h => h.OnPointerUp(pointer));
            if (down == target && target != null && target.activeInHierarchy)
            {
                Execute<IPointerClickHandler>(target, h => h.OnPointerClick(pointer));
            }
            Step();
        }

        public static void Click(GameObject target)
        {
            Press(target);
            Release(target);
        }

        /// <summary>The pressed finger moves by (dx, dy) pixels; one frame passes.</summary>
        public static void Drag(GameObject target, float dx, float dy)
        {
            pointer.delta = new Vector2(dx, dy);
            pointer.position += pointer.delta;
            // Calls OnDrag on the very first move, with no drag threshold and without the
            // begin-drag event that Unity's EventSystem sends first.
            Execute<IDragHandler>(pressed ?? target, h => h.OnDrag(pointer));
            Step();
        }

        public static void Enter(GameObject target)
        {
            Execute<IPointerEnterHandler>(target, h => h.OnPointerEnter(pointer));
            Step();
        }

        public static void Exit(GameObject target)
        {
            Execute<IPointerExitHandler>(target, h => h.OnPointerExit(pointer));
            Step();
        }

        public static void Key(KeyCode key)
        {
            Input.Key(key);
            Step();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : MonoBehaviour
    {
        [SerializeField]
        string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class GraphicRaycaster : MonoBehaviour { }

    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// Ignores CanvasGroups; in Unity a parent CanvasGroup with interactable off also stops a
        /// Button or Toggle from reacting to a click.
        /// </summary>
        protected bool CanClick => isActiveAndEnabled && m_Interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public SpriteState spriteState;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (CanClick)
            {
                onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// In a group only one is on: turning one on turns the others off first. With allowSwitchOff
    /// false the last one on stays on.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        internal static readonly List<Toggle> All = new List<Toggle>();

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField]
        bool m_IsOn;
        [SerializeField]
        ToggleGroup m_Group;

        public Toggle()
        {
            All.Add(this);
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group = value; }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        void Set(bool value)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (Engine.Building)
            {
                return;
            }
            if (m_Group != null && gameObject.activeInHierarchy)
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            onValueChanged.Invoke(m_IsOn);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (CanClick)
            {
                isOn = !isOn;
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        IEnumerable<Toggle> Toggles()
        {
            Toggle.All.RemoveAll(t => t.destroyed);
            return Toggle.All.Where(t => t.group == this && !t.gameObject.isAsset && t.gameObject.activeInHierarchy).ToArray();
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in Toggles())
            {
                if (t != toggle)
                {
                    t.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn()
        {
            return Toggles().Any(t => t.isOn);
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return Toggles().Where(t => t.isOn);
        }

        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in Toggles())
            {
                t.isOn = false;
            }
            allowSwitchOff = old;
        }
    }
}
