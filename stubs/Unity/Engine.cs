// Host side of the Unity engine stand-in (not Unity API): the build list of scenes, the frame,
// the messages, coroutines, Invoke, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector2 mouseDelta;
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1;
        static int frameCount;
        internal static bool inFixedStep;
        static int requestedScene = -1;
        static AsyncOperation loadOperation;
        static int hold;
        static float fixedTime;
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly FrameContext context = new FrameContext();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static GameObject Prefab(GameObject original)
        {
            foreach (var t in Tree(original.transform))
            {
                t.gameObject.prefab = true;
                objects.Remove(t.gameObject);
            }
            return original;
        }

        internal static AsyncOperation RequestScene(int index)
        {
            requestedScene = index;
            return loadOperation = new AsyncOperation();
        }

        public static void Frame(float seconds)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            frameCount++;
            if (requestedScene >= 0) LoadScene();

            Time.frameDelta = Math.Min(seconds * Time.timeScale, 1f / 3f);
            Time.time += Time.frameDelta;

            foreach (var c in LiveComponents().Where(c => c.isOn && !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }

            Input.Update();
            InputSystem.InputAction.UpdateAll();

            fixedTime += Time.frameDelta;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixedStep = true;
                Send("FixedUpdate");
                Physics.Step();
                inFixedStep = false;
            }

            Send("Update");
            foreach (var agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) agent.Move();

            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(due);
                if (due.owner) Call(due.owner, due.method);
            }
            context.Run();

            Send("LateUpdate");

            foreach (var obj in doomed.ToArray()) Kill(obj);
            doomed.Clear();
            mouseDelta = Vector2.zero;
        }

        static void LoadScene()
        {
            foreach (var go in objects.ToArray()) Kill(go);
            objects.Clear();
            doomed.Clear();
            invokes.Clear();
            activeScene = requestedScene;
            requestedScene = -1;
            hold++;
            try { scenes[activeScene].build(); }
            catch (Exception e) { Report(e); }
            hold--;
            foreach (var go in objects.ToArray()) Refresh(go);
            loadOperation.isDone = true;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToArray();
        static IEnumerable<Component> LiveComponents() => Live().SelectMany(g => g.components.ToArray());

        internal static IEnumerable<Transform> Tree(Transform root) => new[] { root }.Concat(root.children.ToArray().SelectMany(Tree));

        // Awake once and OnEnable/OnDisable as the object and the component turn on and off.
        internal static void Refresh(GameObject go)
        {
            if (hold > 0 || go.prefab || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (active && !c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
                bool on = active && c.isOn;
                if (on && !c.enabledCalled)
                {
                    c.enabledCalled = true;
                    Call(c, "OnEnable");
                }
                else if (!on && c.enabledCalled)
                {
                    c.enabledCalled = false;
                    Call(c, "OnDisable");
                }
                if (!active && c is MonoBehaviour behaviour) StopCoroutines(behaviour, null);
            }
        }

        internal static void RefreshTree(Transform root)
        {
            foreach (var t in Tree(root)) Refresh(t.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (obj) doomed.Add(obj);
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var t in Tree(go.transform).Reverse())
                {
                    foreach (var c in t.gameObject.components.ToArray()) Kill(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                return;
            }
            var component = (Component)obj;
            if (component.enabledCalled) Call(component, "OnDisable");
            if (component.awoken) Call(component, "OnDestroy");
            if (component is MonoBehaviour behaviour) StopCoroutines(behaviour, null);
            component.destroyed = true;
            if (!(component is Transform)) component.gameObject.components.Remove(component);
        }

        // Instantiate: clones the hierarchy, points references inside it at the clones, then wakes it.
        internal static T Clone<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? pose) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            hold++;
            var copy = CloneTree(root.transform, parent, map);
            hold--;
            copy.name = root.name + "(Clone)";
            // With a parent the pose is ignored and the copy keeps the original's local position
            // and rotation, unlike Unity's Instantiate with position, rotation and parent, which
            // places the copy at that world pose.
            if (parent == null)
            {
                copy.localPosition = pose?.position ?? root.transform.position;
                copy.localRotation = pose?.rotation ?? root.transform.rotation;
            }
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                // Every instance field is remapped, private ones included, whereas Unity's
                // Instantiate carries over only serialized fields.
                for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(c) is Object value && map.TryGetValue(value, out var clone)) field.SetValue(c, clone);
                    }
                }
            }
            RefreshTree(copy);
            return (T)map[original];
        }

        static Transform CloneTree(Transform original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, original is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = original.gameObject.tag,
                layer = original.gameObject.layer,
                activeSelf = original.gameObject.activeSelf
            };
            var t = go.transform;
            map[original.gameObject] = go;
            map[original] = t;
            t.localPosition = original.localPosition;
            t.localRotation = original.localRotation;
            if (original is RectTransform rect)
            {
                ((RectTransform)t).anchoredPosition = rect.anchoredPosition;
                ((RectTransform)t).sizeDelta = rect.sizeDelta;
            }
            t.parentTransform = parent;
            parent?.children.Add(t);
            foreach (var c in original.gameObject.components.Skip(1))
            {
                var copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in original.children) CloneTree(child, t, map);
            return t;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return method;
        }

        internal static void Call(Component c, string name, object argument = null)
        {
            var method = Method(c.GetType(), name);
            if (method == null) return;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Send(string message)
        {
            foreach (var c in LiveComponents().Where(c => c.isOn && c.started)) Call(c, message);
        }

        internal static void Report(Exception e)
        {
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine($"Exception: {e.GetType().Name}: {e.Message} {where}");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName))) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.time >= c.resumeTime;
                case AsyncOperation operation: return operation.isDone;
                case Coroutine inner: return inner.done;
                default: return frameCount > c.yieldFrame;
            }
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                c.done = true;
                return;
            }
            c.yieldFrame = frameCount;
            c.waitFor = c.routine.Current is IEnumerator inner ? StartCoroutine(c.owner, inner, null) : c.routine.Current;
            if (c.waitFor is WaitForSeconds wait) c.resumeTime = Time.time + wait.seconds;
        }

        // Async continuations posted from the frame thread run inside the next frame.
        sealed class FrameContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> posted = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted) posted.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;

            public void Run()
            {
                int count;
                lock (posted) count = posted.Count;
                for (int i = 0; i < count; i++)
                {
                    (SendOrPostCallback d, object state) item;
                    lock (posted) item = posted.Dequeue();
                    try { item.Item1(item.Item2); }
                    catch (Exception e) { Report(e); }
                }
            }
        }
    }
}
