// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, ScriptableObject): the members the game's scripts call, run by the small
// engine loop in Engine.cs. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o == null); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Engine.QueueDestroy(obj);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, position, rotation, parent);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            // No Awake or OnEnable is sent to the new instance, and it is named after its type,
            // unlike Unity, which calls both on creation and leaves the name empty.
            so.name = typeof(T).Name;
            return so;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] private Transform transformValue;

        /// <summary>
        /// Any string can be set as the tag here, while Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            transformValue = new Transform();
            Attach(transformValue);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return transformValue; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (transformValue.parent is null || transformValue.parent.gameObject.activeInHierarchy); }
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = transformValue;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            Transform parent = old.parent;
            int index = parent is null ? -1 : parent.children.IndexOf(old);
            if (index >= 0) parent.children[index] = t;
            t.parentValue = parent;
            foreach (Transform child in old.children) { child.parentValue = t; t.children.Add(child); }
            old.children.Clear();
            components[components.IndexOf(old)] = t;
            t.owner = this;
            transformValue = t;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            // Adding any Transform type replaces the current one, keeping its place, local values
            // and children; Unity allows this only for RectTransform and refuses to add a second
            // Transform.
            if (c is Transform t) { ReplaceTransform(t); return c; }
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Activate(mb);
            return c;
        }

        public T GetComponent<T>() { return Component.Find<T>(this); }
        public T GetComponentInChildren<T>() { return Component.FindInChildren<T>(this); }
        public T[] GetComponents<T>() { return Component.FindAll<T>(this); }

        /// <summary>
        /// Any tag string is matched here, and an unknown one gives null, unlike Unity, which
        /// throws for a tag not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return Find<T>(owner); }
        public T GetComponentInChildren<T>() { return FindInChildren<T>(owner); }
        public T[] GetComponents<T>() { return FindAll<T>(owner); }

        internal static T Find<T>(GameObject go)
        {
            foreach (Component c in go.components)
                if (c is T found && !c.destroyed) return found;
            return default(T);
        }

        internal static T[] FindAll<T>(GameObject go)
        {
            List<T> list = new List<T>();
            foreach (Component c in go.components)
                if (c is T found && !c.destroyed) list.Add(found);
            return list.ToArray();
        }

        internal static T FindInChildren<T>(GameObject go)
        {
            T found = Find<T>(go);
            if (found != null) return found;
            foreach (Transform child in go.transform.children)
            {
                if (!child.gameObject.activeInHierarchy) continue;
                found = FindInChildren<T>(child.gameObject);
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        internal void SetEnabledSilently(bool value) { enabledValue = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null || !gameObject.activeInHierarchy)
            {
                // The stub prints this as a plain log line, while Unity reports the same case as
                // an error.
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Invoke(this, methodName, true));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.root == routine) co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) co.Stop();
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentValue;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        public Transform root { get { return parentValue is null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        internal Vector3 lossyScale
        {
            get { return parentValue is null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentValue is null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue is null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue is null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue is null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parentValue == newParent && !(newParent is null)) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (!(parentValue is null)) parentValue.children.Remove(this);
            parentValue = newParent is null || newParent.destroyed ? null : newParent;
            if (!(parentValue is null)) parentValue.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !wasActive);
        }

        /// <summary>
        /// A root transform is left as it is here; in Unity root objects also have a sibling order
        /// in the scene, which this call changes.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (parentValue is null) return;
            parentValue.children.Remove(this);
            parentValue.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                    if (child.name == part) { next = child; break; }
                if (next is null) return null;
                current = next;
            }
            return current;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.magnitude > 0) rotation = Quaternion.LookRotation(dir);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Size and origin come only from sizeDelta and pivot, with no anchors; in Unity the rect
        /// also adds the parent's size across the anchor span, so the two agree only when the
        /// anchors meet at one point.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
