/*
 * Attaches to a GameObject and forwards pointer and selection events to optional delegate fields,
 * each of which receives that GameObject. Callers obtain the component through Get and assign the
 * delegates they need. Every handler first reads the Button on the same GameObject and drops the
 * event while that button is not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventTriggerListener : EventTrigger
{
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;

    /// <summary>
    /// Reuses an existing listener before adding one, so repeated calls on the same object share a
    /// single component and its delegates.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>(); return listener;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Needs a Button on this GameObject; without one, GetComponent returns null and reading
        // interactable throws.
        if (!gameObject.GetComponent<Button>().interactable)
        {
            return;
        }
        if (onClick != null) onClick(gameObject);
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (!gameObject.GetComponent<Button>().interactable)
        {
            return;
        }
        if (onDown != null) onDown(gameObject);
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (!gameObject.GetComponent<Button>().interactable)
        {
            return;
        }
        if (onEnter != null) onEnter(gameObject);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (!gameObject.GetComponent<Button>().interactable)
        {
            return;
        }
        if (onExit != null) onExit(gameObject);
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        if (!gameObject.GetComponent<Button>().interactable)
        {
            return;
        }
        if (onUp != null) onUp(gameObject);
    }
    public override void OnSelect(BaseEventData eventData)
    {
        if (!gameObject.GetComponent<Button>().interactable)
        {
            return;
        }
        if (onSelect != null) onSelect(gameObject);
    }
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (!gameObject.GetComponent<Button>().interactable)
        {
            return;
        }
        if (onUpdateSelect != null) onUpdateSelect(gameObject);
    }
   
    public delegate void VoidDelegate(GameObject go);
}
