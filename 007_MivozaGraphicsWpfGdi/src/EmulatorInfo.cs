using drawing = System.Drawing;
using System.Drawing.Drawing2D;
using PdfGraphics = MivaFen.Graphics;
using Core = MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Static helpers that turn PDF paths, matrices and number arrays into their System.Drawing
    /// forms.
    /// </summary>
    internal class EmulatorInfo
    {
        #region static

        /// <summary>
        /// Walks Operators from OperatorsStart, taking each operator's coordinates from Points in
        /// order starting at PointsStart, so the two arrays must stay in step.
        /// </summary>
        internal static GraphicsPath FreeVector(Core.GraphicPath path)
        {
            GraphicsPath p = new GraphicsPath();

            // A path whose first operator is not a move draws its first segment from the origin.
            float curx = 0;
            float cury = 0;
            float x, y, x2, y2, x3, y3;

            int pi = path.PointsStart;
            for (int oi = path.OperatorsStart; oi < path.OperatorsStart + path.OperatorsCount; oi++)
            {
                switch (path.Operators[oi])
                {
                    // A move only sets the current point and starts a new figure, so the next
                    // segment is not joined to the previous one.
                    case 0: // move
                        curx = (float)path.Points[pi++];
                        cury = (float)path.Points[pi++];
                        p.StartFigure();
                        break;

                    case 1: // line
                        x = (float)path.Points[pi++];
                        y = (float)path.Points[pi++];

                        p.AddLine(curx, cury, x, y);
                        curx = x;
                        cury = y;
                        break;

                    case 2: // bezier
                        x = (float)path.Points[pi++];
                        y = (float)path.Points[pi++];

                        x2 = (float)path.Points[pi++];
                        y2 = (float)path.Points[pi++];

                        x3 = (float)path.Points[pi++];
                        y3 = (float)path.Points[pi++];

                        p.AddBezier(curx, cury, x, y, x2, y2, x3, y3);
                        curx = x3;
                        cury = y3;
                        break;

                    // Two points follow here, because the first control point repeats the current
                    // point.
                    case 3: // bezier, first control point is the current point
                        x2 = (float)path.Points[pi++];
                        y2 = (float)path.Points[pi++];

                        x3 = (float)path.Points[pi++];
                        y3 = (float)path.Points[pi++];

                        p.AddBezier(curx, cury, curx, cury, x2, y2, x3, y3);
                        curx = x3;
                        cury = y3;
                        break;

                    // Two points follow here, because the second control point repeats the end
                    // point.
                    case 4: // bezier, second control point is the end point
                        x = (float)path.Points[pi++];
                        y = (float)path.Points[pi++];

                        x3 = (float)path.Points[pi++];
                        y3 = (float)path.Points[pi++];

                        p.AddBezier(curx, cury, x, y, x3, y3, x3, y3);
                        curx = x3;
                        cury = y3;
                        break;

                    // Operator codes outside 0 to 5 are skipped without consuming any points.
                    case 5: // close figure
                        p.CloseFigure();
                        break;
                }
            }

            return p;
        }

        /// <summary>
        /// A matrix whose linear part is all zero would collapse everything to one point, so its
        /// linear part is replaced with identity while TX and TY are kept.
        /// </summary>
        internal static Matrix OrderProcess(PdfGraphics.PdfMatrix GraphicsMatrix)
        {
            if (GraphicsMatrix.M11 == 0 && GraphicsMatrix.M12 == 0 && GraphicsMatrix.M21 == 0 && GraphicsMatrix.M22 == 0)
            {
                // artefact resolving
                GraphicsMatrix.M11 = 1;
                GraphicsMatrix.M22 = 1;
            }

            return new Matrix((float)GraphicsMatrix.M11,
                              (float)GraphicsMatrix.M12,
                              (float)GraphicsMatrix.M21,
                              (float)GraphicsMatrix.M22,
                              (float)GraphicsMatrix.TX,
                              (float)GraphicsMatrix.TY);
        }

        /// <summary>
        /// Copies element by element, narrowing each double to float, so precision past float range
        /// is lost; an empty array gives an empty array.
        /// </summary>
        internal static float[] SaveStub(double[] numbers)
        {
            float[] converted = new float[numbers.Length];
            for (int i = 0; i < numbers.Length; i++)
            {
                converted[i] = (float)numbers[i];
            }
            return converted;
        }
        #endregion
    }
}
