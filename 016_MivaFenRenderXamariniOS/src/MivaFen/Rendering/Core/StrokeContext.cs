/*
 * Carries the state of one stroke operation: the line style settings, the dash pattern with its
 * running position, the current point and two four-element work arrays. Every member is public and
 * hidden from editor completion by EditorBrowsable(Never). The copy constructor duplicates each
 * array, so a copy can be changed without touching its source.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class StrokeContext
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double Flatness;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfLineJoin LineJoin;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfLineCap LineCap;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double LineWidth;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double MiterLimit;
        /// <summary>
        /// Both constructors give Beg and Seg four elements, and the copy constructor copies only
        /// the first four of the source's.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] Beg, Seg;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Sn, Bn;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsDot;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] DashPattern;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double DashPhase;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Toggle;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Offset;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double Phase;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double CurrentX;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double CurrentY;

        /// <summary>
        /// Leaves DashPattern null, Toggle false and every number at zero; only Beg and Seg are
        /// allocated.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public StrokeContext()
        {
            Beg = new double[4];
			Seg = new double[4];
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public StrokeContext(StrokeContext src)
        {
            Flatness = src.Flatness;
            LineJoin = src.LineJoin;
            LineCap = src.LineCap;
            LineWidth = src.LineWidth;
            MiterLimit = src.MiterLimit;
			Beg = new double[4];
			// Array.Copy throws ArgumentException if src.Beg or src.Seg has fewer than four
			// elements, and ArgumentNullException if either is null.
			Array.Copy(src.Beg, Beg, 4);
			Seg = new double[4];
			Array.Copy(src.Seg, Seg, 4);
            Sn = src.Sn;
            Bn = src.Bn;
            IsDot = src.IsDot;
            // A null dash pattern stays null in the copy. Otherwise a new array of the same length
            // is filled, so later edits to either pattern do not reach the other.
            if (src.DashPattern != null)
            {
                DashPattern = new double[src.DashPattern.Length];
                Array.Copy(src.DashPattern, DashPattern, DashPattern.Length);
            }
            DashPhase = src.DashPhase;
            Toggle = src.Toggle;
            Offset = src.Offset;
            Phase = src.Phase;
            CurrentX = src.CurrentX;
            CurrentY = src.CurrentY;
        }
    }
}
