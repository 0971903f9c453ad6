// Stand-in for the Unity engine: assets, renderers, cameras, physics and sound. Nothing is drawn or
// played; a renderer's mesh is a placeholder box centred on its object.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("PlayOneShot " + clip.name);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public struct Bounds
    {
        public Vector3 center;
    }

    public class Renderer : Component
    {
        // The side of the placeholder box mesh.
        internal const float MeshSize = 0.004f;

        Material[] materials = new Material[1];

        public Material sharedMaterial { get => materials[0]; set => materials[0] = value; }

        public Material[] sharedMaterials { get => (Material[])materials.Clone(); set => materials = (Material[])value.Clone(); }

        public Bounds bounds => new Bounds { center = transform.position };
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        // Fits the renderer's mesh when there is one.
        internal override void OnAdded()
        {
            if (GetComponent<Renderer>() != null)
            {
                size = Vector3.one * Renderer.MeshSize;
            }
        }
    }

    public enum CollisionDetectionMode
    {
        Continuous
    }

    // Moved by its velocity each frame; no gravity and no collisions.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public CollisionDetectionMode collisionDetectionMode;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => SphereCast(ray, 0, out hit, maxDistance, layerMask);

        // The nearest active BoxCollider on the mask's layers, as an axis-aligned box around its
        // object, grown by the radius.
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            foreach (var go in GameObject.scene)
            {
                var box = go.GetComponent<BoxCollider>();
                if (box == null || (layerMask & 1 << go.layer) == 0 || !go.activeInHierarchy)
                {
                    continue;
                }
                var center = go.transform.position;
                var extents = Vector3.Scale(box.size, go.transform.lossyScale) * 0.5f;
                // Because near starts at 0, a ray that starts inside a box hits it at distance 0;
                // Unity's Raycast does not detect colliders that contain the ray's origin.
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float half = Math.Abs(extents[i]) + radius, o = ray.origin[i] - center[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-8f)
                    {
                        near = Math.Abs(o) <= half ? near : float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (-half - o) / d, t2 = (half - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    maxDistance = near;
                    hit = new RaycastHit { point = ray.origin + ray.direction * near, transform = go.transform, distance = near };
                }
            }
            return hit.transform != null;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub fixes the screen at 1080 by 1920, whereas Unity reports the real screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        // Vertical, in degrees.
        public float fieldOfView = 60;

        public static Camera main => GameObject.scene.Find(go => go.tag == "MainCamera" && go.activeInHierarchy)?.GetComponent<Camera>();

        float TanHalfFov => (float)Math.Tan(fieldOfView * Math.PI / 360);

        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var dir = new Vector3((pos.x / Screen.width * 2 - 1) * TanHalfFov * Aspect, (pos.y / Screen.height * 2 - 1) * TanHalfFov, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((p.x / (p.z * TanHalfFov * Aspect) + 1) / 2 * Screen.width, (p.y / (p.z * TanHalfFov) + 1) / 2 * Screen.height, p.z);
        }
    }

    public class Texture2D : Object
    {
        // Nothing is drawn, so the image is an empty placeholder.
        public byte[] EncodeToPNG() => new byte[0];
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// This stub returns an empty texture and ignores superSize; Unity captures the rendered
        /// screen.
        /// </summary>
        public static Texture2D CaptureScreenshotAsTexture(int superSize) => new Texture2D();
    }
}
