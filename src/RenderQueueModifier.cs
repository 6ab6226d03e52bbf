/*
 * Keeps the renderers under this object drawn just in front of or just behind an NGUI element. It
 * does this by copying that element's render queue each frame and adding or subtracting one. The
 * widget is found on enable or passed to SetWidget. Without a widget, it uses the starting render
 * queue of the target's parent UIPanel.
 */
using UnityEngine;

    public class RenderQueueModifier : MonoBehaviour
    {

        public GameObject target;

        public enum renderType
        {
            front,
            back
        }

        public renderType type;

        private UnityEngine.Renderer[] _renderers;

        private int _lastQueue;

        private UIWidget widget;
        private UIPanel panel;

        private void Awake()
        {
            // Renderers are collected once, inactive ones included, so renderers added later are
            // not updated.
            _renderers = GetComponentsInChildren<Renderer>(true);
        }

        private void OnEnable()
        {
            if (target == null)
            {
                return;
            }
            widget = target.GetComponentInChildren<UIWidget>(false);
        }

        public void SetWidget(UIWidget widget)
        {
            this.widget = widget;
        }

        private void Update()
        {
            if (target == null)
            {
                return;
            }

            int queue = 0;
            if (widget != null)
            {
                // A widget that is not yet in a draw call has no queue, so nothing is changed this
                // frame.
                if (widget.drawCall == null) return;
                queue = widget.drawCall.renderQueue;
            }
            else
            {
                panel = target.GetComponentInParent<UIPanel>();
                if(panel == null)
                {
                    return;
                }

                queue = panel.startingRenderQueue;
            }

            // For example, a draw call queue of 3000 gives 3001 for front and 2999 for back.
            queue += (type == renderType.front ? 1 : -1);

            // Materials are written only when the queue changes. Because _lastQueue starts at 0, a
            // computed queue of 0 is never applied.
            if (_lastQueue != queue)
            {
                _lastQueue = queue;
                foreach (var r in _renderers)
                {
                    // In Unity, reading .material gives each renderer its own material instance.
                    r.material.renderQueue = _lastQueue;
                }
            }

        }
    }
