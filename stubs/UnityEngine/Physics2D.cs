// Stand-in for Unity's 2D physics: Physics2D.Raycast as a point query on axis-aligned BoxCollider2D boxes.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    /// Axis-aligned: the object's rotation is ignored.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        /// Only the origin is tested (the callers pass a zero direction): the box of an enabled
        /// BoxCollider2D on an active object whose layer is in layerMask that holds the point.
        /// Of several, the one with the smallest z (nearest a camera looking along +z) wins, and
        /// of equal z the last created. No hit leaves collider null.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float bestZ = 0f;
            foreach (GameObject go in GameObject.All)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                {
                    Vector3 p = box.transform.position, s = box.transform.lossyScale;
                    if (!box.enabled || (hit.collider != null && p.z > bestZ)) continue;
                    if (MathF.Abs(origin.x - p.x - box.offset.x * s.x) > MathF.Abs(box.size.x * s.x) / 2f) continue;
                    if (MathF.Abs(origin.y - p.y - box.offset.y * s.y) > MathF.Abs(box.size.y * s.y) / 2f) continue;
                    hit.collider = box;
                    hit.point = origin;
                    bestZ = p.z;
                }
            }
            return hit;
        }
    }
}
