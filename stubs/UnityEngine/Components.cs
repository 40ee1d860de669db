// Stand-in for the Unity 4 engine's built-in components: Camera, Collider and Physics, audio
// without a sound device, renderers and materials without a renderer, ParticleSystem and
// Animation that only record what they were asked. Art is blank: clips and textures are names.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Half the view's height in world units; the width follows the screen's aspect.
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.sceneObjects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy && go.CompareTag("MainCamera"))
                        return camera;
                }
                return null;
            }
        }

        private float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        /// <summary>
        /// Rotation and perspective are ignored, unlike in Unity, so this matches only an unrotated
        /// orthographic camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3((position.x - centre.x) / HalfWidth * Screen.width * 0.5f + Screen.width * 0.5f,
                (position.y - centre.y) / orthographicSize * Screen.height * 0.5f + Screen.height * 0.5f,
                position.z - centre.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width * 0.5f) / (Screen.width * 0.5f) * HalfWidth,
                centre.y + (position.y - Screen.height * 0.5f) / (Screen.height * 0.5f) * orthographicSize,
                centre.z + position.z);
        }
    }

    /// <summary>A box one unit wide and high at its object's position, times its world scale.</summary>
    public class Collider : Behaviour
    {
        private static int lastId;
        internal readonly int id = ++lastId;
    }

    public static class Physics
    {
        internal static List<Collider> ActiveColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Component component in Engine.components)
            {
                Collider collider = component as Collider;
                if (collider != null && collider.enabled && Object.IsAlive(collider) && collider.gameObject.activeInHierarchy)
                    colliders.Add(collider);
            }
            return colliders;
        }

        internal static bool Overlap(Collider a, Collider b)
        {
            Vector3 pa = a.transform.position;
            Vector3 pb = b.transform.position;
            Vector3 sa = a.transform.lossyScale;
            Vector3 sb = b.transform.lossyScale;
            return Mathf.Abs(pa.x - pb.x) * 2 < Mathf.Abs(sa.x) + Mathf.Abs(sb.x)
                && Mathf.Abs(pa.y - pb.y) * 2 < Mathf.Abs(sa.y) + Mathf.Abs(sb.y);
        }

        /// <summary>
        /// Tests only each collider's centre, whereas Unity tests the collider's volume against the
        /// sphere.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return ActiveColliders().FindAll(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>No sound device: Play starts a virtual play whose time advances with the frames.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public float time;
        public bool isPlaying;
        public AudioClip lastOneShot;

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
        }

        /// <summary>
        /// Time grows past the clip's end even when loop is false, whereas Unity stops a clip that
        /// doesn't loop at its end.
        /// </summary>
        private void Update()
        {
            if (isPlaying)
                time += Engine.FrameTime;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public int renderQueue = 2000;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        /// <summary>
        /// Gives the shared material itself, whereas Unity's getter gives this renderer its own
        /// copy, so an edit made through it here reaches every renderer sharing that material.
        /// </summary>
        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public enum QueueMode
    {
        CompleteOthers,
        PlayNow
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string queued;

        public AnimationState this[string name]
        {
            // An unknown name makes a new state here; Unity returns null for it.
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                    states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            queued = animation;
            return this[animation];
        }
    }
}
