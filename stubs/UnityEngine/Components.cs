// Stand-in for the Unity engine's built-in components: renderers and materials, colliders,
// Rigidbody, CharacterController, Physics casts, Animator, audio, lights, particles, cameras and
// the old GUI. No rendering, no physics simulation: each keeps what is set on it; Physics casts test
// rays against the colliders' bounds, and solid colliders with no Rigidbody are walls that end a move.
// The Animator plays the states, clip ends, events and curves of the controller that the host
// supplies, nothing more.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] sharedMaterials = { new Material() };
        bool instanced;
        public Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
        // each renderer gets its own copies of its materials, as in Unity
        public Material[] materials
        {
            get
            {
                if (!instanced) { sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray(); instanced = true; }
                return (Material[])sharedMaterials.Clone();
            }
            set { sharedMaterials = (Material[])value.Clone(); }
        }
        public Material material { get { return materials[0]; } set { sharedMaterials[0] = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        protected virtual Vector3 Size { get { return Vector3.one; } }
        public Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Renderer.Abs(Vector3.Scale(transform.lossyScale, Size))); }
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 Size { get { return size; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        protected override Vector3 Size { get { return Vector3.one * radius * 2; } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        protected override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2;
        public Vector3 velocity { get; private set; }
        protected override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
        // the move ends at the face of a wall
        public CollisionFlags Move(Vector3 motion)
        {
            motion = Physics.WallMotion(bounds, motion, out Vector3 stopped);
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            return stopped == Vector3.zero ? CollisionFlags.None : CollisionFlags.Sides;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1;
        // forces added since the host last applied them
        public Vector3 force, torque;
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (mode == ForceMode.VelocityChange) velocity += f; else force += f;
        }
        public void AddTorque(Vector3 t, ForceMode mode) { if (mode == ForceMode.VelocityChange) angularVelocity += t; else torque += t; }
        public void AddRelativeTorque(float x, float y, float z) { torque += transform.TransformDirection(x, y, z); }
    }

    public class Collision
    {
        public Collider collider;
        public Collision(Collider collider) { this.collider = collider; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Cast(new Ray(origin, direction), 0, out hit, maxDistance, DefaultRaycastLayers);
        }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Cast(new Ray(origin, direction), radius, out hit, maxDistance, DefaultRaycastLayers);
        }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            return Cast(new Ray(origin, direction), radius, out hit, maxDistance, layerMask);
        }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask)
        {
            return Cast(ray, radius, out hit, maxDistance, layerMask);
        }

        // nearest enabled collider on the mask's layers whose bounds (grown by the radius) the ray
        // enters; as in Unity, colliders that the cast starts inside are not hit
        static bool Cast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Engine.LiveComponents<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                b.size += Vector3.one * radius * 2;
                if (Inside(b, ray.origin)) continue;
                float d = b.IntersectRay(ray);
                if (d >= 0 && d <= maxDistance && d < best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hit.collider != null;
        }
        // solid colliders that no Rigidbody carries (the stands) are walls: a box of these bounds moved
        // by motion stops a millimetre short of the face of a wall it would enter, axis by axis. A box
        // in a wall is first pushed out sideways by the shortest way, as Unity's physics does; a wall it is
        // wholly inside and more than 2 m from leaving does not stop it (the crowd bats thrown from inside
        // the left stand), while a ball let go just inside a face is pushed out by it. Gives the motion
        // made, and stopped: 1 on each axis a wall stopped
        public static Vector3 WallMotion(Bounds bounds, Vector3 motion, out Vector3 stopped)
        {
            Bounds[] walls = Engine.LiveComponents<Collider>().Where(c => c.enabled && !c.isTrigger && !Carried(c)).Select(c => c.bounds).Where(w => !Contains(w, bounds) || Out(w, bounds).magnitude < 2).ToArray();
            Vector3 made = Vector3.zero;
            stopped = Vector3.zero;
            // out of one wall may be into another where they meet: again, until it is in none
            for (int pass = 0; pass < walls.Length; pass++)
            {
                foreach (Bounds wall in walls)
                {
                    Bounds box = new Bounds(bounds.center + made, bounds.size);
                    if (Overlap(wall, box)) made += Out(wall, box);
                }
            }
            foreach (Vector3 axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
            {
                float step = Vector3.Dot(motion, axis);
                foreach (Bounds wall in walls)
                {
                    if (!Overlap(wall, new Bounds(bounds.center + made + axis * step, bounds.size))) continue;
                    step = step > 0 ? Vector3.Dot(wall.min - bounds.max - made, axis) - 0.001f : Vector3.Dot(wall.max - bounds.min - made, axis) + 0.001f;
                    stopped += axis;
                }
                made += axis * step;
            }
            return made;
        }
        // the shortest sideways move that takes the box out of the wall
        static Vector3 Out(Bounds wall, Bounds box)
        {
            float Depth(Vector3 dir) { return Vector3.Dot(wall.center - box.center, dir) + Vector3.Dot(wall.extents + box.extents, Renderer.Abs(dir)); }
            Vector3 way = new[] { Vector3.right, -Vector3.right, Vector3.forward, -Vector3.forward }.OrderBy(Depth).First();
            return way * (Depth(way) + 0.001f);
        }
        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
        }
        static bool Contains(Bounds a, Bounds b)
        {
            return a.min.x <= b.min.x && b.max.x <= a.max.x && a.min.y <= b.min.y && b.max.y <= a.max.y && a.min.z <= b.min.z && b.max.z <= a.max.z;
        }
        static bool Carried(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() != null) return true;
            return false;
        }
        static bool Inside(Bounds b, Vector3 p)
        {
            return p.x > b.min.x && p.x < b.max.x && p.y > b.min.y && p.y < b.max.y && p.z > b.min.z && p.z < b.max.z;
        }
    }

    // a state of the animator controller: its layer, full path ("Layer.State") and clip length, and
    // the animation events its clip sends (method name at a time in the clip) and the floats its
    // clip's curves drive (value at a time in the clip)
    public class AnimatorState
    {
        public int layer;
        public string fullPath;
        public float length;
        public KeyValuePair<float, string>[] events = new KeyValuePair<float, string>[0];
        public Dictionary<string, Func<float, float>> curves = new Dictionary<string, Func<float, float>>();
    }

    // the animator controller asset, as the host supplies it: the state each trigger leads to, and
    // each layer's default state
    public class RuntimeAnimatorController : Object
    {
        public Dictionary<string, AnimatorState> triggers = new Dictionary<string, AnimatorState>();
        public string[] defaultStates = new string[0];
    }

    public struct AnimatorStateInfo
    {
        internal string fullPath;
        public float normalizedTime;
        // the short name or the full path
        public bool IsName(string name) { return fullPath == name || fullPath.Substring(fullPath.IndexOf('.') + 1) == name; }
        public int fullPathHash { get { return Animator.StringToHash(fullPath); } }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        // per layer: the state whose clip plays, and how far it has played; no entry: the default state
        readonly Dictionary<int, AnimatorState> playing = new Dictionary<int, AnimatorState>();
        readonly Dictionary<int, float> times = new Dictionary<int, float>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char ch in name) hash = (hash ^ ch) * 16777619;
                return hash;
            }
        }
        public void SetFloat(string name, float value) { floats[name] = value; }
        // a float that a playing clip's curve drives reads that curve
        public float GetFloat(string name)
        {
            foreach (int layer in playing.Keys) if (playing[layer].curves.TryGetValue(name, out Func<float, float> curve)) return curve(times[layer]);
            return floats.TryGetValue(name, out float v) ? v : 0;
        }
        // a trigger starts the clip of the state it leads to, on that state's layer
        public void SetTrigger(string name)
        {
            if (runtimeAnimatorController == null || !runtimeAnimatorController.triggers.TryGetValue(name, out AnimatorState state)) return;
            playing[state.layer] = state;
            times[state.layer] = 0;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            if (playing.TryGetValue(layer, out AnimatorState state)) return new AnimatorStateInfo { fullPath = state.fullPath, normalizedTime = times[layer] / state.length };
            string[] defaults = runtimeAnimatorController == null ? new string[0] : runtimeAnimatorController.defaultStates;
            return new AnimatorStateInfo { fullPath = layer < defaults.Length ? defaults[layer] : string.Empty };
        }
        // a frame of the clips: the events passed are sent to the object, and a clip that has ended
        // gives way to its layer's default state
        internal void Advance(float dt)
        {
            foreach (int layer in playing.Keys.ToArray())
            {
                AnimatorState state = playing[layer];
                float from = times[layer], to = from + dt;
                times[layer] = to;
                foreach (KeyValuePair<float, string> e in state.events)
                {
                    if (e.Key >= from && e.Key < to) gameObject.SendMessage(e.Value);
                }
                if (playing.TryGetValue(layer, out AnimatorState now) && now == state && times[layer] >= state.length) playing.Remove(layer);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(ulong delay) { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get
            {
                GameObject go = Engine.FindActive(o => o.tag == "MainCamera" && o.GetComponent<Camera>() != null && o.GetComponent<Camera>().enabled);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
        // perspective ray through a screen point (pixels, origin bottom left)
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            float x = (2 * position.x / Screen.width - 1) * tan * aspect, y = (2 * position.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // the text of the last label drawn
        public static string lastLabel;
        public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
    }
}
