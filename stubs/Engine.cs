// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, end-of-frame destroy and
// Instantiate's deep copy, plus Time, Input, Debug, PlayerPrefs, Application and SceneManager.
// The host steps it frame by frame through Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static float time, fixedAccumulator;
        internal static int frameCount;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message by name; a script's exception is logged and the frame goes on, as in the engine.</summary>
        internal static object Invoke(MonoBehaviour mb, string message, bool required, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null)
            {
                if (required) throw new MissingMethodException(mb.GetType().Name, message);
                return null;
            }
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            if (Invoke(mb, message, false, args) is IEnumerator routine && mb.gameObject.activeInHierarchy)
                mb.StartCoroutine(routine);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive) Activate(mb);
                else
                {
                    if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) list.Add(mb);
            return list;
        }

        private static void CallOnActive(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message);
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started || !mb.enabled || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                Send(mb, "Start");
            }
        }

        private static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            List<Coroutine> list = new List<Coroutine>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) list.AddRange(mb.coroutines);
            foreach (Coroutine co in list)
                if (!co.done && co.lastFrame != frameCount && ready(co)) co.Advance();
        }

        internal static void Frame(float dt)
        {
            frameCount++;
            Time.unscaledDeltaTime = dt;
            RunStarts();
            fixedAccumulator += dt * Time.timeScale;
            // Fixed steps run until the accumulated time is used up, with no cap, whereas Unity
            // limits the time handled in one frame by Time.maximumDeltaTime.
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallOnActive("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                ResumeCoroutines(co => co.wait is WaitForFixedUpdate);
            }
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            RunStarts();
            // Frame itself sends Update and no LateUpdate, which Unity sends to every active
            // behaviour right after Update.
            CallOnActive("Update");
            ResumeCoroutines(co => co.IsReadyAfterUpdate());
            ResumeCoroutines(co => co.wait is WaitForEndOfFrame);
            DestroyQueued();
            Input.EndFrame();
        }

        internal static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                // Destroying a Transform only marks it destroyed, so it compares equal to null
                // while its object lives on; Unity refuses to destroy a Transform and logs an
                // error.
                if (obj is GameObject go) DestroyTree(go);
                else if (obj is Component c && !(c is Transform)) DestroyComponent(c);
                else obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                mb.StopAllCoroutines();
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.activeInHierarchy) ActiveChanged(go, false);
            DestroyMarked(go);
            Transform parent = go.transform.parent;
            if (!(parent is null)) parent.children.Remove(go.transform);
            go.transform.parentValue = null;
        }

        private static void DestroyMarked(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) DestroyMarked(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeTime;
        internal int lastFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        /// <summary>
        /// A yielded value that is not null, a WaitForSeconds, a Coroutine, a nested enumerator or
        /// one of the fixed-update and end-of-frame waits (for example 0) never resumes here, while
        /// Unity resumes such a value on the next frame.
        /// </summary>
        internal bool IsReadyAfterUpdate()
        {
            if (wait is Coroutine inner) return inner.done;
            if (wait is WaitForSeconds) return Engine.time >= resumeTime;
            return wait == null;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal void Advance()
        {
            lastFrame = Engine.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds w) resumeTime = Engine.time + w.seconds;
                return;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { None, A, D, I, L, O, U, Space, Tab, Escape, Alpha1, Alpha2, Alpha3, Alpha4 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static bool anyKeyDown { get { return down.Count > 0 || buttonsDown.Count > 0; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// An unknown button name gives false here, while Unity throws for a button not set up in
        /// the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        /// <summary>
        /// The value set by the host is returned at once, and an unknown axis gives 0; Unity's
        /// GetAxis eases toward the input and throws for an axis not defined in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        internal static void EndFrame()
        {
            down.Clear();
            buttonsDown.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogException(Exception exception)
        {
            // Besides printing, the exception is recorded in Engine.exceptions, which Unity's
            // LogException does not do.
            Engine.exceptions.Add(exception);
            Console.WriteLine(exception);
        }

        /// <summary>
        /// Draws nothing, while Unity shows the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this run, while Unity saves PlayerPrefs so they survive a
        /// restart.
        /// </summary>
        internal static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public static void SetFloat(string key, float value) { floats[key] = value; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return floats.TryGetValue(key, out float v) ? v : defaultValue; }
    }

    public static partial class Application
    {
        /// <summary>
        /// The stub returns the program's own folder, whereas Unity returns the game's data folder.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        /// <summary>
        /// Only a flag is set and the process keeps running, while Unity closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            if (source == null)
            {
                Object copyOfAsset = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copyOfAsset;
                CopyFields(original, copyOfAsset, map);
                copyOfAsset.name = original.name + "(Clone)";
                return (T)copyOfAsset;
            }
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            if (!(parent is null)) copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy) Engine.ActiveChanged(copy, true);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfValue = false;
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (source.transform is RectTransform) copy.ReplaceTransform(new RectTransform());
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
                if (c is Behaviour b) ((Behaviour)cc).SetEnabledSilently(b.enabled);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            copy.activeSelfValue = source.activeSelf;
            return copy;
        }

        private static bool Copied(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            return f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsPublic;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Copied(f)) continue;
                    object value = CloneValue(f.GetValue(from), map);
                    if (value != Skip) f.SetValue(to, value);
                }
        }

        /// <summary>Marks a value the engine does not serialize: the copy keeps its own initial value.</summary>
        private static readonly object Skip = new object();

        private static object CloneItem(object item, Dictionary<Object, Object> map)
        {
            object value = CloneValue(item, map);
            return value == Skip ? item : value;
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneItem(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CloneItem(item, map));
                return copy;
            }
            if (type.Assembly != typeof(object).Assembly && (type.IsValueType || type.IsSerializable))
            {
                object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        /// <summary>
        /// Only the index is recorded, while Unity also unloads the current scene's objects and
        /// loads those of the new scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { loadedScene = sceneBuildIndex; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Placeholder that keeps the namespace for the scripts' using lines; no navigation is used.</summary>
    internal static class NavMeshPlaceholder { }
}
