/*
 * Draws a circle marker, centred on a point or inscribed in a rectangle, filled with the
 * DisconnectComponent brush and outlined only when an Outline pen is set.
 */
using System;
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class NetworkLayout : PluginLoader
    {
        internal NetworkLayout(Int32 x, Int32 y) :
            base(x, y)
        {
        }

        /// <summary>
        /// The 12-by-12 box starts 6 left of and above the point, so (20, 30) gives a circle
        /// spanning 14 to 26 by 24 to 36.
        /// </summary>
        internal override void TestBitmap(System.Drawing.Graphics graphics, Int32 x, Int32 y,
                                          PathVisualAppearance pathAppearance)
        {
            graphics.FillEllipse(pathAppearance.DisconnectComponent, x - 6, y - 6, 12, 12);
            if (pathAppearance.Outline != null)
            {
                graphics.DrawEllipse(pathAppearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        /// <summary>
        /// Only rects[0] is read; an empty array throws.
        /// </summary>
        internal override void TestBitmap(System.Drawing.Graphics graphics, Rectangle[] rects, PathVisualAppearance pathAppearance)
        {
            graphics.FillEllipse(pathAppearance.DisconnectComponent, rects[0]);
            if (pathAppearance.Outline != null)
            {
                graphics.DrawEllipse(pathAppearance.Outline, rects[0]);
            }
        }
    }
}
