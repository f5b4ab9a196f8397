// The stand-in's own class (not Unity's API): what the host does with the engine. It registers scene
// builders, marks prefabs, sets the data folder, presses keys, runs frames and resets everything for a test.
// It also runs the lifecycle as Unity does: a scene is built whole before any Awake; Start runs once before
// the first Update; then Update, coroutines, LateUpdate and end-of-frame; destruction and scene loads
// take effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        static readonly List<GameObject> s_Destroyed = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<FieldInfo, object> s_Statics = new Dictionary<FieldInfo, object>();
        static List<GameObject> s_Loading;
        static string s_PendingScene;

        /// <summary>
        /// The name of the loaded scene.
        /// </summary>
        public static string SceneName { get; private set; }

        /// <summary>
        /// True once the game has called Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// The errors the game's code threw, as Unity would log them.
        /// </summary>
        public static List<string> Errors { get; } = new List<string>();

        public static void AddScene(string name, Action build)
        {
            s_Scenes[name] = build;
        }

        /// <summary>
        /// Takes an object and its children out of the scene: it becomes an asset, kept across loads.
        /// </summary>
        public static T MakePrefab<T>(T root) where T : Object
        {
            GameObjectOf(root).m_IsAsset = true;
            s_Objects.RemoveAll(o => o.transform.root.gameObject.m_IsAsset);
            s_Loading?.RemoveAll(o => o.transform.root.gameObject.m_IsAsset);
            s_Behaviours.RemoveAll(b => b.transform.root.gameObject.m_IsAsset);
            return root;
        }

        public static void SetDataFolder(string folder)
        {
            Application.persistentDataPath = folder;
            PlayerPrefs.Load();
        }

        /// <summary>
        /// Holds the key down for the next frame.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Input.s_Down.Add(key);
        }

        /// <summary>
        /// Destroys every object and puts the engine, the service stand-ins and the static fields of the
        /// given game assemblies back as they were at the first reset.
        /// </summary>
        public static void Reset(params Assembly[] game)
        {
            foreach (GameObject go in s_Objects) MarkDestroyed(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Routines.Clear();
            s_Destroyed.Clear();
            s_Scenes.Clear();
            s_Loading = null;
            s_PendingScene = null;
            SceneName = null;
            QuitRequested = false;
            Errors.Clear();
            Time.Reset();
            Input.s_Down.Clear();
            Random.InitState(Environment.TickCount);
            PlayerPrefs.Clear();
            Store.Reset();
            foreach (Assembly a in game)
            {
                foreach (Type t in a.GetTypes())
                {
                    if (t.IsGenericTypeDefinition) continue;
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsLiteral || f.IsInitOnly) continue;
                        if (s_Statics.TryGetValue(f, out object v)) f.SetValue(null, v);
                        else s_Statics[f] = f.GetValue(null);
                    }
                }
            }
        }

        /// <summary>
        /// Runs one frame of 1/60 s.
        /// </summary>
        public static void Frame()
        {
            Time.Advance();
            StartAll();
            SendAll("Update");
            Resume(w => w == null || (w is WaitForSecondsRealtime r ? Time.unscaledTime >= r.m_Seconds : w is WaitForSeconds s && Time.time >= s.m_Seconds));
            SendAll("LateUpdate");
            Resume(w => w is WaitForEndOfFrame);

            foreach (GameObject go in s_Destroyed) Remove(go);
            s_Destroyed.Clear();

            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                Load(scene);
                StartAll();
            }
            Input.s_Down.Clear();
        }

        /// <summary>
        /// Start for each behaviour that has none yet, before its first Update and before the frame is shown.
        /// </summary>
        static void StartAll()
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started && b.m_Awoken && Alive(b))
                {
                    b.m_Started = true;
                    b.Send("Start");
                }
            }
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && Alive(b)) b.Send(message);
            }
        }

        static bool Alive(MonoBehaviour b)
        {
            return !b.m_Destroyed && b.gameObject.activeInHierarchy;
        }

        internal static void LoadScene(string name)
        {
            if (!s_Scenes.ContainsKey(name))
            {
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            }
            s_PendingScene = name;
        }

        static void Load(string name)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.transform.root.gameObject.m_DontDestroy)
                {
                    MarkDestroyed(go);
                    Remove(go);
                }
            }
            SceneName = name;
            s_Loading = new List<GameObject>();
            s_Scenes[name]();
            List<GameObject> built = s_Loading;
            s_Loading = null;
            foreach (GameObject go in built)
            {
                if (go.transform.parent == null) Awaken(go);
            }
        }

        internal static void AddToScene(GameObject go)
        {
            s_Objects.Add(go);
            s_Loading?.Add(go);
        }

        /// <summary>
        /// The scene's active objects, each before its children.
        /// </summary>
        public static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in s_Objects)
            {
                if (go.transform.parent == null) AddActive(go, list);
            }
            return list;
        }

        static void AddActive(GameObject go, List<GameObject> list)
        {
            if (!go.activeInHierarchy) return;
            list.Add(go);
            foreach (Transform child in go.transform.m_Children) AddActive(child.gameObject, list);
        }

        internal static List<GameObject> SceneObjects()
        {
            return s_Objects;
        }

        /// <summary>
        /// The object itself, or the one a component is on.
        /// </summary>
        internal static GameObject GameObjectOf(Object o)
        {
            return o is Component c ? c.gameObject : (GameObject)o;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && !c.gameObject.m_IsAsset)
            {
                s_Behaviours.Add(b);
                if (s_Loading == null && c.gameObject.activeInHierarchy) Awaken(b);
            }
        }

        /// <summary>
        /// Awake (the first time) and OnEnable for every active behaviour in the object and its children.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            if (s_Loading != null || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour b) Awaken(b);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        static void Awaken(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                b.Send("Awake");
            }
            if (Alive(b)) b.Send("OnEnable");
        }

        internal static void Deactivated()
        {
            s_Routines.RemoveAll(r => !Alive(r.m_Owner));
        }

        internal static MethodInfo Message(Type type, string name)
        {
            if (!s_Messages.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Messages[(type, name)] = m;
            }
            return m;
        }

        /// <summary>
        /// Runs the game's code; what it throws is logged, as Unity does, and the frame goes on.
        /// </summary>
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string error = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
                Errors.Add(error);
                Console.WriteLine(error);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Routines.Add(c);
            Step(c);
            return c;
        }

        static void Resume(Func<object, bool> ready)
        {
            foreach (Coroutine c in s_Routines.ToArray())
            {
                if (!Alive(c.m_Owner)) s_Routines.Remove(c);
                else if (ready(c.m_Wait)) Step(c);
            }
        }

        static void Step(Coroutine c)
        {
            bool more = false;
            Call(() => more = c.m_Routine.MoveNext());
            if (!more)
            {
                s_Routines.Remove(c);
                return;
            }
            object wait = c.m_Routine.Current;
            if (wait is WaitForSecondsRealtime r) wait = new WaitForSecondsRealtime(Time.unscaledTime + r.m_Seconds);
            else if (wait is WaitForSeconds s) wait = new WaitForSeconds(Time.time + s.m_Seconds);
            c.m_Wait = wait;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                MarkDestroyed(go);
                s_Destroyed.Add(go);
            }
            else if (obj is Component c)
            {
                // Unlike Unity, which destroys after the current update loop, a component is taken
                // off its object at once; only GameObjects wait until the frame ends.
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else if (!ReferenceEquals(obj, null))
            {
                obj.m_Destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.transform.m_Children) MarkDestroyed(child.gameObject);
        }

        static void Remove(GameObject go)
        {
            go.transform.SetParent(null, false);
            var stack = new Stack<GameObject>();
            stack.Push(go);
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                s_Objects.Remove(g);
                foreach (Component c in g.m_Components)
                {
                    if (c is MonoBehaviour b) s_Behaviours.Remove(b);
                }
                foreach (Transform child in g.transform.m_Children) stack.Push(child.gameObject);
            }
        }

        /// <summary>
        /// Copies an object with its children and components; fields that point inside the original point
        /// inside the copy. The copy is in the scene, and awake at once when active.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is GameObject g) AddToScene(g);
                else if (pair.Value is MonoBehaviour b) s_Behaviours.Add(b);
            }
            Awaken(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(map.Count > 0 ? source.name : source.name + "(Clone)", false);
            go.tag = source.tag;
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                Component n;
                if (c is Transform)
                {
                    if (c.GetType() != typeof(Transform)) go.AddComponent(c.GetType());
                    n = go.transform;
                    n.transform.localPosition = c.transform.localPosition;
                    n.transform.localRotation = c.transform.localRotation;
                    n.transform.localScale = c.transform.localScale;
                }
                else
                {
                    n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.m_GameObject = go;
                    go.m_Components.Add(n);
                }
                map[c] = n;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                Clone(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                // Copies every instance field, private and non-serialized ones too, where Unity's
                // Instantiate copies only serialized fields and leaves the rest at their initial
                // values.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    else if (v is Array a)
                    {
                        a = (Array)a.Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            if (a.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) a.SetValue(me, i);
                        }
                        v = a;
                    }
                    f.SetValue(to, v);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = 0;
            timeScale = 1;
        }

        internal static void Advance()
        {
            // Every frame lasts exactly 1/60 s times timeScale, where Unity measures the real
            // frame time; unscaledTime likewise steps by exactly 1/60 s.
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += Engine.FrameTime;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these two keys have names here, with the same numbers as Unity's, whose KeyCode has
        /// many more.
        /// </summary>
        Escape = 27,
        Mouse0 = 323
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Down.Contains(KeyCode.Mouse0 + button);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 × 1280 portrait size, where Unity reports the real display.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = ".";
        /// <summary>
        /// Always false and always Android, whatever machine runs the code.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void Quit()
        {
            // Unlike in Unity, nothing closes: the call logs and sets QuitRequested, and the host
            // stops running frames.
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to the console instead of Unity's log.
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
