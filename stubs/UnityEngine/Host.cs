// Stand-in for the Unity engine: the host's part, the frame loop that runs the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        // Empties the scene: everything in it is destroyed.
        public static void Clear()
        {
            foreach (GameObject o in objects.ToArray()) Kill(o);
            coroutines.Clear(); doomed.Clear(); contacts.Clear();
            Time.time = 0f;
            Input.Clear();
            Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();

            // Awake runs at the start of the first frame after a component is registered, unlike
            // Unity, which calls it as soon as the component is added to an active object.
            foreach (Component c in Live())
                if (!c.awake) { c.awake = true; Call(c, "Awake"); }
            foreach (Component c in Live())
                if (!c.started && Enabled(c)) { c.started = true; Call(c, "Start"); }
            foreach (Component c in Live())
                if (c.started && Enabled(c)) Call(c, "Update");

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeSelf) coroutines.Remove(co);
                else if (co.frame < frame && Time.time >= co.resumeAt - 1e-4f && !Step(co)) coroutines.Remove(co);
            }

            Triggers();

            foreach (var d in doomed.ToArray())
                if (Time.time >= d.at - 1e-4f) { doomed.Remove(d); Kill(d.obj); }
        }

        static List<Component> Live() => components.FindAll(c => c.gameObject.activeSelf);

        // Components are kept in execution order, so the frame loop needs no sorting.
        internal static void Register(Component c) => components.Insert(components.FindLastIndex(o => Order(o) <= Order(c)) + 1, c);
        static int Order(Component c) => c.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
        static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;

        // Finds Awake, Update, OnTriggerEnter and sent messages by name, private ones too.
        internal static void Call(Component c, string name, object arg = null)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
                methods[(c.GetType(), name)] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            // A string argument is converted to the first parameter's type, so "25" reaches an int
            // parameter as 25. Unity's SendMessage passes its argument unconverted.
            if (ps.Length > 0 && arg is string s && ps[0].ParameterType != typeof(string))
                arg = Convert.ChangeType(s, ps[0].ParameterType, CultureInfo.InvariantCulture);
            m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, ps.Length == 0 ? null : new[] { arg }, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (Step(co)) coroutines.Add(co);
            return co;
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds that much game time.
        static bool Step(Coroutine co)
        {
            if (!co.routine.MoveNext()) return false;
            co.frame = frame;
            co.resumeAt = Time.time + (co.routine.Current is WaitForSeconds w ? w.seconds : 0f);
            return true;
        }

        /// <summary>
        /// Any overlap of two boxes where one is a trigger sends OnTriggerEnter, while Unity also
        /// needs a Rigidbody on one of them. No stay or exit calls are sent.
        /// </summary>
        static void Triggers()
        {
            List<Component> cols = components.FindAll(c => c is Collider k && k.enabled && c.gameObject.activeSelf);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = (Collider)cols[i]; var b = (Collider)cols[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    Send(a.gameObject, b);
                    Send(b.gameObject, a);
                }
            contacts = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, s = (a.Size + b.Size) / 2f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }

        static void Send(GameObject target, Collider other)
        {
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call(c, "OnTriggerEnter", other);
        }

        internal static void Destroy(Object obj, float t) => doomed.Add((obj, Time.time + t));

        static void Kill(Object obj)
        {
            if (obj is GameObject o)
            {
                foreach (Component c in o.components.ToArray()) Kill(c);
                objects.Remove(o);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            obj.destroyed = true;
        }

        // Copies the object and its components; fields that point at the original's own
        // components point at the copy's.
        internal static GameObject Clone(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            var map = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
            foreach (Component c in original.components)
                if (c != original.transform) map[c] = copy.Add(c.Copy());
            foreach (Component c in copy.components)
            {
                c.awake = c.started = false;
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                        else if (v is Object[] array)
                        {
                            var a = (Object[])array.Clone();
                            for (int i = 0; i < a.Length; i++) if (a[i] is Object e && map.TryGetValue(e, out mapped)) a[i] = mapped;
                            f.SetValue(c, a);
                        }
                    }
            }
            return copy;
        }
    }
}
