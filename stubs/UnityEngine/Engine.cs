// Stand-in for the Unity engine's runtime core: the registry of live objects, the script messages (called
// by name, most derived declaration only), activation order, Instantiate's copy of a hierarchy, Destroy,
// Invoke and coroutines. The host drives it through EngineHost (EngineHost.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static int Generation = 1;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Clear()
        {
            Generation++;
            Objects.Clear();
            Behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static void AttachTransform(GameObject go, Transform t)
        {
            t._gameObject = go;
            go._transform = t;
            go._components.Insert(0, t);
        }

        internal static Component AddComponent(GameObject go, Type type, bool wake)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(go._transform is RectTransform)) ReplaceTransform(go);
                return go._transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go._components.Add(c);
            if (c is MonoBehaviour mb) Behaviours.Add(mb);
            if (wake) RefreshComponent(c);
            return c;
        }

        static void ReplaceTransform(GameObject go)
        {
            Transform old = go._transform;
            var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            go._components.Remove(old);
            AttachTransform(go, rt);
            rt._parent = old._parent;
            if (rt._parent != null) rt._parent._children[rt._parent._children.IndexOf(old)] = rt;
            rt._children = old._children;
            foreach (Transform child in rt._children) child._parent = rt;
            old._destroyed = true;
        }

        internal static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go._transform._children.ToArray()) Walk(child.gameObject, action);
        }

        /// <summary>Wakes, enables and disables the scripts of go and its children to match their state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go == null) return;
            foreach (Component c in go._components.ToArray()) RefreshComponent(c);
            foreach (Transform child in go._transform._children.ToArray()) Refresh(child.gameObject);
        }

        internal static void RefreshComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || !mb.Alive) return;
            bool active = mb._gameObject.activeInHierarchy;
            if (active && !mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
                if (!mb.Alive) return;
                active = mb._gameObject.activeInHierarchy;
            }
            bool on = active && mb.enabled;
            if (on && !mb._on)
            {
                mb._on = true;
                Send(mb, "OnEnable");
            }
            else if (!on && mb._on)
            {
                mb._on = false;
                Send(mb, "OnDisable");
            }
            if (!active) StopCoroutines(mb, co => true);
        }

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(All).Where(m => m.Name == name).ToArray();
                if (candidates.Length == 0) continue;
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == argc) ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the script's method of that name, if it declares one; an exception is logged.</summary>
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendToAll(string name, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.Alive && mb._on) Send(mb, name, args);
            }
        }

        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.Alive) Send(mb, name, args);
            }
        }

        /// <summary>Runs each phase's message on the scripts that are enabled, active and started.</summary>
        internal static void RunPhase(string name)
        {
            // The message goes to each script once per call, so OnGUI runs once a frame. Unity
            // calls OnGUI several times a frame: for layout, for repaint and for each input event.
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.Alive && mb._on && mb._started) Send(mb, name);
            }
        }

        internal static void RunStarts()
        {
            for (int i = 0; i < Behaviours.Count; i++)
            {
                MonoBehaviour mb = Behaviours[i];
                if (mb.Alive && mb._on && !mb._started)
                {
                    mb._started = true;
                    Send(mb, "Start");
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateInstance(so.GetType());
                map[so] = copy;
                CopyFields(so, copy, map);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(source, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.name = source.name + "(Clone)";
            Transform rt = root._transform;
            if (parent != null)
            {
                rt._parent = parent;
                parent._children.Add(rt);
                if (worldPositionStays)
                {
                    rt.position = source._transform.position;
                    rt.rotation = source._transform.rotation;
                }
            }
            else
            {
                rt.localPosition = source._transform.position;
                rt.localRotation = source._transform.rotation;
                rt.localScale = source._transform.lossyScale;
            }
            Refresh(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = source._transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source._transform] = go._transform;
            pairs.Add((source._transform, go._transform));
            foreach (Component c in source._components)
            {
                if (c is Transform || !c.Alive) continue;
                Component copy = AddComponent(go, c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)copy).enabledRaw = b.enabled;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source._transform._children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy._transform._parent = go._transform;
                go._transform._children.Add(childCopy._transform);
            }
            return go;
        }

        static readonly Type[] bases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && Array.IndexOf(bases, t) < 0; t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsLiteral) continue;
                    if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) continue;
                    yield return f;
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Any struct passes here. Unity serializes only primitives, enums, its own built-in
            // structs and structs marked [Serializable], so Instantiate here copies fields of
            // other struct types that Unity leaves at their defaults.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            // Arrays of arrays also pass here when their innermost element type does; Unity does
            // not serialize jagged arrays.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null field of a plain [Serializable] class stays null in the copy. Unity's
                // Instantiate fills such a field with a new default instance, because its
                // serializer keeps no nulls for those classes.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Events.UnityEventBase e: return e.CloneFor(target => target is Object o && map.TryGetValue(o, out Object m) ? m : target);
                case Delegate _: return value;
                case Array a:
                    {
                        Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                        return copy;
                    }
            }
            Type t = value.GetType();
            if (t.IsValueType) return value;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !IsEngineType(t))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj._pendingDestroy) return;
            obj._pendingDestroy = delay <= 0f;
            destroys.Add((obj, Time.time + delay));
        }

        internal static void RunDestroys()
        {
            foreach (var entry in destroys.ToArray())
            {
                if (entry.due > Time.time + 1e-4f) continue;
                destroys.Remove(entry);
                if (entry.obj) DestroyNow(entry.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    var tree = new List<GameObject>();
                    Walk(go, tree.Add);
                    foreach (GameObject g in tree)
                        foreach (Component c in g._components.ToArray())
                            if (c is MonoBehaviour mb && mb._on) { mb._on = false; Send(mb, "OnDisable"); }
                    foreach (GameObject g in tree)
                        foreach (Component c in g._components.ToArray())
                            if (c is MonoBehaviour mb && mb._awoken && mb.Alive) Send(mb, "OnDestroy");
                    foreach (GameObject g in tree)
                    {
                        foreach (Component c in g._components) c._destroyed = true;
                        g._destroyed = true;
                        Objects.Remove(g);
                    }
                    go._transform._parent?._children.Remove(go._transform);
                    go._transform._parent = null;
                    break;
                // Here a Transform takes its whole GameObject with it. Unity refuses to destroy a
                // Transform component, logs an error and leaves the object as it is.
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component comp:
                    if (comp is MonoBehaviour m)
                    {
                        if (m._on) { m._on = false; Send(m, "OnDisable"); }
                        if (m._awoken) Send(m, "OnDestroy");
                    }
                    comp._destroyed = true;
                    comp._gameObject._components.Remove(comp);
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
            Behaviours.RemoveAll(b => !b.Alive);
        }

        // ---- Invoke and coroutines ----

        internal static void QueueInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

        internal static void CancelInvokes(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && i.method == method);

        internal static void RunInvokes()
        {
            foreach (var entry in invokes.OrderBy(i => i.due).ToArray())
            {
                if (entry.due > Time.time + 1e-4f) continue;
                if (!invokes.Remove(entry) || !entry.owner) continue;
                MethodInfo m = FindMethod(entry.owner.GetType(), entry.method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called."); continue; }
                Send(entry.owner, entry.method);
            }
        }

        /// <summary>
        /// The first step runs at once, whatever state the owner's object is in. Unity refuses to
        /// start a coroutine on a script whose object is inactive and logs an error instead.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { Owner = owner, Root = routine };
            co.Stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines)
                if (co.Owner == owner && which(co)) co.Done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                if (co.Stack.Count == 0) { co.Done = true; return; }
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.Done = true; return; }
                if (!moved) { co.Stack.Pop(); continue; }
                object y = top.Current;
                co.WaitFor = null;
                co.ResumeTime = 0f;
                co.ResumeFrame = Time.frameCount + 1;
                if (y is IEnumerator nested) { co.Stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.ResumeTime = Time.time + w.Seconds;
                if (y is Coroutine other) co.WaitFor = other;
                // Any other yielded value only waits for the next frame here. In Unity,
                // WaitForFixedUpdate resumes after the next physics step and WaitForEndOfFrame
                // after the frame is rendered.
                return;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Done) continue;
                if (!co.Owner || !co.Owner.gameObject.activeInHierarchy) { co.Done = true; continue; }
                if (Time.frameCount < co.ResumeFrame || Time.time + 1e-4f < co.ResumeTime) continue;
                if (co.WaitFor != null && !co.WaitFor.Done) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.Done);
        }
    }
}
