// Stand-in for the Unity engine's player loop: scene roots, assets, the lifecycle calls by name,
// coroutines and Invokes, Instantiate, Destroy and scene loads at the end of the frame, and the
// plain 2D trigger physics. The host drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal string method;
            internal double wakeAt;
            internal float repeat;
            internal int lastFrame;
        }

        internal const float FrameTime = 1f / 60f;
        internal static List<GameObject> roots;
        internal static List<Object> toDestroy;
        internal static List<Routine> routines;
        internal static Dictionary<int, Action> scenes;
        internal static Dictionary<string, Object> resources;
        internal static HashSet<(Collider2D, Collider2D)> contacts;
        internal static List<string> guiLabels;
        internal static int frame;
        internal static double realtime;
        internal static float time;
        internal static int pendingScene;
        internal static KeyCode pressedKey;
        internal static bool quit, loading;
        static Dictionary<(Type, string, int), MethodInfo> methods;

        internal static void Boot()
        {
            roots = new List<GameObject>();
            toDestroy = new List<Object>();
            routines = new List<Routine>();
            scenes = new Dictionary<int, Action>();
            resources = new Dictionary<string, Object>();
            contacts = new HashSet<(Collider2D, Collider2D)>();
            guiLabels = new List<string>();
            methods = new Dictionary<(Type, string, int), MethodInfo>();
            frame = 0;
            realtime = 0;
            time = 0;
            pendingScene = -1;
            pressedKey = KeyCode.None;
            quit = false;
        }

        // Assets (prefabs) live outside the scene: the frame loop, Find and tags never see them.
        internal static GameObject MakeAsset(GameObject go)
        {
            roots.Remove(go);
            go.asset = true;
            return go;
        }

        internal static GameObject GameObjectOf(Object o) { return o is Component c ? c.gameObject : (GameObject)o; }

        internal static IEnumerable<GameObject> All(bool activeOnly = true)
        {
            Stack<GameObject> stack = new Stack<GameObject>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (go.destroyed || (activeOnly && !go.active)) continue;
                yield return go;
                List<Transform> children = go.transform.children;
                for (int i = children.Count - 1; i >= 0; i--) stack.Push(children[i].gameObject);
            }
        }

        static List<T> Components<T>(IEnumerable<GameObject> objects)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is T t) found.Add(t);
            return found;
        }

        internal static MethodInfo Method(Type type, string name, int arguments)
        {
            (Type, string, int) key = (type, name, arguments);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            methods[key] = found;
            return found;
        }

        // Calls a message by name the way the engine does: a missing method is skipped and an
        // exception is logged without stopping the frame.
        internal static object Call(Object target, string name, params object[] arguments)
        {
            MethodInfo m = Method(target.GetType(), name, arguments.Length);
            if (m == null) return null;
            try { return m.Invoke(target, arguments); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        internal static void SendMessage(GameObject go, string name, params object[] arguments)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call(c, name, arguments);
        }

        internal static void Awaken(GameObject go)
        {
            foreach (MonoBehaviour b in Components<MonoBehaviour>(All().Where(o => o == go || IsUnder(o, go))))
            {
                if (b.awoken || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static bool IsUnder(GameObject o, GameObject root)
        {
            for (Transform t = o.transform.parent; t != null; t = t.parent)
                if (t.gameObject == root) return true;
            return false;
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject source = GameObjectOf(original);
            GameObject copy = CloneTree(source, map);
            foreach (Object o in map.Values.ToArray()) Remap(o, map);
            copy.transform.parentTransform = null;
            copy.name = source.name + "(Clone)";
            roots.Add(copy);
            if (copy.activeInHierarchy) Awaken(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = (GameObject)source.Copy();
            go.components = new List<Component>();
            go.asset = false;
            go.kept = false;
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = (Component)c.Copy();
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                map[c] = copy;
                go.components.Add(copy);
            }
            go.transform.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
                go.transform.children.Add(CloneTree(child.gameObject, map).transform);
            return go;
        }

        // Fields that referred inside the original now refer to the copy.
        static void Remap(Object o, Dictionary<Object, Object> map)
        {
            for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) is Object value && map.TryGetValue(value, out Object copy))
                        f.SetValue(o, copy);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, routine = routine };
            if (Advance(r)) routines.Add(r);
            return new Coroutine();
        }

        static bool Advance(Routine r)
        {
            r.lastFrame = frame;
            try
            {
                if (!r.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
            // Only WaitForSecondsRealtime delays a routine; any other yielded value, a nested
            // coroutine or an AsyncOperation included, resumes it on the next frame, whereas Unity
            // waits for those to finish.
            r.wakeAt = r.routine.Current is WaitForSecondsRealtime w ? realtime + w.seconds - 1e-6 : realtime;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r) || r.lastFrame == frame || realtime < r.wakeAt) continue;
                // Only a destroyed owner drops a routine, so one whose object was deactivated
                // keeps running here, whereas Unity stops coroutines when their object becomes
                // inactive.
                if (r.owner.destroyed)
                {
                    routines.Remove(r);
                }
                else if (r.routine != null)
                {
                    if (!Advance(r)) routines.Remove(r);
                }
                else
                {
                    r.lastFrame = frame;
                    if (r.repeat > 0) r.wakeAt += r.repeat - 1e-6;
                    else routines.Remove(r);
                    Call(r.owner, r.method);
                }
            }
        }

        internal static void Frame()
        {
            frame++;
            realtime = frame * (double)FrameTime;
            // Time advances a fixed 1/60 s per frame, independent of the wall clock, so time and
            // realtime depend only on the frame count, whereas Unity measures real elapsed time.
            time += FrameTime * Time.timeScale;
            List<MonoBehaviour> behaviours = Components<MonoBehaviour>(All());
            foreach (MonoBehaviour b in behaviours)
                if (Alive(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
            // them zero or more times per frame on its own fixed timestep.
            foreach (MonoBehaviour b in behaviours)
                if (Alive(b)) Call(b, "FixedUpdate");
            Physics2D.Step();
            foreach (MonoBehaviour b in behaviours)
                if (Alive(b)) Call(b, "Update");
            // Clearing the key here means coroutines, Invokes and OnGUI in the same frame never
            // see it pressed, whereas Unity's GetKeyDown stays true for the whole frame.
            pressedKey = KeyCode.None;
            RunRoutines();
            foreach (Animation a in Components<Animation>(All()))
                if (a.isPlaying && a.endEvent != null && time >= a.startTime + a.length)
                {
                    a.startTime = time;
                    SendMessage(a.gameObject, a.endEvent);
                }
            guiLabels.Clear();
            foreach (MonoBehaviour b in behaviours)
                if (Alive(b)) Call(b, "OnGUI");
            foreach (MonoBehaviour b in behaviours)
                if (Alive(b) && b.GetComponent<Camera>() != null) Call(b, "OnPostRender");
            EndOfFrame();
        }

        static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

        internal static void EndOfFrame()
        {
            DestroyPending();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (GameObject root in roots.ToArray())
                    if (!root.kept) Kill(root);
                LoadScene(index);
                DestroyPending();
            }
        }

        internal static void LoadScene(int index)
        {
            loading = true;
            scenes[index]();
            loading = false;
            foreach (GameObject root in roots.ToArray())
                if (root.activeInHierarchy) Awaken(root);
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go) Kill(go);
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        static void Kill(GameObject go)
        {
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            else roots.Remove(go);
            // Destroyed objects and components get no OnDisable or OnDestroy call here, unlike in
            // Unity.
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static List<Collider2D> ActiveColliders() { return Components<Collider2D>(All()).Where(c => c.enabled).ToList(); }
        internal static List<Rigidbody2D> ActiveBodies() { return Components<Rigidbody2D>(All()); }
    }
}
