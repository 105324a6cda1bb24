/*
 * Carries the settings and running state of one stroke as public fields. These are line style,
 * dash pattern and phase, dash position, the current point, and two four-element buffers with
 * their counters. The default constructor allocates only the two buffers and leaves DashPattern
 * null. The copy constructor gives a fully separate copy, so later edits to either object's arrays
 * do not reach the other.
 */
namespace MivaFen.Rendering.Core
{
    using System.ComponentModel;
    using MivaFen.Graphics;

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
            // Beg and Seg are four elements long; the copy constructor copies exactly four, so a
            // shorter array assigned to either field makes copying throw.
            this.Beg = new double[4];
            this.Seg = new double[4];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StrokeContext(StrokeContext src)
        {
            // src must not be null; reading its first field would throw NullReferenceException.
            this.Flatness = src.Flatness;

            this.LineJoin = src.LineJoin;
            this.LineCap = src.LineCap;
            this.LineWidth = src.LineWidth;
            this.MiterLimit = src.MiterLimit;

            this.Beg = new double[4];
            System.Array.Copy(src.Beg, this.Beg, 4);

            this.Seg = new double[4];
            System.Array.Copy(src.Seg, this.Seg, 4);

            this.Sn = src.Sn;
            this.Bn = src.Bn;

            this.IsDot = src.IsDot;

            // A null dash pattern stays null in the copy; otherwise a new array of the same length
            // is filled, so the two patterns never share storage.
            if ((object)src.DashPattern != null)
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
