/*
 * Walks a horizontal run of pixels through a matrix and yields one 24.8 fixed-point source
 * coordinate per pixel. FormatEditor or DetachVector set up a DomainStack for each axis.
 * RebuildTeltanex reads their current values, and the static ViewMethod steps both forward, so
 * callers read and then advance once per pixel.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class LineService
    {
        private const int FixedShift = 8;
        private const int FixedScale = 256;

        private PdfMatrix matrix;
        private DomainStack xStepper;
        private DomainStack yStepper;

        internal LineService(PdfMatrix matrix)
        {
            this.matrix = matrix;
        }

        private LineService(PdfMatrix matrix, double x, double y, int count)
            : this(matrix)
        {
            FormatEditor(x, y, count);
        }


        internal PdfMatrix ViewDockingPane
        {
            get { return matrix; }
        }

        internal void FormatEditor(double x, double y, int count)
        {
            double tx = x;
            double ty = y;
            this.matrix.TransformPoint(ref tx, ref ty);
            // Scaling by 256 and adding 0.5 before the cast gives 24.8 fixed point, so 2.5 becomes
            // 640, which is texel 2 with fraction 128.
            int x0 = (int)(tx * FixedScale + 0.5);
            int y0 = (int)(ty * FixedScale + 0.5);

            // The end point lies count pixels to the right on the same row, so the steppers span
            // the run's two transformed ends.
            tx = x + count;
            ty = y;
            this.matrix.TransformPoint(ref tx, ref ty);
            int x1 = (int)(tx * FixedScale + 0.5);
            int y1 = (int)(ty * FixedScale + 0.5);

            xStepper = new DomainStack(x0, x1, count);
            yStepper = new DomainStack(y0, y1, count);
        }

        internal void DetachVector(double x, double y, int count)
        {
            this.matrix.TransformPoint(ref x, ref y);
            // Each stepper continues from its current value toward the newly transformed point
            // over count steps.
            xStepper = new DomainStack(xStepper.ViewMethod, (int)(x * FixedScale + 0.5), count);
            yStepper = new DomainStack(yStepper.ViewMethod, (int)(y * FixedScale + 0.5), count);
        }

        public static LineService ViewMethod(LineService line)
        {
            line.xStepper = DomainStack.RebuildTeltanex(line.xStepper);
            line.yStepper = DomainStack.RebuildTeltanex(line.yStepper);

            return line;
        }

        internal void RebuildTeltanex(ref int x, ref int y)
        {
            x = xStepper.ViewMethod;
            y = yStepper.ViewMethod;
        }
    }
}
