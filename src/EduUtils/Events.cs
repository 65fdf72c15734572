// EduUtils: the engine's mouse and trigger messages on an object, raised as events.
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// MouseDown, mouseDown and DownEvent share one value, so a comparison against any of them
    /// matches the same event. A switch cannot list two of them as cases, because they would be
    /// duplicate labels.
    /// </summary>
    public enum MouseEventType
    {
        MouseDown,
        mouseDown = MouseDown,
        DownEvent = MouseDown,
        UP,
        LeftClick
    }

    public class GenericMouseEvent<T> : MonoBehaviour
    {
        public delegate void MouseDelegate(T target, MouseEventType type);
        public event MouseDelegate MouseEvent;

        void OnMouseDown() { raise(MouseEventType.MouseDown); }

        void OnMouseUp() { raise(MouseEventType.UP); }

        // pressed and released on this object
        void OnMouseUpAsButton() { raise(MouseEventType.LeftClick); }

        private void raise(MouseEventType type)
        {
            // With no subscribers the message is dropped.
            if (MouseEvent != null)
                MouseEvent(gameObject is T ? (T)(object)gameObject : GetComponent<T>(), type);
        }
    }

    public class MouseEventSystem : GenericMouseEvent<GameObject> { }

    /// <summary>
    /// Handlers receive the ObjectSequence on the clicked object.
    /// </summary>
    public class SequenceMouseEvent : GenericMouseEvent<EduUtils.Visual.ObjectSequence> { }

    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void TriggerDelegate(ColliderEventSystem eventTarget, Collider2D other);
        public event TriggerDelegate TriggerEntered;

        /// <summary>
        /// Only 2D trigger entries are raised; stays and exits are not.
        /// </summary>
        void OnTriggerEnter2D(Collider2D other)
        {
            if (TriggerEntered != null)
                TriggerEntered(this, other);
        }
    }
}
