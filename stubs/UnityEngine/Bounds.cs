// Stand-in for UnityEngine.Bounds (Unity engine, not rebuilt): the members the game and the physics stand-in call.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center
        {
            get { return m_Center; }
        }

        public Vector3 size
        {
            get { return m_Extents * 2f; }
        }

        public Vector3 extents
        {
            get { return m_Extents; }
        }

        public Vector3 min
        {
            get { return m_Center - m_Extents; }
        }

        public Vector3 max
        {
            get { return m_Center + m_Extents; }
        }

        public bool Intersects(Bounds bounds)
        {
            Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
            return aMin.x <= bMax.x && aMax.x >= bMin.x
                && aMin.y <= bMax.y && aMax.y >= bMin.y
                && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }

        // Distance along the ray to the box, 0 when the origin is inside; false when the ray misses.
        public bool IntersectRay(Ray ray, out float distance)
        {
            Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            distance = 0f;
            if (!Slab(o.x, d.x, lo.x, hi.x, ref near, ref far)
                || !Slab(o.y, d.y, lo.y, hi.y, ref near, ref far)
                || !Slab(o.z, d.z, lo.z, hi.z, ref near, ref far)
                || far < 0f)
            {
                return false;
            }
            distance = Math.Max(near, 0f);
            return true;
        }

        static bool Slab(float origin, float dir, float lo, float hi, ref float near, ref float far)
        {
            if (dir == 0f)
            {
                return origin >= lo && origin <= hi;
            }
            float t1 = (lo - origin) / dir;
            float t2 = (hi - origin) / dir;
            if (t1 > t2)
            {
                float t = t1;
                t1 = t2;
                t2 = t;
            }
            near = Math.Max(near, t1);
            far = Math.Min(far, t2);
            return near <= far;
        }
    }
}
