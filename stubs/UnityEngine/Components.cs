// Stand-in for the Unity engine (UnityEngine): rendering, sound, camera, animator and 2D physics as data.
// Nothing is drawn: what the engine would draw is kept and readable; a sound that starts prints its clip's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>The size in world units.</summary>
        public Vector2 size;
        public Sprite(string name, float width, float height) { this.name = name; size = new Vector2(width, height); }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// This stub ignores width and height, unlike Unity, where a Texture2D keeps them as its
        /// width and height.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Shader
    {
        public static int PropertyToID(string name) => Engine.Hash(name);
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        public Material(string name) { this.name = name; }
        public void SetFloat(int nameID, float value) { properties[nameID] = value; }
        public void SetColor(int nameID, Color value) { properties[nameID] = value; }
        public float GetFloat(string name) => properties.TryGetValue(Shader.PropertyToID(name), out object v) ? (float)v : 0;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class Renderer : Component
    {
        MaterialPropertyBlock block;
        public bool enabled = true;
        public int sortingLayerID, sortingOrder;
        public Material sharedMaterial;

        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = properties; }
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (block != null)
                foreach (KeyValuePair<string, Texture> t in block.textures) dest.SetTexture(t.Key, t.Value);
        }

        /// <summary>The sprite's size times the scale, around the position; nothing for other renderers.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds => new Bounds(transform.position, sprite == null ? Vector3.zero : Vector3.Scale(sprite.size, Abs(transform.lossyScale)));
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    /// <summary>Keeps the parameters it is given and the last state played.</summary>
    public class Animator : Behaviour
    {
        Dictionary<int, object> values = new Dictionary<int, object>();
        int? state;
        public RuntimeAnimatorController runtimeAnimatorController;

        public static int StringToHash(string name) => Engine.Hash(name);
        public void SetInteger(int id, int value) { values[id] = value; }
        public void SetTrigger(int id) { values[id] = true; }
        public void ResetTrigger(int id) { values[id] = false; }
        /// <summary>
        /// The layer is ignored and only one state is kept, unlike Unity, where each layer has its
        /// own current state.
        /// </summary>
        public void Play(int stateNameHash, int layer) { state = stateNameHash; }
        public int GetInteger(string name) => values.TryGetValue(StringToHash(name), out object v) && v is int i ? i : 0;

        /// <summary>The controller, the parameters and the state played, as one line.</summary>
        public string Describe() => string.Join(" ", new[] { runtimeAnimatorController?.name }
            .Concat(values.Where(v => !(v.Value is bool b) || b).Select(v => Engine.names[v.Key] + (v.Value is int i ? "=" + i : "")))
            .Concat(state.HasValue ? new[] { "played " + Engine.names[state.Value] } : new string[0]).Where(s => s != null));

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.values = new Dictionary<int, object>(values);
            return copy;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        /// <summary>
        /// Any Camera found counts here, unlike Unity, which returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType(typeof(Camera)) as Camera;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * w, c.y + (position.y / Screen.height * 2 - 1) * h, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / w + 1) / 2 * Screen.width, ((position.y - c.y) / h + 1) / 2 * Screen.height, position.z - c.z);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + clip?.name);
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }
        internal virtual Bounds Box => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1), offset;
        internal override Bounds Box
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(offset, s), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>What lies at the point, on the mask's layers: the only query this game makes (distance 0).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // This stub ignores direction and distance, tests only the origin point and returns
            // the first matching collider in object order. Unity casts along the direction for the
            // given distance and reports the nearest hit.
            foreach (GameObject go in Engine.Objects)
                if (go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
                    foreach (Component c in go.components)
                        if (c is Collider2D col && col.enabled && col.Box.Contains(origin)) return new RaycastHit2D { collider = col };
            return new RaycastHit2D();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) Engine.ignoredLayers.Add(Pair(layer1, layer2));
            else Engine.ignoredLayers.Remove(Pair(layer1, layer2));
        }

        internal static (int, int) Pair(int a, int b) => a < b ? (a, b) : (b, a);
    }
}
