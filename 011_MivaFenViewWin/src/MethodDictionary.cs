/*
 * Draws a circular marker filled with the FormatGroup brush. When an Outline pen is set, it is
 * drawn after the fill so the outline sits on top.
 */
using System.Drawing;
using MivaFen.View;

namespace MivaFen.View.Win
{
    internal class MethodDictionary : DeviceEventArgs
    {
        #region Constructors
        internal MethodDictionary(int x, int y)
            : base(x, y)
        {
        }
        #endregion

        #region DeviceVisualAppearance
        /// <summary>
        /// The circle has a 12-pixel diameter centred on (x, y), inside the box that starts at
        /// (x-6, y-6).
        /// </summary>
        internal override void EnableWindow(Graphics graphics, int x, int y, PathVisualAppearance visualAppearance)
        {
            graphics.FillEllipse(visualAppearance.FormatGroup, x - 6, y - 6, 12, 12);
            if (visualAppearance.Outline != null)
            {
                graphics.DrawEllipse(visualAppearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        /// <summary>
        /// The ellipse fills the bounds of rectangles[0] exactly, so a non-square rectangle gives
        /// an oval. Other entries are ignored.
        /// </summary>
        internal override void EnableWindow(Graphics graphics, System.Drawing.Rectangle[] rectangles, PathVisualAppearance visualAppearance)
        {
            graphics.FillEllipse(visualAppearance.FormatGroup, rectangles[0]);
            if (visualAppearance.Outline != null)
            {
                graphics.DrawEllipse(visualAppearance.Outline, rectangles[0]);
            }
        }
        #endregion
    }
}
