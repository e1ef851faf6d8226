// Stand-in for the Unity engine's object model: UnityEngine.Object with Unity's null, GameObject,
// Component, Transform, Behaviour, MonoBehaviour and StateMachineBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj) { Engine.toDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.GameObjectOf(target).kept = true; }
        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }
        /// <summary>
        /// The rotation argument is ignored here, while Unity also gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Instantiate(original);
            Engine.GameObjectOf(copy).transform.position = position;
            return copy;
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.All())
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, asset, kept;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !asset); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy && !Engine.loading) Engine.Awaken(this);
            if (was && !value) Engine.routines.RemoveAll(r => r.routine != null && !r.owner.gameObject.activeInHierarchy);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour && !Engine.loading && activeInHierarchy) Engine.Awaken(this);
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.All())
                if (go.name == name) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.All())
                if (go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public override string name { get { return go.name; } set { go.name = value; } }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public bool CompareTag(string tag) { return go.tag == tag; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// World position is the parent's world position plus localPosition, with no rotation and
        /// no parent scale, whereas Unity's Transform.position also applies the parent's rotation
        /// and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Only direct children are matched, by whole name, while Unity's Transform.Find also takes
        /// a path with '/' that walks down the hierarchy.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in children)
                if (child.name == name) return child;
            return null;
        }

        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            else Engine.roots.Add(gameObject);
            position = world;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public sealed class Coroutine : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null)); }
        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, wakeAt = Engine.realtime + time, repeat = repeatRate });
        }
        public void CancelInvoke(string methodName) { Engine.routines.RemoveAll(r => r.owner == (object)this && r.method == methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object { }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class HideInInspector : Attribute { }
}
