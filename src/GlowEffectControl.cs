using UnityEngine;

/// <summary>
/// Switches the camera's glow effect: on in the menus, off during a run.
/// </summary>
public class GlowEffectControl : MonoBehaviour
{
    public static GlowEffectControl Instance;
    public Behaviour glowEffect;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        TurnOnGlowEffect();
    }

    public void TurnOnGlowEffect()
    {
        glowEffect.enabled = true;
    }

    public void TurnOffGlowEffect()
    {
        glowEffect.enabled = false;
    }
}
