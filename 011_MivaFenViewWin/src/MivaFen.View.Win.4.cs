/*
 * Draws small point markers with GDI+. Three MemoryOptions subclasses draw a diamond, a circle and
 * a square, and each overrides two ProcessTeltanex overloads: one centres the marker on an x, y
 * point, the other uses the first rectangle of a bounds array. Every overload fills the shape with
 * the appearance's GeneratePane brush and outlines it only when Outline is non-null. SymbolLayout
 * holds an integer coordinate pair.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win {
    internal class ViewSite : MemoryOptions
    {
        internal ViewSite(int firstValue, int secondValue) : base(firstValue, secondValue)
        {
        }

        internal override void ProcessTeltanex(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
            // The using block disposes the temporary path once it has been filled and outlined.
            using(GraphicsPath path = CreateDiamondPath(x, y))
            {
                graphics.FillPath(appearance.GeneratePane, path);

                if(appearance.Outline != null)
                {
                    graphics.DrawPath(appearance.Outline, path);
                }
            }
        }

        internal override void ProcessTeltanex(Graphics graphics, Rectangle[] bounds, PathVisualAppearance appearance)
        {
            // Only the centre of bounds[0] is used, so the diamond keeps its inherited userDataID
            // size whatever the rectangle's dimensions. An empty array throws
            // IndexOutOfRangeException.
            using(GraphicsPath path = CreateDiamondPath(bounds[0].X + bounds[0].Width / 2, bounds[0].Y + bounds[0].Height / 2))
            {
                graphics.FillPath(appearance.GeneratePane, path);

                if(appearance.Outline != null)
                {
                    graphics.DrawPath(appearance.Outline, path);
                }
            }
        }

        /// <summary>
        /// Builds a closed four-point diamond whose width and height both come from userDataID,
        /// halved by integer division. For centre (50, 50) and userDataID 10 the points are (50,
        /// 45), (55, 50), (50, 55), (45, 50); a value of 11 gives the same points.
        /// </summary>
        private GraphicsPath CreateDiamondPath(int centerX, int centerY)
        {
            GraphicsPath result = new GraphicsPath();

            result.StartFigure();

            result.AddLines(new Point[] {
                new Point(centerX, centerY - userDataID / 2),
                new Point(centerX + userDataID / 2, centerY),
                new Point(centerX, centerY + userDataID / 2),
                new Point(centerX - userDataID / 2, centerY)
            });

            result.CloseFigure();

            return result;
        }
    }
}

namespace MivaFen.View.Win {
    internal class TextFileSerializer : MemoryOptions
    {
        internal TextFileSerializer(int firstValue, int secondValue) : base(firstValue, secondValue)
        {
        }

        internal override void ProcessTeltanex(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
            // The circle is a fixed 12 pixels across, with its box starting 6 pixels up and left
            // of the point, so (20, 30) gives a box from (14, 24) to (26, 36).
            graphics.FillEllipse(appearance.GeneratePane, x - 6, y - 6, 12, 12);

            if(appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        internal override void ProcessTeltanex(Graphics graphics, Rectangle[] bounds, PathVisualAppearance appearance)
        {
            // Here the ellipse is inscribed in bounds[0], so its size follows the rectangle rather
            // than the fixed 12 pixels.
            graphics.FillEllipse(appearance.GeneratePane, bounds[0]);

            if(appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, bounds[0]);
            }
        }
    }
}

namespace MivaFen.View.Win {
    internal class TeltanexSettings : MemoryOptions
    {
        internal TeltanexSettings(int firstValue, int secondValue) : base(firstValue, secondValue)
        {
        }

        internal override void ProcessTeltanex(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
            // Uses the same fixed 12 by 12 box as the circle marker, centred on the point.
            graphics.FillRectangle(appearance.GeneratePane, x - 6, y - 6, 12, 12);

            if(appearance.Outline != null)
            {
                graphics.DrawRectangle(appearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        internal override void ProcessTeltanex(Graphics graphics, Rectangle[] bounds, PathVisualAppearance appearance)
        {
            // The square covers bounds[0] exactly, ignoring any further rectangles in the array.
            graphics.FillRectangle(appearance.GeneratePane, bounds[0]);

            if(appearance.Outline != null)
            {
                graphics.DrawRectangle(appearance.Outline, bounds[0]);
            }
        }
    }
}

namespace MivaFen.View.Win {
    /// <summary>
    /// Mutable value type, so setting X or Y on a copy leaves the original unchanged.
    /// </summary>
    internal struct SymbolLayout
    {
        private int x;

        private int y;

        internal SymbolLayout(int x, int y)
        {
            // Both fields are assigned before the property setters run because a struct
            // constructor must definitely assign every field before calling members on this.
            this.x = 0;

            this.y = 0;

            this.X = x;

            Y = y;
        }

        internal int X
        {
            get
            {
                return x;
            }

            set
            {
                x = value;
            }
        }

        internal int Y
        {
            get
            {
                return y;
            }

            set
            {
                y = value;
            }
        }
    }
}
