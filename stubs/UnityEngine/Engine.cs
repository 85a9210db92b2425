// Stand-in for the engine's player loop: lifecycle calls, coroutines, invokes, destruction and time; not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Only the one-type form is here. Unity's attribute also has two- and three-type
        /// constructors that fill m_Type1 and m_Type2.
        /// </summary>
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_FixedTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_TimeScale = 1f;
        internal static int s_FrameCount;
        internal static double s_LevelLoadTime;

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float deltaTime
        {
            get { return s_DeltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)s_UnscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            // This reads the same counter as unscaledTime, so it only moves when a frame runs.
            // Unity's value is wall-clock time and also advances within a frame.
            get { return (float)s_UnscaledTime; }
        }

        public static float fixedTime
        {
            get { return (float)s_FixedTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(s_Time - s_LevelLoadTime); }
        }

        public static float smoothDeltaTime
        {
            // This returns the raw deltaTime. Unity's smoothDeltaTime is smoothed over recent
            // frames.
            get { return s_DeltaTime; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale is out of range.");
                    return;
                }
                s_TimeScale = value;
            }
        }
    }

    // Builds a new component's fields as the engine's serializer leaves them: no serializable field null.
    internal static class Serializer
    {
        internal static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            // Any array or List of a serializable element passes here, including nested lists and
            // jagged or multidimensional arrays, which Unity's serializer does not store.
            if (t.IsArray)
            {
                return IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType)
            {
                return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            }
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static void FillDefaults(object target)
        {
            if (target is MonoBehaviour)
            {
                FillFields(target, ScriptFields(target.GetType()), 0);
            }
        }

        static void FillFields(object target, IEnumerable<FieldInfo> fields, int depth)
        {
            foreach (FieldInfo f in fields)
            {
                if (!IsSerialized(f) || f.GetValue(target) != null)
                {
                    continue;
                }
                object value = NewValue(f.FieldType, depth);
                if (value != null)
                {
                    f.SetValue(target, value);
                }
            }
        }

        static object NewValue(Type t, int depth)
        {
            if (t == typeof(string))
            {
                return string.Empty;
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(t);
            }
            if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && depth < 7 && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object value = Activator.CreateInstance(t);
                FillFields(value, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), depth + 1);
                return value;
            }
            return null;
        }
    }

    internal static class Engine
    {
        sealed class InvokeCall
        {
            internal MonoBehaviour m_Owner;
            internal string m_Name;
            internal MethodInfo m_Method;
            internal double m_Due;
            internal float m_Rate;
        }

        internal static event Action ResetHooks;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<Action> s_NextFrame = new List<Action>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static int s_Building;
        static int s_FixedSteps;
        static double s_FixedAccumulator;
        internal static bool s_InFrame;
        internal static bool s_EndOfFramePassed;

        internal static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_StartQueue.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_NextFrame.Clear();
            s_Building = 0;
            s_FixedSteps = 0;
            s_FixedAccumulator = 0;
            s_InFrame = false;
            Time.s_Time = Time.s_UnscaledTime = Time.s_FixedTime = Time.s_LevelLoadTime = 0;
            Time.s_DeltaTime = Time.s_UnscaledDeltaTime = 0f;
            Time.s_TimeScale = 1f;
            Time.s_FrameCount = 0;
            Time.fixedDeltaTime = 0.02f;
            ResetHooks?.Invoke();
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            go.m_Registered = true;
        }

        internal static List<GameObject> SceneObjects()
        {
            return s_Objects.Where(g => !g.m_Destroyed).ToList();
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static void RunLater(Action action)
        {
            s_NextFrame.Add(action);
        }

        // ---- building: objects made while a scene loads wake only once the whole scene exists ----

        internal static void Build(Action build)
        {
            s_Building++;
            int first = s_Objects.Count;
            try
            {
                build();
            }
            finally
            {
                s_Building--;
            }
            if (s_Building == 0)
            {
                foreach (GameObject go in s_Objects.Skip(first).ToList())
                {
                    if (go.transform.parent == null)
                    {
                        ActivateTree(go);
                    }
                }
            }
        }

        // ---- lifecycle ----

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethod);
            }
            s_Methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo method, params object[] args)
        {
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, args.Length);
            return method == null ? null : Call(mb, method, args);
        }

        internal static object CallByName(MonoBehaviour mb, string name, object value)
        {
            MethodInfo method = value == null ? FindMethod(mb.GetType(), name, 0) : null;
            if (method == null)
            {
                method = FindMethod(mb.GetType(), name, 1);
                return method == null ? null : Call(mb, method, value);
            }
            return Call(mb, method);
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.m_Awoken = true;
            Call(mb, "Awake");
        }

        static void DoEnable(MonoBehaviour mb)
        {
            if (mb.m_OnEnableCalled)
            {
                return;
            }
            mb.m_OnEnableCalled = true;
            Call(mb, "OnEnable");
            if (!mb.m_Started && !mb.m_StartQueued)
            {
                mb.m_StartQueued = true;
                s_StartQueue.Add(mb);
            }
        }

        static void DoDisable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled)
            {
                return;
            }
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        // Awake then OnEnable, object by object, parents before children.
        static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (!mb.m_Awoken)
                {
                    Awake(mb);
                }
                if (mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy)
                {
                    DoEnable(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                ActivateTree(child.gameObject);
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    DoDisable(mb);
                    StopAllCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        internal static void HierarchyActivationChanged(GameObject go, bool wasActive)
        {
            if (s_Building > 0 || go.m_IsAsset || go.m_Destroyed)
            {
                return;
            }
            bool isActive = go.activeInHierarchy;
            if (wasActive == isActive)
            {
                return;
            }
            if (isActive)
            {
                ActivateTree(go);
            }
            else
            {
                DeactivateTree(go);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            GameObject go = c.gameObject;
            if (mb == null || s_Building > 0 || go.m_IsAsset || !go.activeInHierarchy)
            {
                return;
            }
            Awake(mb);
            if (mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy)
            {
                DoEnable(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || s_Building > 0 || mb.gameObject.m_IsAsset || !mb.m_Awoken || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.m_Enabled)
            {
                DoEnable(mb);
            }
            else
            {
                DoDisable(mb);
            }
        }

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            if (!go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo one = FindMethod(mb.GetType(), methodName, 1);
                if (one != null && (value == null ? !one.GetParameters()[0].ParameterType.IsValueType : one.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                {
                    Call(mb, one, value);
                    received = true;
                    continue;
                }
                MethodInfo none = FindMethod(mb.GetType(), methodName, 0);
                if (none != null)
                {
                    Call(mb, none);
                    received = true;
                }
            }
            return received;
        }

        // Sends a message with one argument to every script of the object, enabled or not.
        internal static void Message(GameObject go, string name, object arg)
        {
            foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo method = FindMethod(mb.GetType(), name, 1);
                if (method != null)
                {
                    Call(mb, method, arg);
                }
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
                return;
            }
            obj.m_DestroyQueued = true;
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    go.m_ActiveSelf = false;
                    DeactivateTree(go);
                }
                DestroyTree(go);
                if (go.transform.m_Parent != null)
                {
                    go.transform.m_Parent.m_Children.Remove(go.transform);
                    go.transform.m_Parent = null;
                }
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    DoDisable(mb);
                    if (mb.m_Awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    StopAllCoroutines(mb);
                    CancelInvoke(mb, null);
                }
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    if (mb.m_Awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    StopAllCoroutines(mb);
                    CancelInvoke(mb, null);
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void ProcessDestroyQueue()
        {
            List<KeyValuePair<Object, double>> due = s_DestroyQueue.Where(p => p.Value <= Time.s_Time).ToList();
            foreach (KeyValuePair<Object, double> p in due)
            {
                s_DestroyQueue.Remove(p);
                DestroyNow(p.Key);
            }
        }

        // ---- scenes ----

        internal static void UnloadSceneObjects()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            s_StartQueue.RemoveAll(mb => mb.m_Destroyed);
        }

        internal static void LevelWasLoaded(int index)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.m_Destroyed && mb.m_Enabled)
                    {
                        Call(mb, "OnLevelWasLoaded", index);
                    }
                }
            }
        }

        // ---- instantiation ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            s_Building++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                {
                    Component from = pair.Key as Component;
                    if (from != null)
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
                clone.name = source.name + "(Clone)";
                if (parent != null)
                {
                    if (worldPositionStays)
                    {
                        clone.transform.position = source.transform.position;
                        clone.transform.rotation = source.transform.rotation;
                    }
                    clone.transform.SetParent(parent, worldPositionStays);
                }
                else
                {
                    clone.transform.localPosition = source.transform.position;
                    clone.transform.localRotation = source.transform.rotation;
                }
                if (position.HasValue)
                {
                    clone.transform.position = position.Value;
                    clone.transform.rotation = rotation.Value;
                }
            }
            finally
            {
                s_Building--;
            }
            if (s_Building == 0)
            {
                ActivateTree(clone);
            }
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, false, source.transform.GetType());
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = clone;
                clone.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.m_Parent = clone.transform;
                clone.transform.m_Children.Add(childClone.transform);
            }
            return clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Transform t = from as Transform;
            if (t != null)
            {
                Transform tt = (Transform)to;
                tt.localPosition = t.localPosition;
                tt.localRotation = t.localRotation;
                tt.localScale = t.localScale;
            }
            Behaviour b = from as Behaviour;
            if (b != null)
            {
                ((Behaviour)to).m_Enabled = b.m_Enabled;
            }
            Assembly engine = typeof(Object).Assembly;
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(Transform); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (type.Assembly == engine || Serializer.IsSerialized(f))
                    {
                        f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
                    }
                }
            }
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string || value is Delegate || depth > 10)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[entry.Key] = CloneValue(entry.Value, map, depth + 1);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map, depth + 1));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    // Every field of a [Serializable] value is copied here, including private
                    // fields without SerializeField and fields marked NonSerialized. Unity's
                    // Instantiate copies only serialized fields, so there those fields come back
                    // at their defaults in the clone.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            return StartCoroutine(mb, routine, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine was given a null routine.");
                return null;
            }
            if (!mb.gameObject.activeInHierarchy || mb.m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(mb, routine, methodName);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_Wait = Coroutine.Wait.None;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                Coroutine other = current as Coroutine;
                if (other != null)
                {
                    if (other.m_Done)
                    {
                        continue;
                    }
                    co.m_Wait = Coroutine.Wait.Routine;
                    other.m_Waiters.Add(co);
                    return;
                }
                AsyncOperation operation = current as AsyncOperation;
                if (operation != null)
                {
                    if (operation.isDone)
                    {
                        continue;
                    }
                    co.m_Wait = Coroutine.Wait.Operation;
                    co.m_Operation = operation;
                    return;
                }
                co.m_ResumeFrame = Time.s_FrameCount + 1;
                if (current is WaitForSeconds seconds)
                {
                    co.m_Wait = Coroutine.Wait.Seconds;
                    co.m_ResumeTime = Time.s_Time + seconds.m_Seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    co.m_Wait = Coroutine.Wait.EndOfFrame;
                    if (s_InFrame && !s_EndOfFramePassed)
                    {
                        co.m_ResumeFrame = Time.s_FrameCount;
                    }
                }
                else if (current is WaitForFixedUpdate)
                {
                    co.m_Wait = Coroutine.Wait.FixedUpdate;
                    co.m_FixedStep = s_FixedSteps + 1;
                }
                else
                {
                    co.m_Wait = Coroutine.Wait.NextFrame;
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            if (co.m_Done)
            {
                return;
            }
            co.m_Done = true;
            s_Coroutines.Remove(co);
            List<Coroutine> waiters = co.m_Waiters.ToList();
            co.m_Waiters.Clear();
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.m_Done)
                {
                    Step(waiter);
                }
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in s_Coroutines.ToList())
            {
                if (!co.m_Done && ready(co))
                {
                    Step(co);
                }
            }
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine routine)
        {
            if (routine != null && routine.m_Owner == mb)
            {
                Finish(routine);
            }
        }

        internal static void StopCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == mb && c.m_Root == routine).ToList())
            {
                Finish(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour mb, string methodName)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == mb && c.m_MethodName == methodName).ToList())
            {
                Finish(co);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == mb).ToList())
            {
                Finish(co);
            }
        }

        // ---- invokes: on scaled time, going on while the script is disabled ----

        internal static void AddInvoke(MonoBehaviour mb, string methodName, float time, float repeatRate)
        {
            MethodInfo method = FindMethod(mb.GetType(), methodName, 0);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeCall { m_Owner = mb, m_Name = methodName, m_Method = method, m_Due = Time.s_Time + time, m_Rate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string methodName)
        {
            s_Invokes.RemoveAll(i => i.m_Owner == mb && (methodName == null || i.m_Name == methodName));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string methodName)
        {
            return s_Invokes.Any(i => i.m_Owner == mb && (methodName == null || i.m_Name == methodName));
        }

        static void ProcessInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToList())
            {
                while (s_Invokes.Contains(call) && call.m_Due <= Time.s_Time)
                {
                    if (call.m_Owner.m_Destroyed)
                    {
                        s_Invokes.Remove(call);
                        break;
                    }
                    if (call.m_Rate > 0f)
                    {
                        call.m_Due += call.m_Rate;
                    }
                    else
                    {
                        s_Invokes.Remove(call);
                    }
                    Call(call.m_Owner, call.m_Method);
                }
            }
        }

        // ---- the frame ----

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Started && mb.m_Enabled && !mb.m_Destroyed)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in Running())
            {
                MethodInfo method = FindMethod(mb.GetType(), name, 0);
                if (method != null && mb.isActiveAndEnabled)
                {
                    Call(mb, method);
                }
            }
        }

        static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                List<MonoBehaviour> queue = s_StartQueue.ToList();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in queue)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Started || !mb.isActiveAndEnabled)
                    {
                        continue;
                    }
                    mb.m_Started = true;
                    IEnumerator routine = Call(mb, "Start") as IEnumerator;
                    if (routine != null && mb.isActiveAndEnabled)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
        }

        static void AnimatorIK()
        {
            foreach (Animator animator in FindObjects(typeof(Animator)).Cast<Animator>().ToList())
            {
                if (animator.enabled && !animator.m_Destroyed)
                {
                    foreach (MonoBehaviour mb in animator.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                    {
                        MethodInfo method = FindMethod(mb.GetType(), "OnAnimatorIK", 1);
                        if (method != null && mb.isActiveAndEnabled)
                        {
                            // Here OnAnimatorIK is called once per frame, with layer 0, for every
                            // enabled Animator. Unity calls it once for each layer that has its IK
                            // pass turned on, passing that layer's index.
                            Call(mb, method, 0);
                        }
                    }
                    animator.SolveHandIK();
                }
            }
        }

        internal static void Frame(float seconds)
        {
            s_InFrame = true;
            s_EndOfFramePassed = false;
            Time.s_FrameCount++;
            Time.s_UnscaledDeltaTime = seconds;
            Time.s_UnscaledTime += seconds;
            Time.s_DeltaTime = seconds * Time.s_TimeScale;
            Time.s_Time += Time.s_DeltaTime;
            try
            {
                Input.BeginFrame();
                SceneManagement.SceneManager.ProcessPendingLoad();
                RunStarts();
                List<Action> later = s_NextFrame.ToList();
                s_NextFrame.Clear();
                foreach (Action action in later)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }

                float frameDelta = Time.s_DeltaTime;
                s_FixedAccumulator += frameDelta;
                // There is no cap like Unity's Time.maximumDeltaTime. A single 1 s frame with
                // fixedDeltaTime 0.02 runs 50 fixed steps here, and a fixedDeltaTime of zero or
                // less runs none.
                while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime;
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    // Inside FixedUpdate, Time.deltaTime reads fixedDeltaTime as it does in Unity,
                    // but Time.time still reads the frame's scaled time, where Unity returns
                    // fixedTime.
                    Time.s_DeltaTime = Time.fixedDeltaTime;
                    RunStarts();
                    CallAll("FixedUpdate");
                    Physics.Step();
                    s_FixedSteps++;
                    Resume(co => co.m_Wait == Coroutine.Wait.FixedUpdate && s_FixedSteps >= co.m_FixedStep);
                }
                Time.s_DeltaTime = frameDelta;

                RunStarts();
                CallAll("Update");
                Resume(co => co.m_Wait == Coroutine.Wait.NextFrame && Time.s_FrameCount >= co.m_ResumeFrame
                    || co.m_Wait == Coroutine.Wait.Seconds && Time.s_FrameCount >= co.m_ResumeFrame && Time.s_Time >= co.m_ResumeTime - 1e-6
                    || co.m_Wait == Coroutine.Wait.Operation && co.m_Operation.isDone);
                ProcessInvokes();
                AnimatorIK();
                CallAll("LateUpdate");
                s_EndOfFramePassed = true;
                Resume(co => co.m_Wait == Coroutine.Wait.EndOfFrame && Time.s_FrameCount >= co.m_ResumeFrame);
                // Queued destruction runs after the end-of-frame coroutines, so those still find
                // the objects alive. In Unity, a Destroy made during Update or LateUpdate takes
                // effect before rendering, which is ahead of WaitForEndOfFrame.
                ProcessDestroyQueue();
            }
            finally
            {
                Input.EndFrame();
                s_InFrame = false;
            }
        }

        internal static void Quit()
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.m_Destroyed && mb.m_Awoken)
                    {
                        // Only OnApplicationQuit is sent here, and nothing is disabled or
                        // destroyed. Unity follows it with OnDisable and OnDestroy as the scene is
                        // torn down.
                        Call(mb, "OnApplicationQuit");
                    }
                }
            }
        }
    }
}
