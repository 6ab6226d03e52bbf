// Stand-in for UnityEngine.Transform (Unity engine): parent and children, positions without rotation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            // This stub adds only the local offsets and ignores the parent's scale and rotation,
            // unlike Unity, whose world position applies both.
            get { return parentField == null ? localPosition : parentField.position + localPosition; }
            set { localPosition = parentField == null ? value : value - parentField.position; }
        }

        public Transform parent { get { return parentField; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentField != null) parentField.children.Remove(this);
            else EngineLoop.roots.Remove(gameObject);
            parentField = p;
            if (p != null) p.children.Add(this);
            else EngineLoop.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            EngineLoop.Refresh(gameObject);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object waitFor;
        internal bool done;
        internal int startFrame;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready()
        {
            if (waitFor is WaitForSeconds) return Time.time >= ((WaitForSeconds)waitFor).until;
            if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
            if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
            return true;
        }

        internal void MoveNext()
        {
            while (!done && stack.Count > 0)
            {
                System.Collections.IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e) { Debug.LogException(e); break; }
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is System.Collections.IEnumerator) { stack.Push((System.Collections.IEnumerator)y); continue; }
                if (y is WaitForSeconds) ((WaitForSeconds)y).until = Time.time + ((WaitForSeconds)y).seconds;
                waitFor = y;
                return;
            }
            done = true;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
