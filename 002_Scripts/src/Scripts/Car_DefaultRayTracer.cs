/*
 * Finds the first physics hit between two double-precision points. The points are narrowed to
 * float, Unity's Linecast runs against the stored layer mask, and the hit point, normal and any
 * Material component on the hit transform are copied into the result.
 */
using UnityEngine;

namespace PelvaLix.Internal
{
    class DefaultRayTracer : IRayTracer
    {
        LayerMask m_mask;

        public DefaultRayTracer(LayerMask mask)
        {
            m_mask = mask;
        }

        public bool RayTrace(Vector3_d p1, Vector3_d p2, out RayTraceInfo rti)
        {
            // Starting from a default RayTraceInfo means that a miss, or a hit with no Material
            // component, leaves those fields at their default values.
            rti = new RayTraceInfo();
            RaycastHit rh;
            Vector3 v1 = new Vector3();
            v1.x = (float)p1.x;
            v1.y = (float)p1.y;
            v1.z = (float)p1.z;
            Vector3 v2 = new Vector3();
            v2.x = (float)p2.x;
            v2.y = (float)p2.y;
            v2.z = (float)p2.z;

            if (Physics.Linecast(v1, v2, out rh, m_mask.value))
            {
                rti.target.x = rh.point.x;
                rti.target.y = rh.point.y;
                rti.target.z = rh.point.z;
                rti.normal.x = rh.normal.x;
                rti.normal.y = rh.normal.y;
                rti.normal.z = rh.normal.z;
                var surf = rh.transform.GetComponent<Material>();
                if (surf)
                {
                    rti.material = surf;
                    rti.userData = surf.userData;
                }
                return (true);
            }
            return (false);
        }
    }
}
