// Stand-in for the Unity engine: renderers, camera and a plain top-down raycast; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        Material current;
        public Material material { get => current ??= new Material(); set => current = value; }
        public Bounds bounds;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>The screen point taken as the world's X and Z, looking straight down.</summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, transform.position.y, pos.y), new Vector3(0, -1, 0));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public class Collider : Component { }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>Hits the active collider whose object lies under the ray, within half a unit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit
            {
                collider = Engine.Objects.Select(o => o.GetComponent<Collider>()).FirstOrDefault(c => c != null
                    && Math.Abs(c.transform.position.x - ray.origin.x) <= 0.5f && Math.Abs(c.transform.position.z - ray.origin.z) <= 0.5f)
            };
            return hit.collider != null;
        }
    }
}
