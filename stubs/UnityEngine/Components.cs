// Stand-in for the Unity engine: the built-in components and assets the project uses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }
    public class TextAsset : Object { public string text { get; internal set; } }

    // the clips are art and absent: a state's root motion is a speed (m/s) along the object's own axes for the clip's length (1 s)
    public class RuntimeAnimatorController : Object
    {
        public Dictionary<string, float> rootMotion = new Dictionary<string, float>();       // forward
        public Dictionary<string, float> rootMotionRight = new Dictionary<string, float>();  // sideways, to the object's right (negative: left)
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;

        // moves the body; the pitch is the plane y = 0
        internal override void Frame(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity.y -= 9.81f * dt;
            Vector3 p = transform.position + velocity * dt;
            if (p.y < 0) { p.y = 0; if (velocity.y < 0) velocity.y = 0; }
            transform.position = p;
        }
    }

    public class Collider : Component
    {
        public Vector3 center, size = Vector3.one;

        // a box of the given size around center, in its transform's space
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            o -= center;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (Math.Abs(os[i]) > hs[i]) return false; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmin > tmax || tmin < 0 || tmin > maxDistance) return false;
            hitInfo.point = ray.GetPoint(tmin);
            hitInfo.distance = tmin;
            return true;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material() };
        [NonSerialized] bool _own;

        // like Unity, the first access gives this renderer its own copies of the shared materials
        public Material[] materials
        {
            get
            {
                if (!_own) { _own = true; sharedMaterials = Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m)); }
                return sharedMaterials;
            }
        }
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] _positions = new Vector3[0];
        public int numPositions { get { return _positions.Length; } set { Array.Resize(ref _positions, value); } }
        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;

        float TanHalf { get { return MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        static float Aspect { get { return Screen.width / (float)Screen.height; } }

        // pinhole camera: vertical field of view, screen origin bottom-left
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = new Vector3((position.x / Screen.width * 2 - 1) * TanHalf * Aspect, (position.y / Screen.height * 2 - 1) * TanHalf, 1);
            Vector3 w = transform.rotation * d;
            return new Ray(transform.position + w * nearClipPlane, w);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] string _state;
        [NonSerialized] float _time;
        [NonSerialized] Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        // as in Unity, playing the current state again lets it go on
        public void Play(string stateName, int layer = -1) { if (stateName != _state) _time = 0; _state = stateName; }
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = _state }; }

        // root motion: while its 1-s clip plays, a state moves the object on the ground by the controller's speeds
        internal override void Frame(float dt)
        {
            float forward, right, t = Math.Min(dt, 1 - _time);
            if (!enabled || _state == null || runtimeAnimatorController == null) return;
            _time += dt;
            if (t <= 0) return;
            runtimeAnimatorController.rootMotion.TryGetValue(_state, out forward);
            runtimeAnimatorController.rootMotionRight.TryGetValue(_state, out right);
            Vector3 f = transform.forward, r = transform.right;
            f.y = r.y = 0;
            transform.position += (f.normalized * forward + r.normalized * right) * t;
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1, time, length = 1;
    }

    // legacy animation: clips are art and absent; each lasts 1 s at speed 1
    public class Animation : Behaviour
    {
        [NonSerialized] Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        [NonSerialized] Queue<string> _queue = new Queue<string>();
        [NonSerialized] AnimationState _playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!_states.TryGetValue(name, out s)) _states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        /// <summary>
        /// This stub always returns true, unlike Unity, which returns false when no clip of that
        /// name can be played.
        /// </summary>
        public bool Play(string animation) { _queue.Clear(); _playing = this[animation]; _playing.time = 0; return true; }
        public AnimationState PlayQueued(string animation)
        {
            if (_playing == null) Play(animation); else _queue.Enqueue(animation);
            return this[animation];
        }
        public bool isPlaying { get { return _playing != null; } }
        public bool IsPlaying(string name) { return _playing != null && _playing.name == name; }

        internal override void Frame(float dt)
        {
            if (!enabled || _playing == null) return;
            _playing.time += dt * _playing.speed;
            if (_playing.time < _playing.length) return;
            _playing = null;
            if (_queue.Count > 0) { _playing = this[_queue.Dequeue()]; _playing.time = 0; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized] bool _playing;
        public bool isPlaying { get { return _playing; } }
        public void Play() { _playing = clip != null; }
        public void Stop() { _playing = false; }
        /// <summary>
        /// This stub plays nothing, unlike Unity, which plays the clip once, scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData = new TerrainData();
        /// <summary>
        /// Does nothing in this stub; in Unity it flushes terrain changes to the renderer.
        /// </summary>
        public void Flush() { }
    }

    public class TerrainData : Object
    {
        public SplatPrototype[] splatPrototypes = new SplatPrototype[0];
        /// <summary>
        /// Does nothing in this stub; in Unity it applies changes made to the splat prototypes.
        /// </summary>
        public void RefreshPrototypes() { }
    }

    public class SplatPrototype
    {
        public Texture2D texture;
    }
}
