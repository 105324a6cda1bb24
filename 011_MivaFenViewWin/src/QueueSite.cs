/*
 * Draws a square marker, centred on a point or filling a rectangle, with the DisconnectComponent
 * brush, edged only when an Outline pen is set.
 */
using System;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class QueueSite : PluginLoader
    {
        internal QueueSite(Int32 x, Int32 y) :
            base(x, y)
        {
        }

        /// <summary>
        /// The square reaches 6 on each side of the point, so (20, 30) covers x 14 to 26 and y 24
        /// to 36.
        /// </summary>
        internal override void TestBitmap(System.Drawing.Graphics graphics, Int32 x, Int32 y,
                                          PathVisualAppearance pathAppearance)
        {
            graphics.FillRectangle(pathAppearance.DisconnectComponent, x - 6, y - 6, 12, 12);
            if (pathAppearance.Outline != null)
            {
                graphics.DrawRectangle(pathAppearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        /// <summary>
        /// Only the first rectangle is drawn; an empty array throws.
        /// </summary>
        internal override void TestBitmap(System.Drawing.Graphics graphics, Rectangle[] rects, PathVisualAppearance pathAppearance)
        {
            graphics.FillRectangle(pathAppearance.DisconnectComponent, rects[0]);
            if (pathAppearance.Outline != null)
            {
                graphics.DrawRectangle(pathAppearance.Outline, rects[0]);
            }
        }
    }
}
