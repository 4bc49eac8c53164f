// Stand-in for Unity's UI system (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): plain
// holders for texts, images and buttons; a graphic's vertex rebuild runs through its IMeshModifiers; the
// event system finds the active buttons under a screen point.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        /// <summary>A copy whose listeners' targets are mapped (Instantiate points them at the copies).</summary>
        internal UnityEventBase CloneFor(Func<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in calls)
            {
                object target = d.Target == null ? null : map(d.Target);
                copy.calls.Add(ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return copy;
        }

        public void RemoveAllListeners() => calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here; Unity keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult { }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The first enabled event system of the scene.</summary>
        public static EventSystem current => Engine.Objects.Where(g => g.activeInHierarchy)
            .Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e != null && e.enabled);

        /// <summary>One result for each active, interactable button whose rect holds the point, last drawn first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Only Buttons are hit here, and each result is empty. Unity raycasts every
            // raycast-target graphic and fills each result with the object hit.
            foreach (UI.Button b in Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UI.Button>()).Where(b => b != null).Reverse())
            {
                if (b.enabled && b.interactable && b.transform is RectTransform rt && rt.HitTest(eventData.position))
                    raycastResults.Add(new RaycastResult());
            }
        }
    }
}

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);
        void ModifyMesh(VertexHelper verts);
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public class VertexHelper
    {
        internal readonly List<UIVertex> vertices = new List<UIVertex>();
        public int currentVertCount => vertices.Count;
        public void AddVert(Vector3 position, Color color) => vertices.Add(new UIVertex { position = position });
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;
    }

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        /// <summary>The four corners of its rect after the last rebuild (bottom left, top left, top right, bottom right).</summary>
        [NonSerialized] public Vector3[] vertices = new Vector3[0];

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>Rebuilds the corners of its rect through the IMeshModifiers on its object.</summary>
        public virtual void SetVerticesDirty()
        {
            // Unity only marks the graphic for a rebuild later in the frame; here the corners are
            // rebuilt within the call, and the vertex colour is dropped.
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            var vh = new VertexHelper();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color);
            vh.AddVert(new Vector3(r.xMin, r.yMax), color);
            vh.AddVert(new Vector3(r.xMax, r.yMax), color);
            vh.AddVert(new Vector3(r.xMax, r.yMin), color);
            foreach (IMeshModifier m in GetComponents<IMeshModifier>()) m.ModifyMesh(vh);
            vertices = vh.vertices.Select(v => v.position).ToArray();
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float scaleFactor = 1f;
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ScaleWithScreenSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        [SerializeField] protected ScaleMode m_UiScaleMode = ScaleMode.ScaleWithScreenSize;
        [SerializeField] protected ScreenMatchMode m_ScreenMatchMode;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] protected float m_MatchWidthOrHeight;
        [SerializeField] protected float m_ReferencePixelsPerUnit = 100f;

        public ScreenMatchMode screenMatchMode { get => m_ScreenMatchMode; set => m_ScreenMatchMode = value; }
        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }

        protected virtual void OnEnable() => Handle();
        protected virtual void Handle() { if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize) HandleScaleWithScreenSize(); else SetScaleFactor(1f); }

        protected virtual void HandleScaleWithScreenSize()
        {
            // Every match mode is handled as MatchWidthOrHeight here; Unity scales Expand by the
            // smaller and Shrink by the larger of the two screen ratios.
            float w = Mathf.Log(Screen.width / m_ReferenceResolution.x, 2), h = Mathf.Log(Screen.height / m_ReferenceResolution.y, 2);
            SetScaleFactor(Mathf.Pow(2, Mathf.Lerp(w, h, m_MatchWidthOrHeight)));
            SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
        }

        protected void SetScaleFactor(float scaleFactor) { Canvas c = GetComponent<Canvas>(); if (c != null) c.scaleFactor = scaleFactor; }
        /// <summary>
        /// Empty here; Unity sets the canvas's reference pixels per unit.
        /// </summary>
        protected void SetReferencePixelsPerUnit(float ppu) { }
    }
}
