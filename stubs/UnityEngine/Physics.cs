// Stands in for Unity's engine (2D physics and the camera); it is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Overlapping(origin, Vector2.zero, ~0).Select(collider => new RaycastHit2D { collider = collider }).ToArray();
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            return Overlapping(point, size, layerMask).FirstOrDefault();
        }

        private static IEnumerable<Collider2D> Overlapping(Vector2 point, Vector2 size, int layerMask)
        {
            foreach (GameObject gameObject in Engine.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0))
            {
                Vector3 position = gameObject.transform.position;
                Vector3 scale = gameObject.transform.lossyScale;
                // Boxes here match the object's scale and ignore collider size, offset, rotation
                // and the angle argument, unlike Unity.
                if (gameObject.TryGetComponent(out BoxCollider2D box) && box.enabled
                    && Math.Abs(point.x - position.x) * 2f < size.x + scale.x && Math.Abs(point.y - position.y) * 2f < size.y + scale.y)
                {
                    yield return box;
                }
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        /// <summary>
        /// Returns its input unchanged; Unity converts it through the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }
}
