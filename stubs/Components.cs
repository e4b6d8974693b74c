// Stand-in for the Unity engine's animation, audio and rendering components (Animator,
// StateMachineBehaviour, AnimatorStateInfo, Animation, AudioClip, AudioSource, AudioMixer, Material,
// Renderer, SkinnedMeshRenderer, Texture, RenderTexture, ParticleSystem). They hold what the scripts set;
// nothing is played or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed = 1f;

        /// <summary>
        /// Any parameter name is accepted and stored here, while Unity logs a warning for a name
        /// the controller does not define.
        /// </summary>
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        /// <summary>
        /// The trigger stays true until ResetTrigger is called, since no transition ever uses it
        /// here; in Unity a trigger is reset when a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>The legacy animation component: Play is only counted.</summary>
    public class Animation : Behaviour
    {
        [NonSerialized] internal int playCount;
        public bool Play() { playCount++; return true; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        [NonSerialized] internal AudioClip lastOneShot;

        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, since nothing plays here; in Unity it turns false again
        /// once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public class Material : Object
    {
        [NonSerialized] internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0f; }
    }

    public class Renderer : Component
    {
        [NonSerialized] private Material materialValue;

        /// <summary>Each renderer has its own material.</summary>
        public Material material
        {
            get { return materialValue ?? (materialValue = new Material()); }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Texture : Object { }

    public class RenderTexture : Texture { }

    public class ParticleSystem : Component
    {
        [NonSerialized] internal bool emissionEnabled = true;
        [NonSerialized] internal SkinnedMeshRenderer shapeRenderer;

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public SkinnedMeshRenderer skinnedMeshRenderer { get { return system.shapeRenderer; } set { system.shapeRenderer = value; } }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Holds the values of the parameters it exposes; the host names them when it creates it.</summary>
    public partial class AudioMixer : Object
    {
        [NonSerialized] private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }
    }
}
