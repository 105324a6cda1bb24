/*
 * Holds line-stroking settings such as width, join, cap, miter limit, flatness and a dash pattern.
 * It also carries mutable fields such as Toggle, Offset, Phase and the current point. The copy
 * constructor duplicates every field and gives the copy its own arrays, so a saved context stays
 * unchanged when another one is edited.
 */
using System;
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

        /// <summary>
        /// Beg and Seg hold four elements after either constructor.
        /// </summary>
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
        /// <summary>
        /// The default constructor leaves this null.
        /// </summary>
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

		/// <summary>
		/// Initializes a new instance of the StrokeContext class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public StrokeContext()
        {
            Beg = new double[4];
            Seg = new double[4];
        }

		/// <summary>
		/// Initializes a new instance of the StrokeContext class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public StrokeContext(StrokeContext src)
        {
            // src must not be null, because reading its first field would throw.
            Flatness = src.Flatness;
            LineJoin = src.LineJoin;
            LineCap = src.LineCap;
            LineWidth = src.LineWidth;
            MiterLimit = src.MiterLimit;
            Beg = new double[4];
            // Exactly four values are copied, so src.Beg and src.Seg need at least four elements
            // or Array.Copy throws.
            Array.Copy(src.Beg, Beg, 4);
            Seg = new double[4];
            Array.Copy(src.Seg, Seg, 4);
            Sn = src.Sn;
            Bn = src.Bn;
            IsDot = src.IsDot;
            // A null pattern stays null in the copy; otherwise the copy gets its own array of the
            // same length.
            if (src.DashPattern != null)
            {
                DashPattern = new double[src.DashPattern.Length];
                Array.Copy(src.DashPattern, DashPattern, DashPattern.Length);
            }
            DashPhase = src.DashPhase;
            // Toggle, Offset and Phase are copied too, so the copy carries the same running
            // values.
            Toggle = src.Toggle;
            Offset = src.Offset;
            Phase = src.Phase;
            CurrentX = src.CurrentX;
            CurrentY = src.CurrentY;
        }
    }
}
