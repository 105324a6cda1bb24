/*
 * Draws a 12-pixel square marker with the FormatGroup brush. When an Outline pen is set, it
 * strokes the same square over the fill.
 */
using System.Drawing;
using MivaFen.View;

namespace MivaFen.View.Win
{
    internal class ClientCollection : DeviceEventArgs
    {
        #region Constructors
        internal ClientCollection(int x, int y)
            : base(x, y)
        {
        }
        #endregion

        #region DeviceVisualAppearance
        /// <summary>
        /// The square is centred on (x, y). For (100, 50) it spans 94 to 106 across and 44 to 56
        /// down.
        /// </summary>
        internal override void EnableWindow(Graphics graphics, int x, int y, PathVisualAppearance visualAppearance)
        {
            graphics.FillRectangle(visualAppearance.FormatGroup, x - 6, y - 6, 12, 12);
            if (visualAppearance.Outline != null)
            {
                graphics.DrawRectangle(visualAppearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        /// <summary>
        /// Only rectangles[0] is used, at its own size, and other entries are ignored. An empty
        /// array throws IndexOutOfRangeException.
        /// </summary>
        internal override void EnableWindow(Graphics graphics, System.Drawing.Rectangle[] rectangles, PathVisualAppearance visualAppearance)
        {
            graphics.FillRectangle(visualAppearance.FormatGroup, rectangles[0]);
            if (visualAppearance.Outline != null)
            {
                graphics.DrawRectangle(visualAppearance.Outline, rectangles[0]);
            }
        }
        #endregion
    }
}
