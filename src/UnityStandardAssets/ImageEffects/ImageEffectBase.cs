/*
 * Base for camera image effects. On start it disables itself when the device or shader cannot run
 * the effect, and it builds a material from the shader on first use and destroys it on disable.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("")]
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;

        private Material m_Material;

        protected virtual void Start()
        {
            // 设备不支持图像特效时关闭
            if (!SystemInfo.supportsImageEffects)
            {
                // Returning here skips the shader check, since the effect is already off.
                enabled = false;
                return;
            }

            if (!shader || !shader.isSupported)
            {
                enabled = false;
            }
        }

        protected Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material(shader);
                    // HideAndDontSave keeps the material out of the hierarchy and saved scenes, so
                    // OnDisable is what frees it.
                    m_Material.hideFlags = HideFlags.HideAndDontSave;
                }
                return m_Material;
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Material)
            {
                DestroyImmediate(m_Material);
            }
        }
    }
}
