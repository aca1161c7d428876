// Stand-in for Unity's rendering, audio, animation and physics components and assets. Nothing is
// drawn, played or simulated: they keep the state the game sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object { }
    public class Material : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }
    public class Renderer : Component { }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class ParticleSystem : Component { }
    public class Light : Behaviour { }
    public class AudioSource : Behaviour { }
    public class Animator : Behaviour { }
    public class Animation : Behaviour { }
    public enum ForceMode { Force, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public class Rigidbody : Component { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
