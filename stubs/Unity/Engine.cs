// Stand-in for the Unity engine (UnityEngine): its objects, components, transforms, life cycle,
// coroutines and scene loading, and the host's side of the player (Engine): data folders, scene
// builders, frames, keys, clipboard and reset. Not the engine's code: written from the calls that
// the scripts in src/ make. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each object registers itself on construction, and Frame drives the loop: it runs queued
    /// scene loads, then Start, Update, coroutine steps and LateUpdate, then destroys the queued
    /// objects. While the Building counter is above zero, Wake does nothing, so Awake waits until a
    /// scene builder or Instantiate has assembled the whole tree; the roots are then woken
    /// downward. Lifecycle methods are found by name through reflection, and their exceptions are
    /// logged.
    /// </summary>
    public class Object
    {
        internal readonly int Id;
        internal bool Destroyed;
        public string name;

        public Object()
        {
            Id = ++Engine.LastId;
            Engine.Registry[Id] = this;
        }

        static bool Alive(Object o)
        {
            return !(o is null) && !o.Destroyed;
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !Alive(this);
        }

        public override int GetHashCode()
        {
            return Id;
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.ToDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).Kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Objects)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found)
                {
                    return found;
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.Building++;
            try
            {
                GameObject copy = Engine.Copy(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        // Unity's clone also carries private fields marked [SerializeField]; here
                        // only public fields reach the copy.
                        Engine.CopyFields(pair.Key, pair.Value, map);
                    }
                }
                copy.name = source.name + "(Clone)";
                // The rotation argument is ignored here, while Unity applies it to the clone.
                copy.transform.position = position;
            }
            finally
            {
                Engine.Building--;
            }
            Engine.Wake((GameObject)map[source]);
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, so casts to RectTransform never fail, while
            // Unity's new GameObject gets a plain Transform.
            Attach(new RectTransform());
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            // No OnEnable or OnDisable is ever called here, while Unity calls them when SetActive
            // changes the state.
            if (value)
            {
                Engine.Wake(this);
            }
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }

        // Public fields start as the engine's loader makes them: empty lists, arrays, strings and
        // [Serializable] classes.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Engine.Fill(component);
            Engine.Wake(this);
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            Components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public Vector3 position
        {
            // The position is the sum of the local offsets up the chain, without the parent
            // rotation and scale that Unity applies: a parent at (10,0,0) with a child at local
            // (1,2,0) gives (11,2,0).
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            // Only direct children with an exact name match are found, while Unity's
            // Transform.Find also takes a slash-separated path.
            return children.FirstOrDefault(c => c.gameObject.name == n);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void SetSiblingIndex(int index)
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Unity offsets the rect by the pivot (a centred pivot gives x = -width/2), while here x
        /// and y are 0.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal int Frame;
        internal double Until;
    }

    /// <summary>
    /// The host's side of the player: what a phone's engine does around the scripts.
    /// </summary>
    public static class Engine
    {
        public const float DeltaTime = 0.05f;
        public static string Clipboard;

        internal static int LastId;
        internal static int Building;
        internal static readonly Dictionary<int, Object> Registry = new Dictionary<int, Object>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> ToDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<(string Name, bool Additive)> Loads = new List<(string, bool)>();
        static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static double time;
        static int frame;

        public static IEnumerable<GameObject> Live => Objects;

        public static void Setup(string persistentDataPath, string dataPath)
        {
            Application.persistentDataPath = persistentDataPath;
            Application.dataPath = dataPath;
            System.IO.Directory.CreateDirectory(persistentDataPath);
            System.IO.Directory.CreateDirectory(dataPath);
            PlayerPrefs.Load();
        }

        public static void Register(string scene, Action build)
        {
            Scenes[scene] = build;
        }

        public static void Press(KeyCode key)
        {
            Keys.Add(key);
        }

        public static void Run(float seconds)
        {
            for (double end = time + seconds - 1e-6; time < end;)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            time += DeltaTime;
            List<(string Name, bool Additive)> loads = Loads.ToList();
            Loads.Clear();
            foreach ((string name, bool additive) in loads)
            {
                LoadNow(name, additive);
            }
            Each("Start");
            Each("Update");
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (!c.Owner || !c.Owner.gameObject.activeInHierarchy)
                {
                    Coroutines.Remove(c);
                }
                else if (c.Frame < frame && Ready(c) && !Step(c))
                {
                    Coroutines.Remove(c);
                }
            }
            Each("LateUpdate");
            foreach (Object o in ToDestroy.ToList())
            {
                Kill(o);
            }
            ToDestroy.Clear();
            Keys.Clear();
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects.ToList())
            {
                Kill(go);
            }
            Registry.Clear();
            ToDestroy.Clear();
            Coroutines.Clear();
            Loads.Clear();
            Keys.Clear();
            PlayerPrefs.Strings.Clear();
            PlayerPrefs.Ints.Clear();
            Mopsicus.Plugins.MobileInput.Clear();
            Clipboard = null;
            time = 0;
            frame = 0;
        }

        internal static void Load(string name, bool additive)
        {
            Loads.Add((name, additive));
        }

        static void LoadNow(string name, bool additive)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in Objects.Where(o => o.transform.parent is null && !o.Kept).ToList())
                {
                    Kill(go);
                }
            }
            Building++;
            try
            {
                build();
            }
            finally
            {
                Building--;
            }
            foreach (GameObject go in Objects.Where(o => o.transform.parent is null).ToList())
            {
                Wake(go);
            }
        }

        // Awake once, when the object is first active in the hierarchy.
        internal static void Wake(GameObject go)
        {
            if (Building > 0 || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour mb in go.Components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.Awoken && mb)
                {
                    mb.Awoken = true;
                    Call(mb, "Awake");
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Wake(go.transform.GetChild(i).gameObject);
            }
        }

        static void Each(string method)
        {
            foreach (GameObject go in Objects.ToList())
            {
                foreach (MonoBehaviour mb in go.Components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb || !mb.enabled || !go.activeInHierarchy || !mb.Awoken)
                    {
                        continue;
                    }
                    if (method == "Start")
                    {
                        if (!mb.Started)
                        {
                            mb.Started = true;
                            Call(mb, method);
                        }
                    }
                    else if (mb.Started)
                    {
                        Call(mb, method);
                    }
                }
            }
        }

        static void Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                // A callback declared as IEnumerator has its iterator made and dropped unrun,
                // while Unity starts such a Start as a coroutine.
                m?.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        internal static void Log(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Routine = routine };
            if (Step(c))
            {
                Coroutines.Add(c);
            }
            return c;
        }

        // A stopped coroutine loses its owner, and the next frame drops it.
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in Coroutines.Where(running => running.Owner == owner))
            {
                c.Owner = null;
            }
        }

        // Runs the coroutine to its next yield; false once it has ended.
        static bool Step(Coroutine c)
        {
            c.Frame = frame;
            try
            {
                if (!c.Routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Log(e);
                return false;
            }
            if (c.Routine.Current is WaitForSeconds wait)
            {
                c.Until = time + wait.Seconds - 1e-6;
            }
            return true;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.Routine.Current)
            {
                case WaitForSeconds _:
                    return time >= c.Until;
                case AsyncOperation op:
                    // This blocks the host thread for up to DeltaTime of real time each frame
                    // while it waits for the task; Unity never blocks on an operation.
                    return op.Task.Wait(TimeSpan.FromSeconds(DeltaTime));
                default:
                    // Any other yield, such as a nested IEnumerator or Coroutine, resumes on the
                    // next frame, while Unity waits for the nested routine to end.
                    return true;
            }
        }

        // OnDestroy is called once on a script that has woken.
        static void End(MonoBehaviour script)
        {
            if (script.Awoken && !script.Destroyed)
            {
                Call(script, "OnDestroy");
            }
        }

        static void Kill(Object o)
        {
            if (o is MonoBehaviour script)
            {
                End(script);
            }
            o.Destroyed = true;
            if (o is GameObject go)
            {
                for (int i = go.transform.childCount - 1; i >= 0; i--)
                {
                    Kill(go.transform.GetChild(i).gameObject);
                }
                go.Components.OfType<MonoBehaviour>().ToList().ForEach(End);
                go.Components.ForEach(c => c.Destroyed = true);
                go.transform.SetParent(null, false);
                Objects.Remove(go);
            }
            else if (o is Component c)
            {
                c.gameObject.Components.Remove(c);
            }
        }

        internal static void Fill(object target)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string))
                {
                    value = "";
                }
                else if (t.IsArray)
                {
                    value = Array.CreateInstance(t.GetElementType(), 0);
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    value = Activator.CreateInstance(t);
                    Fill(value);
                }
                if (value != null && f.GetValue(target) == null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        internal static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.Components.Skip(1))
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                Copy(source.transform.GetChild(i).gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Copies the public fields, pointing every reference to a part of the original at the copy's
        // part.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                f.SetValue(to, Map(f.GetValue(from), map));
            }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case string _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    Array arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(Map(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(Map(item, map));
                    }
                    return listCopy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
