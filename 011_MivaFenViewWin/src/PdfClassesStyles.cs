/*
 * Draws editing handles as either a filled circle or a filled square, each with an outline only
 * when the appearance supplies one. Each renderer has two overloads: one centers a fixed 12-pixel
 * shape on a point, and the other fills the first rectangle of a supplied bounds array.
 */
namespace MivaFen.View.Win
{
    internal class CircleHandleRenderer : HandleRenderer
    {
        internal CircleHandleRenderer(int x, int y) : base(x, y)
        {
        }

        internal override void DrawHandle(System.Drawing.Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
            // Offsetting by 6 and using size 12 centers the handle on (x, y); for x=100, y=40 the
            // ellipse spans (94,34) to (106,46).
            graphics.FillEllipse((System.Drawing.Brush)appearance.Fill, x - 6, y - 6, 12, 12);
            // Outline is optional, so a null outline leaves only the filled shape.
            if (appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        internal override void DrawHandle(System.Drawing.Graphics graphics, System.Drawing.Rectangle[] bounds, PathVisualAppearance appearance)
        {
            // Only bounds[0] is drawn, so the array must hold at least one rectangle.
            graphics.FillEllipse((System.Drawing.Brush)appearance.Fill, bounds[0]);
            if (appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, bounds[0]);
            }
        }
    }

    internal class SquareHandleRenderer : HandleRenderer
    {
        internal SquareHandleRenderer(int x, int y) : base(x, y)
        {
        }

        internal override void DrawHandle(System.Drawing.Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
            // The square uses the same centered 12-pixel box as the circle handle.
            graphics.FillRectangle((System.Drawing.Brush)appearance.Fill, x - 6, y - 6, 12, 12);
            if (appearance.Outline != null)
            {
                graphics.DrawRectangle(appearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        internal override void DrawHandle(System.Drawing.Graphics graphics, System.Drawing.Rectangle[] bounds, PathVisualAppearance appearance)
        {
            graphics.FillRectangle((System.Drawing.Brush)appearance.Fill, bounds[0]);
            if (appearance.Outline != null)
            {
                graphics.DrawRectangle(appearance.Outline, bounds[0]);
            }
        }
    }
}
