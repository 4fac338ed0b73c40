// Stand-in for the Unity engine's player loop: scenes made by registered builders, the messages
// sent to scripts by name, fixed frames of 1/60 s, coroutines, plain 2D trigger physics and
// input handed in by the host program. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60;
        /// <summary>Makes the objects of the scene with that build index.</summary>
        public static readonly Dictionary<int, Action> SceneBuilders = new Dictionary<int, Action>();
        /// <summary>Every line written to the log, in order.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static bool QuitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool tapped, building;
        internal static int activeScene, pendingScene = -1;
        static int frameCount;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly HashSet<(int, int)> contacts = new HashSet<(int, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Print(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void Later(Action action) => nextFrame.Add(action);

        public static void Press(KeyCode key) => keys.Add(key);

        public static void Tap(float x, float y)
        {
            tapped = true;
            Input.mousePosition = new Vector3(x, y, 0);
        }

        /// <summary>Takes a template out of the scene: it is not found, updated or awakened, only copied.</summary>
        public static GameObject Prefab(GameObject template)
        {
            foreach (GameObject g in template.Hierarchy())
            {
                g.inScene = false;
                objects.Remove(g);
            }
            return template;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds && !QuitRequested; t += FrameTime) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameTime;
            List<Action> due = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action action in due) action();
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
                if (script.started && Running(script)) Send(script, "Update");
            foreach (Coroutine coroutine in coroutines.ToList()) Step(coroutine);
            // In this stub, bodies move and triggers are checked once per rendered frame, after
            // Update, using the scaled deltaTime. Unity runs physics on its own fixed timestep,
            // before Update.
            Physics();
            foreach (GameObject g in toDestroy.ToList()) Remove(g, true);
            toDestroy.Clear();
            if (pendingScene >= 0) LoadPendingScene();
            // Start comes before a script's first Update, and before the host sees the frame.
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
                if (script.awoken && !script.started && Running(script))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            keys.Clear();
            tapped = false;
        }

        /// <summary>A fresh run for a test: every object goes without messages, and settings, time and the log start over.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Remove(g, false);
            coroutines.Clear();
            toDestroy.Clear();
            nextFrame.Clear();
            contacts.Clear();
            Lines.Clear();
            PlayerPrefs.values.Clear();
            keys.Clear();
            tapped = QuitRequested = false;
            pendingScene = -1;
            Time.timeScale = 1;
            Random.generator = new System.Random(1);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        internal static List<GameObject> Active() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
        static List<T> Live<T>() => Active().SelectMany(g => g.components.OfType<T>()).ToList();
        static bool Running(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>Awake, then OnEnable, to each component that has become active in the scene.</summary>
        internal static void Awaken(IEnumerable<GameObject> targets)
        {
            if (building) return;
            foreach (GameObject g in targets.ToList())
                foreach (Component c in g.components.ToList())
                {
                    if (!g.inScene || !g.activeInHierarchy || g.destroyed) break;
                    if (!c.awoken)
                    {
                        c.awoken = true;
                        Send(c, "Awake");
                    }
                    if (!c.enabledSent && g.activeInHierarchy)
                    {
                        c.enabledSent = true;
                        Send(c, "OnEnable");
                    }
                }
        }

        internal static void Destroy(Object target)
        {
            // In this stub, passing a Component destroys its whole GameObject. Unity destroys only
            // that component.
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) toDestroy.Add(g);
        }

        static void Remove(GameObject root, bool sendOnDestroy)
        {
            if (root.destroyed) return;
            foreach (GameObject g in root.Hierarchy().ToList())
            {
                foreach (Component c in g.components)
                {
                    if (sendOnDestroy && c.awoken) Send(c, "OnDestroy");
                    c.destroyed = true;
                }
                g.destroyed = true;
                objects.Remove(g);
            }
            root.transform.parent = null;
        }

        static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Remove(g, true);
            contacts.Clear();
            activeScene = index;
            int first = objects.Count;
            building = true;
            SceneBuilders[index]();
            building = false;
            Awaken(objects.Skip(first));
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position)
        {
            var copies = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = Copy(original, null, copies);
            building = wasBuilding;
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            // In this stub, only public fields are carried over to the clones. Unity also copies
            // private fields marked [SerializeField].
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
            Awaken(copy.Hierarchy());
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
                copies[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>References into the copied hierarchy point to the copies; all others stay.</summary>
        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                case Object o when copies.TryGetValue(o, out Object copy):
                    return copy;
                case Object[] array:
                    var copied = (Object[])array.Clone();
                    for (int i = 0; i < copied.Length; i++) copied[i] = (Object)Remap(copied[i], copies);
                    return copied;
                case Events.UnityEvent unityEvent:
                    var remapped = new Events.UnityEvent();
                    foreach (Action call in unityEvent.calls)
                        remapped.AddListener(call.Target is Object target && copies.TryGetValue(target, out Object copy)
                            ? (Action)Delegate.CreateDelegate(typeof(Action), copy, call.Method) : call);
                    return remapped;
                default:
                    return value;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            // In this stub, a coroutine stops only when its owner is destroyed, so deactivating
            // the owner's GameObject leaves it running. Unity stops a coroutine when its
            // GameObject is deactivated.
            if (coroutine.owner.destroyed) coroutines.Remove(coroutine);
            else if (coroutine.steppedFrame == frameCount) return;
            else if (coroutine.waitingFor is WaitForSeconds && Time.time < coroutine.resumeTime) return;
            else if (coroutine.waitingFor is Coroutine inner && !inner.done) return;
            else Advance(coroutine);
        }

        static void Advance(Coroutine coroutine)
        {
            coroutine.steppedFrame = frameCount;
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.waitingFor = coroutine.routine.Current;
            if (coroutine.waitingFor is WaitForSeconds wait) coroutine.resumeTime = Time.time + wait.seconds;
        }

        /// <summary>Bodies move by their velocity; boxes that start to overlap send OnTriggerEnter2D to both sides once.</summary>
        static void Physics()
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            var boxes = Live<BoxCollider2D>().Select(b => (box: b, moves: (bool)b.GetComponent<Rigidbody2D>())).ToList();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i].box, b = boxes[j].box;
                    var pair = (a.GetInstanceID(), b.GetInstanceID());
                    if (!(boxes[i].moves || boxes[j].moves) || !Overlap(a, b)) contacts.Remove(pair);
                    else if (contacts.Add(pair))
                    {
                        Trigger(a, b);
                        Trigger(b, a);
                    }
                }
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.Extent(), sb = b.Extent();
            return Math.Abs(pa.x - pb.x) * 2 < sa.x + sb.x && Math.Abs(pa.y - pb.y) * 2 < sa.y + sb.y;
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!script.destroyed) Send(script, "OnTriggerEnter2D", other);
        }
    }
}
