// The host-facing part of the engine stand-in: what a host (the example, a test) needs to drive it in
// place of the Unity player: start a fresh world, step frames, set input, read the scene asked for and
// the quit request, make an AnimatorStateInfo and an AudioMixer, read legacy Animation plays and the
// clip an AudioSource played once, and fire animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static readonly List<Exception> exceptions = new List<Exception>();
    }

    public static class Host
    {
        /// <summary>Exceptions the scripts threw since the last Reset (logged, as the engine does).</summary>
        public static IReadOnlyList<Exception> Exceptions { get { return Engine.exceptions; } }

        /// <summary>Clears every object, input, time, preference and request: a fresh world.</summary>
        public static void Reset(int randomSeed = 1)
        {
            Engine.objects.Clear();
            Engine.destroyQueue.Clear();
            Engine.exceptions.Clear();
            Engine.time = Engine.fixedAccumulator = 0;
            Time.timeScale = 1f;
            Input.held.Clear();
            Input.axes.Clear();
            Input.mousePosition = Vector3.zero;
            Input.EndFrame();
            PlayerPrefs.floats.Clear();
            Physics.Reset();
            Application.quitRequested = false;
            SceneManagement.SceneManager.loadedScene = -1;
            Random.generator = new System.Random(randomSeed);
        }

        /// <summary>One frame of dt seconds: fixed steps, Start, Update, coroutines, end of frame.</summary>
        public static void Step(float dt = 0.02f) { Engine.Frame(dt); }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Engine.Frame(dt);
        }

        /// <summary>Holds a key down from the next frame on; GetKeyDown answers true for that one frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void ReleaseKey(KeyCode key) { Input.held.Remove(key); }

        /// <summary>GetButtonDown answers true for the next frame.</summary>
        public static void PressButton(string buttonName) { Input.buttonsDown.Add(buttonName); }

        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

        /// <summary>The clip an AudioSource last played with PlayOneShot (recorded, nothing is heard).</summary>
        public static AudioClip LastOneShot(AudioSource source) { return source.lastOneShot; }

        public static int LoadedScene { get { return SceneManagement.SceneManager.loadedScene; } }

        public static bool QuitRequested { get { return Application.quitRequested; } }

        public static AnimatorStateInfo StateInfo(float normalizedTime) { return new AnimatorStateInfo { normalizedTime = normalizedTime }; }

        public static Audio.AudioMixer Mixer(params string[] exposedParameters)
        {
            Audio.AudioMixer mixer = new Audio.AudioMixer();
            foreach (string name in exposedParameters) mixer.Expose(name);
            return mixer;
        }

        /// <summary>How many times a legacy Animation was asked to Play (nothing is played).</summary>
        public static int PlayCount(Animation animation) { return animation.playCount; }

        /// <summary>An animation event: calls the named function on every script of the object, as the clip would.</summary>
        public static void AnimationEvent(GameObject target, string function)
        {
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>()) Engine.Invoke(script, function, false);
        }

        /// <summary>Runs a state as the animator controller would: enter, updates with rising normalizedTime, exit.</summary>
        public static void RunState(Animator animator, StateMachineBehaviour state, float seconds, float dt = 0.02f)
        {
            state.OnStateEnter(animator, StateInfo(0), 0);
            for (float t = dt; t <= seconds + 1e-4f; t += dt)
            {
                Engine.Frame(dt);
                state.OnStateUpdate(animator, StateInfo(t / seconds), 0);
            }
            state.OnStateExit(animator, StateInfo(1), 0);
        }
    }

    public static partial class Application
    {
        internal static bool quitRequested;
    }
}

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        internal static int loadedScene = -1;
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixer
    {
        internal void Expose(string name) { exposed[name] = 0f; }
    }
}
