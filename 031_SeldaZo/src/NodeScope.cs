/*
 * Maps device coordinates through a PdfMatrix into image coordinates scaled by 256, which gives 8
 * fraction bits. NavigateDialog transforms the start and end of a span and hands each axis to a
 * ConnectionSet. Callers then alternate between NavigateSelection to read the current position and
 * TestGroup to advance. NavigateDialog must run before either of these.
 */
using MivaFen.Graphics;

namespace SeldaZo
{
    // Helper class representing affine transformation from device (user) space to fix point 2D space
    internal class NodeScope
    {
        private const int factor = 8;

        /// <summary>
        /// 256, so a value such as 2.3 becomes (int)(2.3 * 256 + 0.5) = 589.
        /// </summary>
        private const int scaleFactor = 1 << factor;

        private PdfMatrix cc;

        // for sampler
        private ConnectionSet rx, ry;

        internal NodeScope(PdfMatrix px)
        {
            this.cc = px;
        }

        private NodeScope(PdfMatrix px, double cx, double cy, int dd)
            : this(px)
        {
            NavigateDialog(cx, cy, dd);
        }

        internal PdfMatrix CheckProcess
        {
            get
            {
                return cc;
            }
        }

        /// <summary>
        /// Transforms the span start (cx, cy) and the point dd units to its right. Each axis then
        /// steps from the first result to the second over dd steps.
        /// </summary>
        internal void NavigateDialog(double cx, double cy, int dd)
        {
            double x = cx;
            double y = cy;

            cc.TransformPoint(ref x, ref y);

            int ux = (int)(x * scaleFactor + 0.5);
            int uy = (int)(y * scaleFactor + 0.5);

            x = cx + dd;
            y = cy;

            cc.TransformPoint(ref x, ref y);

            int vx = (int)(x * scaleFactor + 0.5);
            int vy = (int)(y * scaleFactor + 0.5);

            rx = new ConnectionSet(ux, vx, dd);
            ry = new ConnectionSet(uy, vy, dd);
        }

        /// <summary>
        /// Keeps the current position as the new start and retargets only the end point,
        /// transformed from (cx, cy).
        /// </summary>
        internal void ChangeDialog(double cx, double cy, int dd)
        {
            cc.TransformPoint(ref cx, ref cy);

            rx = new ConnectionSet(rx.TestGroup, (int)(cx * scaleFactor + 0.5), dd);
            ry = new ConnectionSet(ry.TestGroup, (int)(cy * scaleFactor + 0.5), dd);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static NodeScope TestGroup(NodeScope u)
        {
            u.rx = ConnectionSet.NavigateSelection(u.rx);
            u.ry = ConnectionSet.NavigateSelection(u.ry);
            return u;
        }

        internal void NavigateSelection(ref int rv, ref int sv)
        {
            rv = rx.TestGroup;
            sv = ry.TestGroup;
        }
    }
}
