// Stand-in for the Unity engine's built-in components and assets: renderers, text, colliders and
// 2D physics, camera, particles, audio, sprites and textures. Nothing is drawn or played: sprites,
// clips and textures are blank placeholders with a name, and audio keeps what it was asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Rect and pivot are ignored here, so the sprite covers the whole texture with no set
            // origin; in Unity they pick the part of the texture used and its pivot point.
            return new Sprite { name = texture.name, texture = texture };
        }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = string.Empty;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        internal bool Contains(Vector3 p)
        {
            return Entry(p, new Vector2(0f, -1f)) == 0f;
        }

        // Distance along a straight down or up ray at which it enters the box; 0 when the ray starts inside.
        internal float Entry(Vector2 origin, Vector2 direction)
        {
            // The offset is added unscaled, and only the object's own localScale counts, with no
            // rotation; in Unity the offset, size and rotation all follow the collider's full
            // transform.
            Vector3 c = transform.position + (Vector3)offset;
            float hw = size.x * transform.localScale.x / 2f;
            float hh = size.y * transform.localScale.y / 2f;
            float tMin = 0f;
            float tMax = float.MaxValue;
            float[] o = { origin.x, origin.y };
            float[] d = { direction.x, direction.y };
            float[] lo = { c.x - hw, c.y - hh };
            float[] hi = { c.x + hw, c.y + hh };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1f;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMin <= tMax ? tMin : -1f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        // The nearest enabled BoxCollider2D whose layer is in the mask.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 dir = new Vector2(direction.x / len, direction.y / len);
            foreach (GameObject go in EngineStandIn.objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box == null || !box.enabled) continue;
                float t = box.Entry(origin, dir);
                if (t < 0f || t > distance) continue;
                if (best.collider == null || t < best.distance)
                {
                    best.collider = box;
                    best.distance = t;
                }
            }
            return best;
        }
    }

    // The screen is mapped one to one onto world units.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // This returns the first camera on an active object, with no tag or enabled check,
                // unlike Unity, which takes an enabled camera tagged MainCamera.
                foreach (GameObject go in EngineStandIn.objects)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && go.activeInHierarchy) return cam;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    // Alive for its duration from the moment it is made.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        readonly float startTime = Time.time;

        public bool IsAlive()
        {
            return Time.time - startTime < duration;
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("sound: " + (clip == null ? "none" : clip.name) + (AudioListener.volume == 0f ? " (muted)" : string.Empty));
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
