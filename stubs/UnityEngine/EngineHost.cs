// The host side of the engine stand-in; not a Unity class. It steps frames (Awake, OnEnable, Start,
// FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, destruction, scene loads),
// keeps the registered scene and prefab builders, copies objects for Instantiate and holds the
// settings a host sets: paths, input, where messages go.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static string DataPath = AppContext.BaseDirectory;
        public static string PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;
        /// <summary>What Application.internetReachability reports (the host's network switch).</summary>
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> LoadedScenes = new List<string>();
        /// <summary>The project's layer names (Unity's tag and layer settings); the host adds its own.</summary>
        public static readonly string[] LayerNames = new string[32];

        internal sealed class Invocation
        {
            internal readonly string method;
            internal readonly float repeat;
            internal float at;

            internal Invocation(string method, float delay, float repeat)
            {
                this.method = method;
                this.repeat = repeat;
                at = Time.time + delay;
            }
        }

        sealed class PendingLoad
        {
            internal string name;
            internal bool additive;
            internal AsyncOperation operation;
        }

        static readonly List<GameObject> objects = new List<GameObject>();

        static EngineHost()
        {
            LayerNames[0] = "Default";
            LayerNames[1] = "TransparentFX";
            LayerNames[2] = "Ignore Raycast";
            LayerNames[4] = "Water";
            LayerNames[5] = "UI";
        }
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<string, GameObject>> prefabFolders = new Dictionary<string, Func<string, GameObject>>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<Action> nextFrame = new List<Action>();
        static int building, assetMode;
        static float fixedClock;

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

        public static void Print(string line) { if (Output != null) Output(line); }

        // ---- settings a host makes -------------------------------------------------------------

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Builds the prefabs of a resource folder ("" for any path no other folder takes).</summary>
        public static void RegisterPrefabs(string folder, Func<string, GameObject> builder) { prefabFolders[folder] = builder; }

        public static void SetKey(string name, bool down)
        {
            if (down) Input.held.Add(name.ToLowerInvariant());
            else Input.held.Remove(name.ToLowerInvariant());
        }

        public static void SetAcceleration(Vector3 value) { Input.acceleration = value; }

        /// <summary>A new world: every object is destroyed, pending work and cached resources are
        /// dropped, time starts again and PlayerPrefs are read anew from their file. Registered
        /// builders stay.</summary>
        public static void Reset()
        {
            // As at quit, every object is disabled and destroyed.
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform == null) DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            pendingAwake.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            nextFrame.Clear();
            resources.Clear();
            LoadedScenes.Clear();
            Errors.Clear();
            Input.held.Clear();
            Input.BeginFrame();
            Input.EndFrame();
            Input.acceleration = Vector3.zero;
            Physics.Reset();
            building = assetMode = 0;
            fixedClock = 0f;
            Time.timeScale = 1f;
            Time.time = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Application.loadedLevelName = "";
            QuitRequested = false;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.Reload();
        }

        /// <summary>Runs an action at the start of the next frame (a service's answer arriving).</summary>
        public static void NextFrame(Action action) { nextFrame.Add(action); }

        // ---- frames ----------------------------------------------------------------------------

        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;
            Input.BeginFrame();

            Action[] calls = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action call in calls)
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    IEnumerator routine = Call(mb, "Start", null) as IEnumerator;
                    if (routine != null) StartCoroutine(mb, routine);
                }
            }

            fixedClock += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && fixedClock >= Time.fixedDeltaTime)
            {
                fixedClock -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step();
            }

            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(false);
            CallAll("LateUpdate");
            ResumeCoroutines(true);
            RunDestroys();
            RunSceneLoads();
            Input.EndFrame();
        }

        public static void RunFrames(int count, float dt = 1f / 60f)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Step(dt);
        }

        public static void RunSeconds(float seconds, float dt = 1f / 60f)
        {
            RunFrames((int)Math.Ceiling(seconds / dt - 1e-4), dt);
        }

        /// <summary>Sends an application event (OnApplicationPause, OnApplicationFocus,
        /// OnApplicationQuit) to every active behaviour.</summary>
        public static void SendToAll(string method, object arg = null)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.isActiveAndEnabled && !mb.destroyed) Call(mb, method, arg);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(go => go.components.ToArray()).OfType<MonoBehaviour>();
        }

        public static IEnumerable<Component> ActiveComponents(Type type)
        {
            return Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components)
                .Where(c => !c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled));
        }

        public static IEnumerable<T> ActiveComponents<T>() { return ActiveComponents(typeof(T)).Cast<T>(); }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, method, null);
            }
        }

        // ---- calls by name ---------------------------------------------------------------------

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + ":" + withArg;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? candidates.FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        static object Call(object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, arg != null);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg ?? Default(m.GetParameters()[0].ParameterType) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        /// <summary>Calls a method by name, any visibility, with no argument or one (SendMessage).</summary>
        internal static object CallByName(object target, string name, object arg) { return Call(target, name, arg); }

        static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        /// <summary>An exception in a script is reported and the frame goes on, as in Unity.</summary>
        public static void Report(Exception e)
        {
            Errors.Add(e.ToString());
            Print(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        // ---- life cycle ------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            if (assetMode > 0) go.isAsset = true;
            else objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (!(c is MonoBehaviour || c is AudioSource) || c.holder.isAsset) return;
            if (building > 0) pendingAwake.Add(b);
            else if (c.holder.activeInHierarchy) Wake(b);
        }

        /// <summary>Awake and OnEnable of a script; an AudioSource with playOnAwake plays its clip.</summary>
        static void Wake(Behaviour b)
        {
            AudioSource audio = b as AudioSource;
            if (audio != null)
            {
                if (audio.playOnAwake && audio.enabled && audio.clip != null) audio.Play();
                return;
            }
            MonoBehaviour mb = (MonoBehaviour)b;
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabledFlag && !mb.destroyed && mb.holder.activeInHierarchy) Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) return;
            mb.onEnableCalled = true;
            Call(mb, "OnEnable", null);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable", null);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            foreach (GameObject g in Subtree(go).ToArray())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (nowActive && g.activeInHierarchy)
                    {
                        if (!mb.awoken) { if (building == 0) Wake(mb); }
                        else if (mb.enabledFlag) Enable(mb);
                    }
                    else if (!nowActive && mb.awoken)
                    {
                        Disable(mb);
                        StopCoroutines(mb, c => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || !mb.holder.activeInHierarchy) return;
            if (mb.enabledFlag) Enable(mb);
            else Disable(mb);
        }

        static void BeginBuild() { building++; }

        static void EndBuild()
        {
            if (--building > 0) return;
            Behaviour[] woken = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Behaviour b in woken)
            {
                if (!b.destroyed && b.holder.activeInHierarchy) Wake(b);
            }
        }

        // ---- coroutines and Invoke -------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { behaviour = owner, routine = routine };
            coroutines.Add(c);
            owner.coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            object y = c.routine.Current;
            c.waitFor = y;
            c.waitFrame = Time.frameCount;
            WaitForSeconds seconds = y as WaitForSeconds;
            if (seconds != null) c.waitUntil = Time.time + seconds.seconds;
            IEnumerator nested = y as IEnumerator;
            if (nested != null && !(y is CustomYieldInstruction)) c.waitFor = StartCoroutine(c.behaviour, nested);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            c.behaviour.coroutines.Remove(c);
            foreach (Coroutine parent in coroutines.Where(p => p.waitFor == c).ToArray()) Advance(parent);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.waitFor;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (y is WaitForSeconds) return Time.time >= c.waitUntil;
            Coroutine child = y as Coroutine;
            if (child != null) return child.done;
            AsyncOperation op = y as AsyncOperation;
            if (op != null) return op.isDone;
            CustomYieldInstruction custom = y as CustomYieldInstruction;
            if (custom != null) return !custom.keepWaiting;
            // Any other yielded object resumes in the next frame after Update. That includes
            // WaitForFixedUpdate, which Unity instead resumes after the next fixed step.
            return Time.frameCount > c.waitFrame;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && !c.behaviour.destroyed && Ready(c, endOfFrame)) Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in owner.coroutines.Where(which).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
                owner.coroutines.Remove(c);
            }
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                foreach (Invocation i in mb.invokes.ToArray())
                {
                    if (mb.destroyed || Time.time < i.at || !mb.invokes.Contains(i)) continue;
                    if (i.repeat > 0f) i.at += i.repeat;
                    else mb.invokes.Remove(i);
                    Call(mb, i.method, null);
                }
            }
        }

        // ---- destruction -----------------------------------------------------------------------

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : -1f));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> p in pendingDestroy.ToArray())
            {
                if (p.Value > Time.time) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Transform t = obj as Transform;
            if (t != null) go = t.gameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                DestroyComponent(comp);
                comp.holder.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken && !mb.destroyed)
            {
                Disable(mb);
                StopCoroutines(mb, x => true);
                Call(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // ---- scenes ----------------------------------------------------------------------------

        internal static AsyncOperation QueueSceneLoad(string name, bool additive)
        {
            PendingLoad load = new PendingLoad { name = name, additive = additive, operation = new AsyncOperation() };
            pendingLoads.Add(load);
            return load.operation;
        }

        static void RunSceneLoads()
        {
            while (pendingLoads.Count > 0)
            {
                PendingLoad load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                if (!load.additive)
                {
                    foreach (GameObject go in objects.ToArray())
                    {
                        if (!go.destroyed && go.transform.parentTransform == null && !go.keptOnLoad) DestroyNow(go);
                    }
                    LoadedScenes.Clear();
                    Application.loadedLevelName = load.name;
                }
                Action builder;
                // An unregistered name still loads an empty scene here. For a non-additive load,
                // the objects of the old scene have already been destroyed by this point. Unity
                // instead logs an error for a scene that is not in the build and loads nothing.
                if (!scenes.TryGetValue(load.name, out builder)) Print("scene '" + load.name + "' is not registered: loaded empty");
                BeginBuild();
                try
                {
                    if (builder != null) builder();
                }
                catch (Exception e)
                {
                    Report(e);
                }
                LoadedScenes.Add(load.name);
                Print("scene loaded: " + load.name + (load.additive ? " (additive)" : ""));
                EndBuild();
                load.operation.isDone = true;
            }
        }

        /// <summary>Loads a scene at once, as at the start of the game.</summary>
        public static void LoadScene(string name)
        {
            QueueSceneLoad(name, false);
            RunSceneLoads();
        }

        // ---- resources and prefabs -------------------------------------------------------------

        /// <summary>Runs a builder whose objects are an asset: kept out of the scene and never awoken.</summary>
        public static GameObject BuildAsset(Func<GameObject> builder)
        {
            assetMode++;
            try
            {
                return builder();
            }
            finally
            {
                assetMode--;
            }
        }

        internal static Object LoadResource(string path, Type type)
        {
            Object asset;
            if (!resources.TryGetValue(path, out asset) || asset.destroyed)
            {
                asset = ReadText(path);
                if (asset == null)
                {
                    string folder = prefabFolders.Keys.Where(f => f == "" || path.StartsWith(f + "/") || path == f)
                        .OrderByDescending(f => f.Length).FirstOrDefault();
                    if (folder != null) asset = BuildAsset(() => prefabFolders[folder](path));
                }
                if (asset != null) resources[path] = asset;
            }
            if (asset != null && type.IsInstanceOfType(asset)) return asset;
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (type == typeof(TextAsset)) return null;
            // Missing art: a blank placeholder of the asked type.
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object blank;
            if (type == typeof(Object) || type == typeof(GameObject)) blank = BuildAsset(() => new GameObject(name));
            else if (typeof(Component).IsAssignableFrom(type)) blank = BuildAsset(() => new GameObject(name, type)).GetComponent(type);
            else blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        static TextAsset ReadText(string path)
        {
            // Only these four extensions are found as text assets. Unity also reads others, such
            // as .xml, .html and .yaml, as TextAsset.
            foreach (string ext in new[] { ".csv", ".txt", ".json", ".bytes" })
            {
                string file = Path.Combine(DataPath, "Resources", path + ext);
                if (File.Exists(file))
                {
                    byte[] bytes = File.ReadAllBytes(file);
                    return new TextAsset { name = Path.GetFileName(path), bytes = bytes, text = System.Text.Encoding.UTF8.GetString(bytes) };
                }
            }
            return null;
        }

        // ---- Instantiate -----------------------------------------------------------------------

        internal static Transform TransformOf(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null) return go.transform;
            Component c = o as Component;
            return c == null ? null : c.transform;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null) return original.ShallowCopy();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BeginBuild();
            GameObject copy;
            try
            {
                copy = CopyNode(source, parent, map, true);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                }
                copy.name = source.name + "(Clone)";
            }
            finally
            {
                EndBuild();
            }
            return map[original];
        }

        static GameObject CopyNode(GameObject src, Transform parent, Dictionary<Object, Object> map, bool root)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeFlag = src.activeFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            bool world = root && parent == null;
            t.localPosition = world ? src.transform.position : src.transform.localPosition;
            t.localRotation = world ? src.transform.rotation : src.transform.localRotation;
            t.localScale = src.transform.localScale;
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.holder = go;
                go.components.Add(n);
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)n).enabledFlag = b.enabledFlag;
                map[c] = n;
                ComponentAdded(n);
            }
            foreach (Transform child in src.transform.children.ToArray()) CopyNode(child.gameObject, t, map, false);
            return go;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields.</summary>
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields that Unity does not serialize are skipped: non-public fields without
                    // SerializeField, fields marked NonSerialized and readonly fields. In the copy
                    // they keep whatever the constructor gave them.
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    object v = f.GetValue(src);
                    if (Copyable(f.FieldType, v)) f.SetValue(dst, MapValue(v, map));
                }
            }
        }

        static bool Copyable(Type type, object v)
        {
            // Any array is taken, including multi-dimensional and jagged ones, which Unity does
            // not serialize and so leaves at their initial values in a copy.
            if (v == null || type.IsValueType || v is string || v is Object || v is Array) return true;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return type.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable);
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array a = v as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length && a.Rank == 1; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            ICloneable cloneable = v as ICloneable;
            // An instance of a [Serializable] class that does not implement ICloneable is returned
            // as the same reference, including inside lists. The original and the copy then share
            // it, whereas Unity's Instantiate gives the copy its own instance.
            if (cloneable != null && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is string)) return cloneable.Clone();
            IList list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            return v;
        }
    }
}
