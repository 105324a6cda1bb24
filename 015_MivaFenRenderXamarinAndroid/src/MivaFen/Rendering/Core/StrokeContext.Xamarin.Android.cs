/*
 * Carries stroking parameters (flatness, line join, line cap, line width, miter limit) together
 * with dash settings, the Beg and Seg arrays, counters and a current point. The copy constructor
 * gives the new instance its own arrays, so changes to a copy's Beg, Seg or DashPattern leave the
 * source untouched. All other fields are assigned directly from the source.
 */
using System.ComponentModel;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StrokeContext
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Flatness;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfLineJoin LineJoin;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfLineCap LineCap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double LineWidth;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double MiterLimit;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Beg;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Seg;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Sn;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Bn;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsDot;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] DashPattern;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double DashPhase;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Toggle;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Offset;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Phase;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double CurrentX;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double CurrentY;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StrokeContext()
        {
            // Beg and Seg start as four zeros each, while DashPattern stays null until it is
            // assigned.
            this.Beg = new double[4];
            this.Seg = new double[4];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StrokeContext(StrokeContext src)
        {
            this.Flatness = src.Flatness;
            this.LineJoin = src.LineJoin;
            this.LineCap = src.LineCap;
            this.LineWidth = src.LineWidth;
            this.MiterLimit = src.MiterLimit;

            // Exactly four values are copied, so a source Beg or Seg shorter than four makes
            // Array.Copy throw ArgumentException, and elements past the fourth are dropped.
            this.Beg = new double[4];
            System.Array.Copy(src.Beg, this.Beg, 4);
            this.Seg = new double[4];
            System.Array.Copy(src.Seg, this.Seg, 4);
            this.Sn = src.Sn;
            this.Bn = src.Bn;
            this.IsDot = src.IsDot;

            // A null DashPattern stays null in the copy; otherwise the copy gets a new array of
            // the same length.
            if (src.DashPattern != null)
            {
                this.DashPattern = new double[src.DashPattern.Length];
                System.Array.Copy(src.DashPattern, this.DashPattern, this.DashPattern.Length);
            }

            this.DashPhase = src.DashPhase;
            this.Toggle = src.Toggle;
            this.Offset = src.Offset;
            this.Phase = src.Phase;
            this.CurrentX = src.CurrentX;
            this.CurrentY = src.CurrentY;
        }
    }
}
