using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Scales the button down while a pointer holds it and back to its resting scale on release or
/// exit, through one coroutine that reads shared start and target fields.
/// </summary>
public class MyBottun : Button {

    private Vector3 onUpScale;

    /// <summary>
    /// The value to multiple when the button is down
    /// </summary>
    private float onDownScale = 0.9f;

    /// <summary>
    /// The duration of the scaling tween (in seconds)
    /// </summary>
    public float tweenDuration = 0.1f;


    public bool canButtonBeHeldDown = true;
    [SerializeField] private bool useOnReleaseInsteadOfOnUp;

    private Vector3 tweenTargetScale = Vector3.one;
    private Vector3 tweenStartingScale = Vector3.one;

    private bool internalTweenInProgress = false;

    private float tweenTimeElapsed = 0;
    private bool isDown = false;

    public bool UseOnReleaseInsteadOfOnUp
	{
        get { return useOnReleaseInsteadOfOnUp; }

    }
    private void OnEnable()
	{
        internalTweenInProgress = false;
        tweenTimeElapsed = 0;
        // The resting scale is captured on every enable, so a change to localScale made while
        // disabled becomes the new resting scale.
        onUpScale = transform.localScale;


    }

    private void OnDisable()
    {
        // Sometimes the button will be moving up or down and then it the gameobject is disabled (or the parent is disabled) the button will get "stuck" and will not return to it's untapped scale so we do this here as a safeguard
        transform.localScale = onUpScale;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        isDown = true;

        if (tweenDuration <= 0)
	    {
            transform.localScale = onUpScale * onDownScale;
        }
        else
        {
            // Snapping to the resting scale before tweening makes each press start from full size,
            // even if a release tween was halfway done.
            transform.localScale = onUpScale;
            tweenTargetScale = onUpScale * onDownScale;
            tweenStartingScale = transform.localScale;

            // A running coroutine picks up the new start and target fields, so only one tween ever
            // drives the scale at a time.
            if (!internalTweenInProgress)
            {
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
        }
      
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        if (tweenDuration <= 0)
        {
            transform.localScale = onUpScale;
        }
        else
        {
            tweenTargetScale = onUpScale;
            tweenStartingScale = transform.localScale;
            if (!internalTweenInProgress)
            {
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
        }

        // Cleared after the tween setup, so a later exit or enter without a press does nothing.
        isDown = false;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        // Exit only matters during a press; hover alone never scales the button.
        if (!isDown)
	    {
            return;
	    }


        if (tweenDuration <= 0)
        {
            transform.localScale = onUpScale;
        }
        else
        {
            tweenTargetScale = onUpScale;
            tweenStartingScale = transform.localScale;
            if (!internalTweenInProgress)
            {
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        // Don't do anything if the button has not been previously pressed down
        if (!isDown)
	    {
            return;
	    }


        if (tweenDuration <= 0)
        {
            transform.localScale = onUpScale * onDownScale;
        }
        else
        {
            transform.localScale = onUpScale;
            tweenTargetScale = onUpScale * onDownScale;
            tweenStartingScale = transform.localScale;

            if (!internalTweenInProgress)
            {
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
        }
    }


	#region Private Methods

    private IEnumerator ScaleTween()
    {
        // Restarts the timer, so a press arriving mid-tween lerps the new range from zero.
        tweenTimeElapsed = 0;

        // A duration of zero or less never enters the loop and just sets the target scale.
        while (tweenTimeElapsed < tweenDuration)
        {
            transform.localScale = Vector3.Lerp(tweenStartingScale, tweenTargetScale, tweenTimeElapsed / tweenDuration);
            yield return null;
            // Time advances after the yield, so the first frame shows the exact starting scale.
            tweenTimeElapsed += Time.deltaTime;
        }

        // Make sure we reach the target scale
        transform.localScale = tweenTargetScale;
        // Cleared before the bounce-back below, so that restart can set it again.
        internalTweenInProgress = false;

        // Switch do back if the button cannot be held down
        if (!canButtonBeHeldDown && tweenTargetScale != onUpScale)
	    {
            // set button state
            if (tweenDuration <= 0)
            {
                transform.localScale = onUpScale;
            }
            else
            {
                tweenTargetScale = onUpScale;
                tweenStartingScale = transform.localScale;
                StartCoroutine(ScaleTween());
                internalTweenInProgress = true;
            }
	    }
    }

	#endregion

    public void InternalSetUseOnReleaseInsteadOfOnUp(bool state)
	{
        this.useOnReleaseInsteadOfOnUp = state;
    }
}
