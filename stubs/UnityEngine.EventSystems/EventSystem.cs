// Stand-in for UnityEngine.EventSystems.EventSystem and its input module (Unity UI, not rebuilt):
// Click sends a tap on an object as the touch input module does, with no raycast: the host's
// click command and the tests name the object.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// Taps the target: pointer enter, down, up, click and exit, each to the first object from
        /// the target up its parents with an active, enabled handler for it. Up goes to the object
        /// that took the down, click only when that object is also the click handler. Refused
        /// (false, nothing sent) when the target is not active in the hierarchy.
        /// </summary>
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            PointerEventData data = new PointerEventData();
            data.position = new Vector2(Screen.width / 2f, Screen.height / 2f);
            ExecuteHierarchy<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            if (pressed == null)
            {
                pressed = GetEventHandler<IPointerClickHandler>(target);
            }
            Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            if (pressed != null && GetEventHandler<IPointerClickHandler>(target) == pressed)
            {
                Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
            }
            ExecuteHierarchy<IPointerExitHandler>(target, h => h.OnPointerExit(data));
            return true;
        }

        static GameObject pressedObject;

        /// <summary>A finger put down on the target (a drag starts): pointer down to its first handler.</summary>
        public static void Press(GameObject target)
        {
            PointerEventData data = new PointerEventData();
            data.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            pressedObject = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
        }

        /// <summary>The finger lifted: pointer up to the object that took the pointer down.</summary>
        public static void Release()
        {
            PointerEventData data = new PointerEventData();
            data.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            Execute<IPointerUpHandler>(pressedObject, h => h.OnPointerUp(data));
            pressedObject = null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> send) where T : class
        {
            GameObject handler = GetEventHandler<T>(target);
            Execute(handler, send);
            return handler;
        }

        static GameObject GetEventHandler<T>(GameObject target) where T : class
        {
            for (Transform t = target == null ? null : target.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static void Execute<T>(GameObject go, Action<T> send) where T : class
        {
            if (go == null)
            {
                return;
            }
            foreach (T handler in Handlers<T>(go))
            {
                try
                {
                    send(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            if (!go.activeInHierarchy)
            {
                return list;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                T handler = c as T;
                if (handler != null && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    list.Add(handler);
                }
            }
            return list;
        }
    }
}
