/*
 * Draws resize handles as circles, each filled with the brush found in appearance.SearchQueue and
 * outlined with the outline pen when one exists.
 */
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class DeploymentSet : BitmapType
    {
        #region Constructors

        internal DeploymentSet(int flags, int size)
            : base(flags, size)
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Centres a 12-pixel circle on (x, y), matching the grip size used by ExtractConfig.
        /// SearchQueue must be non-null, which NavigateMemory ensures while it paints.
        /// </summary>
        internal override void DisconnectView(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
            graphics.FillEllipse(appearance.SearchQueue, x - 6, y - 6, 12, 12);

            if (appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        /// <summary>
        /// Fills exactly the box that ExtractConfig computed, so the painted circle sits within the
        /// area DisconnectClient tests.
        /// </summary>
        internal override void DisconnectView(Graphics graphics, Rectangle[] rects, PathVisualAppearance appearance)
        {
            graphics.FillEllipse(appearance.SearchQueue, rects[0]);

            if (appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, rects[0]);
            }
        }

        #endregion
    }
}
