/*
 * Makes a UI graphic look mirrored by squeezing its vertices into half of its rect, or a quarter,
 * and then adding reflected copies about the rect center. ModifyMesh does the squeeze into sOut,
 * and AddMirrored adds the copies to the same list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    /// <summary>Mirror uGUI effect — mirrors a Graphic's mesh horizontally, vertically or in quarters about its rect center,
    /// with flip toggles.</summary>
    [AddComponentMenu("UI/Effects/Mirror (Clone)"), RequireComponent(typeof(Graphic))]
    public class Mirror : BaseMeshEffect
    {
        public enum MirrorType { Horizontal, Vertical, Quarter }

        public bool       m_FlipHorizontal;
        public bool       m_FlipVertical;
        public MirrorType m_MirrorType;

        /// <summary>
        /// Static buffers reused on every call and shared by all instances, so no new lists are
        /// allocated per mesh rebuild.
        /// </summary>
        static readonly List<UIVertex> sIn  = new List<UIVertex>();
        static readonly List<UIVertex> sOut = new List<UIVertex>();

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive() || vh.currentVertCount == 0) return;

            Rect rect = ((RectTransform)transform).rect;
            sIn.Clear();
            vh.GetUIVertexStream(sIn);

            sOut.Clear();
            bool mirrorH = m_MirrorType == MirrorType.Horizontal || m_MirrorType == MirrorType.Quarter;
            bool mirrorV = m_MirrorType == MirrorType.Vertical || m_MirrorType == MirrorType.Quarter;
            float centerX = rect.center.x;
            float centerY = rect.center.y;

            for (int i = 0, n = sIn.Count; i < n; i++)
            {
                UIVertex v = sIn[i];
                Vector3 p = v.position;
                // Example: with rect x from -50 to 50, x 50 maps to 50 and x -50 maps to 0 (right
                // half); with the flip on, the image is squeezed into the left half instead.
                // Vertically, the flip chooses the top half.
                if (mirrorH) p.x = m_FlipHorizontal ? rect.xMin + (p.x - rect.xMin) * 0.5f : centerX + (p.x - rect.xMin) * 0.5f;
                if (mirrorV) p.y = m_FlipVertical   ? centerY + (p.y - rect.yMin) * 0.5f   : rect.yMin + (p.y - rect.yMin) * 0.5f;
                v.position = p;
                sOut.Add(v);
            }

            // The count is captured so the copies reflect only the squeezed originals; Quarter
            // ends with four times the vertices.
            int sourceCount = sOut.Count;
            if (mirrorH) AddMirrored(sourceCount, true, false, centerX, centerY);
            if (mirrorV) AddMirrored(sourceCount, false, true, centerX, centerY);
            if (mirrorH && mirrorV) AddMirrored(sourceCount, true, true, centerX, centerY);

            vh.Clear();
            // The stream is a triangle list, and each copy keeps whole triangles, so the count
            // stays a multiple of three.
            vh.AddUIVertexTriangleStream(sOut);
        }

        static void AddMirrored(int count, bool mx, bool my, float cx, float cy)
        {
            for (int i = 0; i < count; i++)
            {
                UIVertex v = sOut[i];
                Vector3 p = v.position;
                // Reflects across the center: x' = 2·cx − x.
                if (mx) p.x = 2f * cx - p.x;
                if (my) p.y = 2f * cy - p.y;
                v.position = p;
                sOut.Add(v);
            }
        }
    }
}
