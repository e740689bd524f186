// Stand-in for UnityEngine.Camera (Unity engine, not rebuilt): its view settings and screen-to-world mapping; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField]
        float m_FieldOfView = 60f;
        [SerializeField]
        float m_FarClipPlane = 1000f;
        [SerializeField]
        bool m_Orthographic;
        [SerializeField]
        float m_OrthographicSize = 5f;

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        /// <summary>
        /// A screen point in pixels to world space; position.z is the distance in front of the camera.
        /// The camera fills the whole screen.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float viewX = position.x / Screen.width * 2f - 1f;
            float viewY = position.y / Screen.height * 2f - 1f;
            float halfHeight = m_Orthographic ? m_OrthographicSize : position.z * (float)Math.Tan(m_FieldOfView * 0.5f * Math.PI / 180.0);
            Transform t = transform;
            return t.position + t.right * (viewX * halfHeight * aspect) + t.up * (viewY * halfHeight) + t.forward * position.z;
        }
    }
}
