/*
 * Exposes a static Instance that switches a Grayscale image effect on or off by enabling its
 * component, and Init only switches it off.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GrayScaleEffect : MonoBehaviour
{

    public static GrayScaleEffect Instance;
    public Grayscale grayscale;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        TurnOffGrayScale();
    }

    public void TurnOnGrayScale()
    {
        grayscale.enabled = true;
    }

    public void TurnOffGrayScale()
    {
        grayscale.enabled = false;
    }

}
