/*
 * Wraps the object's Animator: fires the idle, fall and move triggers and sets playback speed.
 * While enabled, the Animator keeps animating even off screen; while disabled, it is fully culled.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ItemAnimatorManager : MonoBehaviour
{
    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    void OnEnable()
    {
        anim = GetComponent<Animator>();
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    void OnDisable()
    {
        anim = GetComponent<Animator>();
        anim.cullingMode = AnimatorCullingMode.CullCompletely;
    }

    public void Idle ()
    {
        anim.SetTrigger("IdleTrigger");
    }

    public void FallDown()
    {
        anim.SetTrigger("FallDownTrigger");
    }

    public void Move()
    {
        anim.SetTrigger("MoveTrigger");
    }

    /// <summary>
    /// Speed is a multiplier: 1 plays at normal rate and 0 freezes the animation.
    /// </summary>
    public void SetSpeed(float speed)
    {
        anim.speed = speed;
    }
}
