// Stand-in for UnityEngine's physics: sphere triggers that send OnTriggerEnter when two start to
// overlap, and the capsule sweep that the pet's laser casts.
using System;
using System.Collections.Generic;
using System.Linq;
using V = System.Numerics.Vector3;

namespace UnityEngine
{
    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float worldRadius
        {
            get { V s = V.Abs(transform.lossyScale); return radius * Math.Max(s.X, Math.Max(s.Y, s.Z)); }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        static bool Overlap(SphereCollider a, SphereCollider b) => V.Distance(a.transform.position, b.transform.position) < a.worldRadius + b.worldRadius;

        internal static void Contacts()
        {
            List<SphereCollider> all = GameObject.Live<SphereCollider>();
            HashSet<(SphereCollider, SphereCollider)> now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (Overlap(all[i], all[j])) now.Add((all[i], all[j]));
            List<(SphereCollider, SphereCollider)> entered = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach ((SphereCollider a, SphereCollider b) in entered)
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        static void Trigger(SphereCollider self, SphereCollider other)
        {
            foreach (MonoBehaviour b in self.GetComponents<MonoBehaviour>())
                if (b.isLive && other.isLive) b.Send("OnTriggerEnter", other);
        }

        /// <summary>Every collider on a layer in layerMask whose sphere comes within radius of the
        /// area that the segment point1-point2 sweeps along direction for maxDistance.</summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            V a = point1, e1 = (V)point2 - a, e2 = V.Normalize(direction) * maxDistance;
            return GameObject.Live<SphereCollider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Distance(c.transform.position, a, e1, e2) <= radius + c.worldRadius)
                .Select(c => new RaycastHit { collider = c }).ToArray();
        }

        // Distance from p to the parallelogram a + s e1 + t e2 (0 <= s, t <= 1): to its plane where
        // p projects inside it, else to the nearest edge.
        static float Distance(V p, V a, V e1, V e2)
        {
            float d11 = V.Dot(e1, e1), d12 = V.Dot(e1, e2), d22 = V.Dot(e2, e2), det = d11 * d22 - d12 * d12;
            float b1 = V.Dot(p - a, e1), b2 = V.Dot(p - a, e2);
            float s = (b1 * d22 - b2 * d12) / det, t = (b2 * d11 - b1 * d12) / det;
            if (det > 1e-9f && s >= 0 && s <= 1 && t >= 0 && t <= 1) return V.Distance(p, a + s * e1 + t * e2);
            return new[] { Segment(p, a, e1), Segment(p, a, e2), Segment(p, a + e1, e2), Segment(p, a + e2, e1) }.Min();
        }

        static float Segment(V p, V a, V e) => V.Distance(p, a + e * Math.Clamp(V.Dot(p - a, e) / Math.Max(V.Dot(e, e), 1e-9f), 0, 1));
    }
}
