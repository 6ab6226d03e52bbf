// Stand-in for Unity's player loop (Unity engine): sends MonoBehaviour messages as Unity does, runs coroutines,
// steps time one fixed frame at a time, and swaps scenes, destroying the old scene's objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Raised once a frame after Update, coroutines and LateUpdate (global tickers such as DOTween).</summary>
        public static event Action OnFrame;
        /// <summary>
        /// Time advances by this fixed step every frame, whereas Unity's frame time follows the
        /// real frame rate.
        /// </summary>
        public static float frameStep = 1f / 60f;
        public static bool quitRequested;

        internal static List<GameObject> roots = new List<GameObject>();
        static List<Behaviour> pendingStart = new List<Behaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int building;
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static GameObject[] Roots { get { return roots.ToArray(); } }

        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }

        /// <summary>Objects made between BeginBuild and EndBuild get no message until EndBuild, as when a scene loads.</summary>
        public static void BeginBuild() { building++; }

        public static void EndBuild()
        {
            building--;
            foreach (GameObject root in roots.ToArray()) Refresh(root);
        }

        /// <summary>Brings every component under go in line with its active flags: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go.isAsset || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed) continue;
                bool should = go.activeInHierarchy && b.enabledField;
                if (should && !b.enabledState)
                {
                    if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                        if (!(go.activeInHierarchy && b.enabledField) || b.enabledState) continue;
                    }
                    b.enabledState = true;
                    Send(b, "OnEnable");
                }
                else if (!should && b.enabledState)
                {
                    b.enabledState = false;
                    if (!go.activeInHierarchy && b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        public static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name, args.Length);
            if (m == null) return;
            // The return value is dropped, so a Start written as an IEnumerator does not run as a
            // coroutine here, unlike Unity, which starts it as one.
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
            methods[key] = found;
            return found;
        }

        internal static void AddCoroutine(Coroutine co) { co.startFrame = Time.frameCount; coroutines.Add(co); }

        /// <summary>Runs one frame at the fixed step.</summary>
        public static void Step()
        {
            Time.Advance(frameStep);
            Behaviour[] starting = pendingStart.ToArray();
            foreach (Behaviour b in starting)
            {
                if (b.destroyed) { pendingStart.Remove(b); continue; }
                if (!b.enabledState) continue;
                pendingStart.Remove(b);
                b.started = true;
                Send(b, "Start");
            }
            // No FixedUpdate is sent in this stub, whereas Unity calls it on its own fixed
            // timestep.
            SendAll("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) { coroutines.Remove(co); continue; }
                if (co.startFrame == Time.frameCount || !co.Ready()) continue;
                co.MoveNext();
                if (co.done) coroutines.Remove(co);
            }
            SendAll("LateUpdate");
            if (OnFrame != null) OnFrame();
            if (pendingScene != null) LoadPendingScene();
            keysDown.Clear();
        }

        static void SendAll(string message)
        {
            foreach (GameObject root in roots.ToArray())
                foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(false))
                    if (b.enabledState && b.started && !b.destroyed) Send(b, message);
        }

        /// <summary>Sends a message such as OnApplicationQuit or OnApplicationPause to every active component.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject root in roots.ToArray())
                foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(false))
                    if (b.enabledState && !b.destroyed) Send(b, message, args);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                Retire(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray()) Retire(c);
            go.destroyed = true;
            if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
            roots.Remove(go);
        }

        static void Retire(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
            if (b != null && b.awoken) Send(b, "OnDestroy");
            if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
            c.destroyed = true;
        }

        static void LoadPendingScene()
        {
            string scene = pendingScene;
            AsyncOperation op = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            foreach (GameObject root in roots.ToArray()) if (!root.keep) DestroyNow(root);
            pendingStart.RemoveAll(b => b.destroyed);
            SceneManagement.SceneManager.builder(scene);
            if (op != null) op.isDone = true;
        }
    }
}
