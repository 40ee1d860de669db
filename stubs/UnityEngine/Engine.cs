// Stand-in for the Unity 4 engine's player loop: the life cycle called by reflection, frames,
// coroutines, SendMessage, Instantiate's deep copy, Destroy at the end of the frame, trigger
// contacts and scene loading. The host (host/) builds the scenes and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitFor;
        internal double resumeTime;
        internal int lastFrame;
        internal bool done;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Engine
    {
        /// <summary>
        /// Each Step counts as exactly this long, unlike Unity, whose frame length follows the real
        /// clock.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        // What the host hands in: where printing goes, how a scene is built, where assets come from.
        public static TextWriter Output = Console.Out;
        public static Func<string, Action> SceneBuilder;
        public static Func<string, Object> AssetLoader;

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static bool creatingAssets;
        private static bool building;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly HashSet<long> contacts = new HashSet<long>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static string pendingLevel;

        public static bool QuitRequested { get; internal set; }
        public static string LoadedLevel { get; private set; }

        public static IList<GameObject> SceneObjects
        {
            get { return sceneObjects; }
        }

        /// <summary>Starts afresh: no scene, time 0, the given data folder, platform and seed.</summary>
        public static void Reset(string dataPath, bool android, int seed)
        {
            UnloadScene();
            Resources.cache.Clear();
            Time.Reset();
            Input.Reset();
            Random.seed = seed;
            Application.persistentDataPath = dataPath;
            Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
            PlayerPrefs.Load();
            QuitRequested = false;
            pendingLevel = null;
            LoadedLevel = null;
        }

        /// <summary>Unloads the current scene and builds the named one; an unknown name changes nothing.</summary>
        public static bool LoadLevel(string name)
        {
            Action build = SceneBuilder == null ? null : SceneBuilder(name);
            if (build == null)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            UnloadScene();
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            LoadedLevel = name;
            WakeUp(new List<Component>(components));
            return true;
        }

        // Every Awake, then every OnEnable, for components that are new to an active object.
        private static void WakeUp(List<Component> woken)
        {
            // Every Awake runs before any OnEnable, whereas Unity calls each script's OnEnable
            // right after that script's own Awake, so an OnEnable here can already see every
            // sibling awake.
            foreach (Component component in woken)
                Awake(component);
            foreach (Component component in woken)
                Enable(component);
        }

        private static void Awake(Component component)
        {
            if (Runnable(component) && !component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake", null);
            }
        }

        internal static void RequestLevel(string name)
        {
            pendingLevel = name;
        }

        private static void UnloadScene()
        {
            foreach (Component component in new List<Component>(components))
                Disable(component);
            foreach (GameObject go in sceneObjects)
            {
                go.destroyed = true;
                foreach (Component component in go.components)
                    component.destroyed = true;
            }
            // Components get OnDisable only; Unity also sends OnDestroy when a scene is unloaded,
            // which never happens here.
            sceneObjects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            contacts.Clear();
        }

        /// <summary>One frame of 1/60 s: Start, Update, coroutines, LateUpdate, triggers, destroys, level load.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            List<Component> snapshot = new List<Component>(components);
            foreach (Component component in snapshot)
            {
                if (Runnable(component) && IsEnabled(component) && component.awoken && !component.started)
                {
                    component.started = true;
                    Call(component, "Start", null);
                }
            }
            foreach (Component component in snapshot)
            {
                if (Runnable(component) && IsEnabled(component) && component.started)
                    Call(component, "Update", null);
            }
            ResumeCoroutines();
            foreach (Component component in snapshot)
            {
                if (Runnable(component) && IsEnabled(component) && component.started)
                    Call(component, "LateUpdate", null);
            }
            // Triggers are checked after LateUpdate here, whereas Unity runs physics and its
            // trigger messages before Update in each frame.
            TriggerContacts();
            DestroyPending();
            Input.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        /// <summary>The application goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (Component component in new List<Component>(components))
            {
                if (Runnable(component) && component is MonoBehaviour)
                    Call(component, "OnApplicationPause", paused);
            }
        }

        public static void SetKey(KeyCode key, bool held)
        {
            Input.SetKey(key, held);
        }

        public static void Tilt(float x)
        {
            Input.acceleration = new Vector3(x, 0, 0);
        }

        private static bool Runnable(Component component)
        {
            return Object.IsAlive(component) && component.gameObject != null && !component.gameObject.isAsset
                && component.gameObject.activeInHierarchy;
        }

        private static bool IsEnabled(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            return behaviour == null || behaviour.enabled;
        }

        internal static void Added(Component component)
        {
            if (component.gameObject.isAsset)
                return;
            components.Add(component);
            if (building)
                return;
            Awake(component);
            Enable(component);
        }

        private static void Enable(Component component)
        {
            if (Runnable(component) && component.awoken && IsEnabled(component) && !component.enableCalled)
            {
                component.enableCalled = true;
                Call(component, "OnEnable", null);
            }
        }

        private static void Disable(Component component)
        {
            if (component.enableCalled)
            {
                component.enableCalled = false;
                Call(component, "OnDisable", null);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (building || behaviour.gameObject == null || behaviour.gameObject.isAsset)
                return;
            if (behaviour.enabled)
                Enable(behaviour);
            else
                Disable(behaviour);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelf == value)
                return;
            List<GameObject> hierarchy = new List<GameObject>();
            Collect(go.transform, hierarchy);
            List<bool> before = hierarchy.ConvertAll(g => g.activeInHierarchy);
            go.SetActiveFlag(value);
            if (building || go.isAsset)
                return;
            for (int i = 0; i < hierarchy.Count; i++)
            {
                if (before[i] == hierarchy[i].activeInHierarchy)
                    continue;
                foreach (Component component in new List<Component>(hierarchy[i].components))
                {
                    if (value)
                    {
                        Awake(component);
                        Enable(component);
                    }
                    else
                    {
                        Disable(component);
                        StopCoroutines(component, null);
                    }
                }
            }
        }

        private static void Collect(Transform transform, List<GameObject> into)
        {
            into.Add(transform.gameObject);
            foreach (Transform child in transform.children)
                Collect(child, into);
        }

        // ---- Messages and reflection ----

        internal static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            string key = type.FullName + "." + name + (withValue ? "/1" : "/0");
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            MethodInfo none = null;
            MethodInfo one = null;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != name)
                        continue;
                    int count = method.GetParameters().Length;
                    if (count == 0 && none == null)
                        none = method;
                    else if (count == 1 && one == null)
                        one = method;
                }
                if (none != null || one != null)
                    break;
            }
            found = withValue ? (one ?? none) : (none ?? one);
            methods[key] = found;
            return found;
        }

        internal static object Invoke(Component target, MethodInfo method, object value)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                if (value == null || type.IsInstanceOfType(value))
                    args[0] = value == null && type.IsValueType ? Activator.CreateInstance(type) : value;
                else
                    args[0] = Convert.ChangeType(value, type);
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(inner).Throw();
                throw;
            }
        }

        // Calls a method by name as the engine does: one that returns IEnumerator starts as a
        // coroutine, an exception is logged and the frame goes on. False when there is no such method.
        private static bool Call(Component component, string name, object value)
        {
            MethodInfo method = FindMethod(component.GetType(), name, value != null);
            if (method == null)
                return false;
            try
            {
                IEnumerator routine = Invoke(component, method, value) as IEnumerator;
                if (routine != null && component is MonoBehaviour)
                    StartCoroutine((MonoBehaviour)component, routine, name);
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return true;
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (Object.IsAlive(go) && go.activeInHierarchy)
            {
                foreach (Component component in new List<Component>(go.components))
                {
                    if (component is MonoBehaviour && Object.IsAlive(component))
                        received |= Call(component, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            MoveNext(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Component owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner == (object)owner && (methodName == null || coroutine.methodName == methodName))
                    coroutine.done = true;
            }
        }

        private static void MoveNext(Coroutine coroutine)
        {
            coroutine.lastFrame = Time.frameCount;
            coroutine.waitFor = null;
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            object current = coroutine.routine.Current;
            coroutine.waitFor = current;
            WaitForSeconds wait = current as WaitForSeconds;
            if (wait != null)
                coroutine.resumeTime = Time.exactTime + wait.seconds;
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine coroutine in new List<Coroutine>(coroutines))
            {
                if (coroutine.done)
                    continue;
                if (!Runnable(coroutine.owner))
                {
                    coroutine.done = true;
                    continue;
                }
                if (coroutine.lastFrame == Time.frameCount || !Ready(coroutine))
                    continue;
                MoveNext(coroutine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(Coroutine coroutine)
        {
            if (coroutine.waitFor is WaitForSeconds)
                return Time.exactTime >= coroutine.resumeTime - 1e-9;
            Coroutine inner = coroutine.waitFor as Coroutine;
            if (inner != null)
                return inner.done;
            WWW www = coroutine.waitFor as WWW;
            if (www != null)
                return www.isDone;
            return true;
        }

        // ---- Instantiate and Destroy ----

        internal static Object Instantiate(Object original, Vector3? position)
        {
            if (ReferenceEquals(original, null))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            bool wasAssets = creatingAssets;
            building = true;
            creatingAssets = false;
            GameObject clone;
            try
            {
                clone = CloneHierarchy(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            finally
            {
                building = wasBuilding;
                creatingAssets = wasAssets;
            }
            clone.name = source.name + "(Clone)";
            if (position.HasValue)
                clone.transform.position = position.Value;
            if (!building)
            {
                List<Component> woken = new List<Component>();
                foreach (Object copy in map.Values)
                {
                    if (copy is Component && !(copy is Transform))
                        woken.Add((Component)copy);
                }
                WakeUp(woken);
            }
            return map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.SetActiveFlag(source.activeSelf);
            go.transform.SetParentKeepLocal(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                go.Attach(copy);
                components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneHierarchy(child.gameObject, go.transform, map);
            return go;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly)
                        continue;
                    // Every field except readonly ones is copied, including private,
                    // non-serialized ones, whereas Unity's Instantiate copies only serialized
                    // fields.
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        // A reference into the original hierarchy points at the copy's counterpart.
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Object mapped;
            if (obj != (object)null && map.TryGetValue(obj, out mapped))
                return mapped;
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // A List or other non-array container is handed over as the same instance, so the
            // clone and the original share it and its references are not remapped, whereas Unity
            // gives a serialized list its own copy.
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (Object.IsAlive(obj) && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        private static void DestroyPending()
        {
            List<Object> pending = new List<Object>(pendingDestroy);
            pendingDestroy.Clear();
            foreach (Object obj in pending)
            {
                if (!Object.IsAlive(obj))
                    continue;
                GameObject go = obj as GameObject;
                if (go == null)
                {
                    Component component = (Component)obj;
                    // Destroyed components get OnDisable but never the OnDestroy that Unity sends.
                    Disable(component);
                    StopCoroutines(component, null);
                    component.gameObject.components.Remove(component);
                    components.Remove(component);
                    component.destroyed = true;
                    continue;
                }
                List<GameObject> hierarchy = new List<GameObject>();
                Collect(go.transform, hierarchy);
                foreach (GameObject member in hierarchy)
                {
                    foreach (Component component in member.components)
                    {
                        Disable(component);
                        StopCoroutines(component, null);
                    }
                }
                go.transform.SetParentKeepLocal(null);
                foreach (GameObject member in hierarchy)
                {
                    member.destroyed = true;
                    foreach (Component component in member.components)
                    {
                        component.destroyed = true;
                        components.Remove(component);
                    }
                    sceneObjects.Remove(member);
                }
            }
        }

        // ---- Trigger contacts ----

        private static void TriggerContacts()
        {
            // Any two overlapping active colliders count, with no trigger flag or rigidbody needed
            // as in Unity, and depth is ignored; only OnTriggerEnter is ever sent, never
            // OnTriggerStay or OnTriggerExit.
            List<Collider> colliders = Physics.ActiveColliders();
            HashSet<long> now = new HashSet<long>();
            List<Collider[]> entered = new List<Collider[]>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (!Physics.Overlap(colliders[i], colliders[j]))
                        continue;
                    int a = colliders[i].id;
                    int b = colliders[j].id;
                    long key = ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b);
                    now.Add(key);
                    if (!contacts.Contains(key))
                        entered.Add(new Collider[] { colliders[i], colliders[j] });
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (Collider[] pair in entered)
            {
                if (Runnable(pair[0]) && Runnable(pair[1]))
                    SendTrigger(pair[0], pair[1]);
                if (Runnable(pair[0]) && Runnable(pair[1]))
                    SendTrigger(pair[1], pair[0]);
            }
        }

        private static void SendTrigger(Collider receiver, Collider other)
        {
            foreach (Component component in new List<Component>(receiver.gameObject.components))
            {
                if (component is MonoBehaviour && Object.IsAlive(component))
                    Call(component, "OnTriggerEnter", other);
            }
        }
    }
}
