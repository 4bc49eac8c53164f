/*
 * Mirrors a UI graphic's mesh horizontally, vertically or both, about the centre of its
 * RectTransform. It does so by rewriting vertex positions whenever the Graphic rebuilds its mesh
 * through IMeshModifier. Editing a flag in the Inspector marks the vertices dirty, so the rebuild
 * happens.
 */
namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(RectTransform), typeof(Graphic))]
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/Effects/Extensions/Flippable")]
    public class UIFlippable : MonoBehaviour, IMeshModifier
    {
        [SerializeField]
        private bool m_Horizontal = false;
        [SerializeField]
        private bool m_Veritical = false;

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Veritical; }
            set { m_Veritical = value; }
        }

        /// <summary>
        /// Runs in the editor after a serialized field changes.
        /// </summary>
        protected void OnValidate()
        {
            GetComponent<Graphic>().SetVerticesDirty();
        }

        public void ModifyMesh(VertexHelper verts)
        {
            RectTransform rectTransform = this.transform as RectTransform;

            for (int i = 0; i < verts.currentVertCount; i++)
            {
                // Reflection x' = x + (cx − x)·2 = 2cx − x: with centre 0, x = 30 becomes −30, and
                // with centre 10, x = 30 becomes −10.
                UIVertex uiVertex = new UIVertex();
                verts.PopulateUIVertex(ref uiVertex, i);
                // Modify positions
                uiVertex.position = new Vector3(
                    m_Horizontal ? (uiVertex.position.x + (rectTransform.rect.center.x - uiVertex.position.x) * 2) : uiVertex.position.x,
                    m_Veritical ? (uiVertex.position.y + (rectTransform.rect.center.y - uiVertex.position.y) * 2) : uiVertex.position.y,
                    uiVertex.position.z
                    );

                verts.SetUIVertex(uiVertex, i);
            }
        }

        /// <summary>
        /// This overload leaves the mesh unchanged; flipping happens only through the VertexHelper
        /// overload.
        /// </summary>
        public void ModifyMesh(Mesh mesh)
        {

        }
    }
}
