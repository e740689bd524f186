/*
 * Publishes itself through a static instance. Start sets the particle tint fully transparent, and
 * ShowBgPS activates the particle object while tweening the tint's alpha to 0.5 over 3 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class BgCamera : MonoBehaviour
{
    public static BgCamera Instance;
    private void Awake()
    {
        Instance = this;
    }
    public GameObject BgPS;
    public MeshRenderer psMeshRenderer;
    private Vector4 psColor;
    
    void Start()
    {
        psColor = new Vector4(0.5f, 0.5f, 0.5f,0);
        psMeshRenderer.sharedMaterial.SetColor("_TintColor", psColor);
    }
    /// <summary>
    /// 显示背景粒子效果
    /// </summary>
    public void ShowBgPS()
    {
        DOTween.To(()=> psColor,x=> psColor=x, new Vector4(0.5f, 0.5f, 0.5f, 0.5f), 3
            ).OnUpdate(
            delegate
            {
            psMeshRenderer.sharedMaterial.SetColor("_TintColor", psColor);
            });
        BgPS.SetActive(true);
    }
    public void HideBgPS()
    {
        BgPS.SetActive(false);
    }
   
   
}
