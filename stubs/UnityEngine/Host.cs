// Stand-in for the Unity engine's player loop: scenes, frames, messages, Invoke, coroutines, input and mouse events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;
        public static TextWriter Output = Console.Out;
        public static float time;
        public static bool quit;
        internal static string sceneName;
        internal static string pendingScene;
        internal static bool building;

        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static List<GameObject> objects = new List<GameObject>();
        static List<GameObject> outOfScene = new List<GameObject>();
        static List<Timed> invokes = new List<Timed>();
        static List<Timed> coroutines = new List<Timed>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int frame;
        static GameObject mouseTarget;
        static bool mouseHeld;

        class Timed
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due;
            public bool endOfFrame;
            public int frame;
        }

        public static void AddScene(string name, Action build) { builders[name] = build; }

        // Forgets every object and timer and reads PlayerPrefs again, as a fresh start of the game does.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            outOfScene.Clear();
            invokes.Clear();
            coroutines.Clear();
            time = 0;
            quit = false;
            sceneName = null;
            pendingScene = null;
            mouseTarget = null;
            mouseHeld = false;
            Input.mousePosition = Vector3.zero;
            Input.keys.Clear();
            Input.held = Input.down = Input.up = false;
            // The random generator is seeded with 0 on every reset, so runs repeat exactly; Unity
            // seeds it with a varying value when the game starts.
            Random.InitState(0);
            PlayerPrefs.Reload();
            Debug.unityLogger.logEnabled = true;
        }

        public static void Start(string firstScene)
        {
            Reset();
            Load(firstScene);
        }

        // A prefab: an object tree kept out of the scene, found by nothing but its holders.
        public static void KeepOutOfScene(GameObject prefab)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(prefab, tree);
            foreach (GameObject go in tree)
                objects.Remove(go);
            outOfScene.AddRange(tree);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.destroyed).ToArray();
        }

        internal static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, into);
        }

        public static void SetMouse(Vector3 position, bool held)
        {
            Input.mousePosition = position;
            mouseHeld = held;
        }

        public static void PressKey(KeyCode key) { Input.keys.Add(key); }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !quit; i++)
                Frame();
        }

        public static void Frame()
        {
            Input.down = mouseHeld && !Input.held;
            Input.up = !mouseHeld && Input.held;
            Input.held = mouseHeld;
            time += FrameTime;
            frame++;

            foreach (MonoBehaviour mb in Live())
                if (!mb.started)
                    StartBehaviour(mb);

            if (Input.down)
            {
                Collider hit = ColliderAt(Input.mousePosition, float.NegativeInfinity);
                mouseTarget = hit == null ? null : hit.gameObject;
                if (mouseTarget != null)
                    SendMessage(mouseTarget, "OnMouseDown", null, false, false);
            }
            if (Input.up && mouseTarget != null)
            {
                GameObject target = mouseTarget;
                mouseTarget = null;
                SendMessage(target, "OnMouseUp", null, false, false);
            }

            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started)
                    StartBehaviour(mb);
                Call(mb, "Update");
            }

            foreach (Timed invoke in invokes.Where(i => i.due <= time + 1e-4f).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.owner != null)
                    Call(invoke.owner, invoke.method);
            }
            Resume(false);

            foreach (GameObject go in SceneObjects())
                foreach (Animator animator in go.components.OfType<Animator>().ToArray())
                    if (animator.enabled && go.activeInHierarchy)
                        animator.Tick(FrameTime);

            Resume(true);
            Input.keys.Clear();

            foreach (GameObject go in objects.Where(g => g.pendingDestroy).ToArray())
                DestroyNow(go);

            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                Load(next);
            }
        }

        static void Load(string name)
        {
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                Debug.LogError("scene " + name + " is not built by this example");
                return;
            }
            foreach (GameObject go in objects.Where(g => g.transform.parentTransform == null && !g.keptOnLoad).ToArray())
                DestroyNow(go);
            sceneName = name;
            Output.WriteLine("scene: " + name);
            int first = objects.Count;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(first).ToArray())
                if (go.activeInHierarchy && !go.destroyed)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                        Wake(mb);
        }

        static MonoBehaviour[] Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.pendingDestroy && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && mb.enabled && mb.awoken)
                            live.Add(mb);
            return live.ToArray();
        }

        static void StartBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy)
                return;
            mb.started = true;
            Call(mb, "Start");
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                Call(mb, "OnEnable");
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                go.pendingDestroy = true;
            else if (obj is Component c)
            {
                // A component is taken off its object at once in this stub, while Unity, as with
                // objects, delays destroying a component until after the current Update loop.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (obj != null)
                obj.destroyed = true;
        }

        /// <summary>
        /// Objects are removed here without any OnDisable or OnDestroy call, unlike Unity, which
        /// sends these messages to the behaviours of an object it destroys, and in scene loads too.
        /// </summary>
        static void DestroyNow(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
                objects.Remove(g);
            }
            invokes.RemoveAll(i => i.owner.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
            if (mouseTarget != null && mouseTarget.destroyed)
                mouseTarget = null;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float seconds)
        {
            invokes.Add(new Timed { owner = owner, method = method, due = time + seconds });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Step(new Timed { owner = owner, routine = routine });
            // The returned Coroutine is not tied to the routine, unlike Unity's, which can be
            // passed to StopCoroutine or yielded to wait until that routine ends.
            return new Coroutine();
        }

        static void Step(Timed co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError((e.InnerException ?? e).ToString());
                more = false;
            }
            if (!more)
                return;
            object current = co.routine.Current;
            co.endOfFrame = current is WaitForEndOfFrame;
            co.frame = frame;
            // Any yielded value other than WaitForSeconds or WaitForEndOfFrame just resumes on the
            // next frame, so yielding a Coroutine or an IEnumerator does not wait for it to finish
            // as it does in Unity.
            co.due = current is WaitForSeconds wait ? time + wait.seconds : time;
            coroutines.Add(co);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Timed co in coroutines.Where(c => c.endOfFrame == endOfFrame).ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    continue;
                }
                if (co.due > time + 1e-4f || (!endOfFrame && co.frame == frame))
                    continue;
                coroutines.Remove(co);
                Step(co);
            }
        }

        // The nearest enabled collider of an active object whose world rectangle holds the point,
        // beyond the given z; ties go to the object made last (drawn on top).
        internal static Collider ColliderAt(Vector3 point, float beyondZ)
        {
            Collider best = null;
            foreach (GameObject go in SceneObjects())
            {
                // Only objects with a RectTransform can be hit, tested against their flat
                // rectangle, whereas Unity finds mouse targets with a physics ray through the
                // camera against the collider's own shape.
                if (!go.activeInHierarchy || !(go.transform is RectTransform rect))
                    continue;
                Collider collider = go.components.OfType<Collider>().FirstOrDefault(c => c.enabled);
                if (collider == null)
                    continue;
                float z = rect.position.z;
                if (z <= beyondZ || !rect.Holds(point))
                    continue;
                if (best == null || z <= best.transform.position.z)
                    best = collider;
            }
            return best;
        }

        internal static void SendMessage(GameObject go, string method, object value, bool hasValue, bool required = true)
        {
            bool found = false;
            // Behaviours on inactive objects get the message too in this stub; Unity sends no
            // message to an inactive object.
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (Receiver(mb.GetType(), method, hasValue) == null)
                    continue;
                found = true;
                Call(mb, method, value, hasValue);
            }
            if (!found && required)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal static object Call(MonoBehaviour mb, string method) { return Call(mb, method, null, false); }

        // Calls a message by name, private ones too; an exception in a script is logged and the frame goes on.
        internal static object Call(MonoBehaviour mb, string method, object value, bool hasValue)
        {
            MethodInfo info = Receiver(mb.GetType(), method, hasValue);
            if (info == null)
                return null;
            object[] args = info.GetParameters().Length == 0 ? new object[0] : new[] { value };
            try
            {
                return info.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                return null;
            }
        }

        // A message with a value may go to a method that takes none; one without takes no parameter.
        static MethodInfo Receiver(Type type, string name, bool hasValue)
        {
            return Find(type, name, hasValue) ?? (hasValue ? Find(type, name, false) : null);
        }

        static MethodInfo Find(Type type, string name, bool oneParameter)
        {
            var key = (type, name, oneParameter ? 1 : 0);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == key.Item3);
            return methods[key] = found;
        }

        // Copies an object tree with its components' field values; references inside the tree lead
        // to the copy's own objects.
        internal static Object Clone(Object original)
        {
            if (original is Texture2D texture)
            {
                Texture2D copy = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
                copy.LoadRawTextureData(texture.GetRawTextureData());
                copy.name = texture.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject root = CloneTree(source, null, map);
            building = wasBuilding;
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            List<GameObject> tree = new List<GameObject>();
            Collect(root, tree);
            if (!building)
                foreach (GameObject go in tree)
                    if (go.activeInHierarchy)
                        foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>())
                            Wake(mb);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component made = c is Transform && !(c is RectTransform) ? copy.transform : copy.AddComponent(c.GetType());
                if (made is Behaviour b)
                    b.isEnabled = ((Behaviour)c).isEnabled;
                map[c] = made;
            }
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsNotSerialized)
                        field.SetValue(to, Remap(field.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object obj && map.TryGetValue(obj, out mapped))
                return mapped;
            if (value is IList list && !(value is Array) && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
