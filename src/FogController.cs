/*
 * Switches Unity's global fog to the settings for a scene type and device quality level, taken
 * from an inspector-filled list of FogConfigure entries and applied at once or tweened. Other code
 * reaches it through the static Instance set in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class FogController : MonoBehaviour
{
    public static FogController Instance;
    /// <summary>
    /// Holds the last scene type passed in, so repeated calls for the same scene do nothing.
    /// </summary>
    public SceneType curFogSceneType = SceneType.Null;
    public FogConfigure[] fogConfigures;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 更新场景雾
    /// </summary>
    public void ChangeFog(DeviceQualityLevel level,SceneType type,bool IsAnim = false)
    {
        // A Null type turns fog off and is recorded, so a later non-Null type is applied again.
        if (type == SceneType.Null)
        {
            RenderSettings.fog = false;
            curFogSceneType = type;
            return;
        }

        // Only the scene type is compared, so the same type with a different quality level returns
        // here unchanged.
        if (curFogSceneType == type)
        {
            return;
        }
        curFogSceneType = type;

        RenderSettings.fog = true;

        FogConfigure configure = null;
        // The first entry matching both level and type is used, and later duplicates are ignored.
        for (int i = 0; i < fogConfigures.Length; i++)
        {
            if (level == fogConfigures[i].deviceQualityLevel) {
                if (type == fogConfigures[i].fogSceneType) {
                    configure = fogConfigures[i];
                    break;
                }
            }
        }

        if (configure == null)
        {
            Debug.LogError("Doesn't has " + type.ToString() + " Configure!");
            return;
        }

        if (IsAnim)
        {
            // Colour, start and end each tween from their current value over 3 seconds, as three
            // separate tweens.
            DOTween.To(() => RenderSettings.fogColor,
                   x => RenderSettings.fogColor = x,
                   configure.fogColor, 3);

            DOTween.To(() => RenderSettings.fogStartDistance,
                   x => RenderSettings.fogStartDistance = x,
                   configure.fogStart, 3);

            DOTween.To(() => RenderSettings.fogEndDistance,
                      x => RenderSettings.fogEndDistance = x,
                      configure.fogEnd, 3);
        }
        else
        {
            RenderSettings.fogColor = configure.fogColor;
            RenderSettings.fogStartDistance = configure.fogStart;
            RenderSettings.fogEndDistance = configure.fogEnd;
        }
    }

}


[System.Serializable]
public class FogConfigure
{
    public DeviceQualityLevel deviceQualityLevel;
    public SceneType fogSceneType = SceneType.Null;
    public Color fogColor;
    public float fogStart;
    public float fogEnd;
}
