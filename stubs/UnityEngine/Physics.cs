// Stand-in for the Unity engine: Physics (raycasts and overlaps against collider bounds, trigger messages).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Answers raycasts and overlap queries by testing the world bounds of enabled colliders on
    /// live objects whose layer is in the mask. It sends trigger messages by comparing the pairs
    /// that overlap on each UpdateTriggers call with the pairs from the call before.
    /// </summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        /// Enabled colliders of live objects on the mask's layers (triggers included, as the engine's default).
        static IEnumerable<Collider> Active(int layerMask)
        {
            foreach (GameObject go in GameObject.LiveObjects())
                if ((layerMask & (1 << go.layer)) != 0)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled) yield return c;
        }

        internal static RaycastHit MakeHit(Collider c, Ray ray, float distance)
        {
            Vector3 p = ray.GetPoint(distance);
            Bounds b = c.bounds;
            Vector3 local = p - b.center, e = b.extents;
            Vector3 n = Vector3.zero;
            float bx = e.x == 0 ? 0 : Mathf.Abs(local.x / e.x), by = e.y == 0 ? 0 : Mathf.Abs(local.y / e.y), bz = e.z == 0 ? 0 : Mathf.Abs(local.z / e.z);
            // The normal points out of the box face nearest the hit point, even for sphere
            // colliders, where Unity gives the true surface normal.
            if (bx >= by && bx >= bz) n = new Vector3(Mathf.Sign(local.x), 0, 0);
            else if (by >= bz) n = new Vector3(0, Mathf.Sign(local.y), 0);
            else n = new Vector3(0, 0, Mathf.Sign(local.z));
            return new RaycastHit { point = p, normal = n, distance = distance, collider = c };
        }

        #region Raycast
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Active(layerMask))
            {
                Bounds b = c.bounds;
                Vector3 o = ray.origin, lo = b.min, hi = b.max;
                bool inside = o.x > lo.x && o.x < hi.x && o.y > lo.y && o.y < hi.y && o.z > lo.z && o.z < hi.z;
                if (!inside && b.IntersectRay(ray, out float d) && d <= maxDistance) hits.Add(MakeHit(c, ray, d));   // as the engine, a ray starting inside a collider misses it
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask).Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Active(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }
        #endregion

        #region Triggers
        /// Sends OnTriggerEnter/Stay/Exit where a trigger's bounds start, keep or stop overlapping another collider.
        internal static void UpdateTriggers()
        {
            Collider[] all = Active(AllLayers).ToArray();
            if (_touching.Count == 0 && !all.Any(c => c.isTrigger)) return;
            Bounds[] bounds = all.Select(c => c.bounds).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                if (all[i].isTrigger)
                    for (int j = 0; j < all.Length; j++)
                        if ((j > i || !all[j].isTrigger) && all[i].gameObject != all[j].gameObject && bounds[i].Intersects(bounds[j]))
                            now.Add(Key(all[i], all[j]));
            foreach (var pair in now) Notify(pair, _touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in _touching)
                if (!now.Contains(pair) && Alive(pair.Item1) && Alive(pair.Item2)) Notify(pair, "OnTriggerExit");
            _touching = now;
        }

        static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.IsLive; }
        static (Collider, Collider) Key(Collider a, Collider b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

        static void Notify((Collider a, Collider b) pair, string message)
        {
            if (pair.a == null || pair.b == null) return;
            foreach (MonoBehaviour mb in pair.a.GetComponents<MonoBehaviour>()) Messages.Send(mb, message, pair.b);
            if (pair.a == null || pair.b == null) return;
            foreach (MonoBehaviour mb in pair.b.GetComponents<MonoBehaviour>()) Messages.Send(mb, message, pair.a);
        }

        internal static void ResetTriggers() { _touching.Clear(); }
        #endregion
    }
}
