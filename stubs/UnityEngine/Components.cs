// Stand-ins for the engine's built-in components and assets: colliders with trigger overlaps (no forces, no
// solver), rigidbody and spring joint bookkeeping, renderers, materials, textures, the perspective camera, the
// animator with the clip events the scene registers, audio bookkeeping without a sound device, particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>Local box of the collider; the world bounds scale it by the transform.</summary>
        protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Vector3 scale = transform.lossyScale;
                Vector3 size = Vector3.Scale(local.size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    /// <summary>Each frame, sends OnTriggerEnter/OnTriggerExit for overlapping colliders when one is a trigger and one side has a Rigidbody.</summary>
    internal static class Physics
    {
        internal static void Simulate(List<Collider> all, HashSet<KeyValuePair<Collider, Collider>> touching)
        {
            Collider[] active = all.Where(c => c.enabled && !c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy).ToArray();
            var bounds = active.ToDictionary(c => c, c => c.bounds);
            var bodies = active.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (Collider a in active.Where(c => bodies[c] != null))
            {
                foreach (Collider b in active)
                {
                    if (a == b || bodies[a] == bodies[b] || !(a.isTrigger || b.isTrigger) || !bounds[a].Intersects(bounds[b]))
                    {
                        continue;
                    }
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? new KeyValuePair<Collider, Collider>(a, b) : new KeyValuePair<Collider, Collider>(b, a);
                    now.Add(pair);
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
            {
                touching.Remove(pair);
                if (!pair.Key.destroyed && !pair.Value.destroyed)
                {
                    pair.Key.gameObject.SendMessage("OnTriggerExit", pair.Value);
                    pair.Value.gameObject.SendMessage("OnTriggerExit", pair.Key);
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray())
            {
                touching.Add(pair);
                pair.Key.gameObject.SendMessage("OnTriggerEnter", pair.Value);
                pair.Value.gameObject.SendMessage("OnTriggerEnter", pair.Key);
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>No solver: the force is only added to the velocity, for the host to read.</summary>
        public void AddForce(Vector3 force)
        {
            velocity += force;
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class SpringJoint : Joint
    {
        public float spring;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NonSerialized] Material materialInstance;

        /// <summary>Each renderer gets its own material on first use, as the engine's material property does.</summary>
        public Material material
        {
            get
            {
                if (materialInstance == null)
                {
                    materialInstance = new Material();
                }
                return materialInstance;
            }
            set { materialInstance = value; }
        }

        /// <summary>Blank art: a unit box around the transform, scaled by it.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            textureOffsets[propertyName] = offset;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = "Texture2D";
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The enabled camera tagged MainCamera in the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public float aspect { get { return pixelHeight == 0 ? 1 : (float)pixelWidth / pixelHeight; } }

        float HalfHeight(float distance)
        {
            return distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        }

        /// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight(position.z), halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2 * halfWidth, (position.y - 0.5f) * 2 * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeight(local.z), halfWidth = halfHeight * aspect;
            if (halfHeight == 0)
            {
                return new Vector3(0, 0, local.z);
            }
            return new Vector3((local.x / halfWidth / 2 + 0.5f) * pixelWidth, (local.y / halfHeight / 2 + 0.5f) * pixelHeight, local.z);
        }
    }

    /// <summary>
    /// Keeps the played state, triggers and bools. The clip events that the real clips carry are registered by
    /// the scene (AddEvent, and AddActivation for a clip that switches an object on or off); playing a state,
    /// setting a trigger or setting a bool true runs each one registered under that name after its delay, in
    /// game time.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>Sends function (with argument) to this object, or, with a target, sets the target's active state as a clip curve does.</summary>
        [Serializable]
        public class ClipEvent
        {
            public string name;
            public float delay;
            public string function;
            public string argument;
            public GameObject target;
            public bool active;
        }

        public List<ClipEvent> clipEvents = new List<ClipEvent>();

        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] List<KeyValuePair<float, ClipEvent>> due = new List<KeyValuePair<float, ClipEvent>>();

        public void AddEvent(string name, float delay, string function, string argument = null)
        {
            clipEvents.Add(new ClipEvent { name = name, delay = delay, function = function, argument = argument });
        }

        public void AddActivation(string name, float delay, GameObject target, bool active)
        {
            clipEvents.Add(new ClipEvent { name = name, delay = delay, target = target, active = active });
        }

        public void Play(string stateName)
        {
            Play(stateName, -1);
        }

        public void Play(string stateName, int layer)
        {
            Fire(stateName);
        }

        public void SetTrigger(string name)
        {
            Fire(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value)
            {
                Fire(name);
            }
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        void Fire(string name)
        {
            foreach (ClipEvent clipEvent in clipEvents.Where(e => e.name == name))
            {
                due.Add(new KeyValuePair<float, ClipEvent>(Time.time + clipEvent.delay, clipEvent));
                if (!Engine.animators.Contains(this))
                {
                    Engine.animators.Add(this);
                }
            }
        }

        /// <summary>Events come only while the animator runs: an inactive object or a disabled animator drops them.</summary>
        internal void DeliverDueEvents()
        {
            foreach (var entry in due.Where(e => e.Key <= Time.time).ToArray())
            {
                due.Remove(entry);
                if (destroyed || !enabled || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (entry.Value.target != null)
                {
                    entry.Value.target.SetActive(entry.Value.active);
                }
                else
                {
                    gameObject.SendMessage(entry.Value.function, entry.Value.argument);
                }
            }
            if (due.Count == 0)
            {
                Engine.animators.Remove(this);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays nothing: a non-looping clip counts as playing for its length in real time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float volume = 1;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public bool isPlaying
        {
            get { return playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play(bool withChildren)
        {
            isPlaying = true;
        }
    }
}
