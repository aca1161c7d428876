// Stand-in for Unity's rendering, audio, animation and physics components and assets. Nothing is
// drawn, played or simulated: they keep the state the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>The shader registered under its name as a resource (Engine.RegisterResource), else null.</summary>
        public static Shader Find(string name) { return Engine.GetResource(name) as Shader; }
        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        [SerializeField] List<int> floatIds = new List<int>();
        [SerializeField] List<float> floatValues = new List<float>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(int nameID, float value)
        {
            int i = floatIds.IndexOf(nameID);
            if (i < 0) { floatIds.Add(nameID); floatValues.Add(value); }
            else floatValues[i] = value;
        }
        public float GetFloat(int nameID) { int i = floatIds.IndexOf(nameID); return i < 0 ? 0f : floatValues[i]; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material m_Material;
        /// <summary>
        /// Getting material returns the stored Material itself, creating an empty one named after
        /// the renderer when none is set; Unity instead gives this renderer its own copy of the
        /// shared material on first access.
        /// </summary>
        public Material material
        {
            get { if (m_Material == null) m_Material = new Material { name = name }; return m_Material; }
            set { m_Material = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        // A new line has two points, as in Unity.
        [SerializeField] List<Vector3> positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };
        public Color startColor = Color.white, endColor = Color.white;
        public bool loop;
        public int positionCount
        {
            get { return positions.Count; }
            set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
    }

    public class Animation : Behaviour
    {
        public bool Play() { return true; }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        /// <summary>Acceleration mode: the angular velocity changes by the local torque for one frame, within the cap.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and reported as set; Unity returns false for a name that is not an
        /// exposed mixer parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
