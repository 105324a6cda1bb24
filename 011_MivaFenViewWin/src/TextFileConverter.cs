/*
 * Draws resize handles as squares, each filled with the brush in appearance.SearchQueue and
 * outlined with the outline pen when one exists.
 */
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class TextFileConverter : BitmapType
    {
        #region Constructors

        internal TextFileConverter(int flags, int size)
            : base(flags, size)
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Places a 12-pixel square centred on (x, y). SearchQueue must be non-null, which
        /// NavigateMemory ensures while it paints.
        /// </summary>
        internal override void DisconnectView(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
            graphics.FillRectangle(appearance.SearchQueue, x - 6, y - 6, 12, 12);

            if (appearance.Outline != null)
            {
                graphics.DrawRectangle(appearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        /// <summary>
        /// Draws exactly the box that ExtractConfig computed, so the painted handle matches the
        /// area DisconnectClient tests.
        /// </summary>
        internal override void DisconnectView(Graphics graphics, Rectangle[] rects, PathVisualAppearance appearance)
        {
            graphics.FillRectangle(appearance.SearchQueue, rects[0]);

            if (appearance.Outline != null)
            {
                graphics.DrawRectangle(appearance.Outline, rects[0]);
            }
        }

        #endregion
    }
}
