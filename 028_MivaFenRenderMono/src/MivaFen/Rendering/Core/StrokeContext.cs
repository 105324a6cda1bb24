/*
 * Holds the stroking parameters together with the running dash and segment state for one stroke.
 * The default constructor allocates the two four-element arrays Beg and Seg and leaves DashPattern
 * null. The copy constructor gives the copy its own arrays, so changing a copy's Beg, Seg or
 * DashPattern never touches the source.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class StrokeContext
	{
		[EditorBrowsable( EditorBrowsableState.Never )]
		public StrokeContext()
		{
			Beg  = new double[ 4 ];
			Seg  = new double[ 4 ];
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public StrokeContext( StrokeContext src )
		{
			Flatness = src.Flatness;
			LineJoin = src.LineJoin;
			LineCap = src.LineCap;
			LineWidth = src.LineWidth;
			MiterLimit = src.MiterLimit;

			// src.Beg and src.Seg must each hold at least four elements, or Array.Copy throws.
			Beg = new double[ 4 ];
			Array.Copy( src.Beg, Beg, 4 );
			Seg = new double[ 4 ];
			Array.Copy( src.Seg, Seg, 4 );
			Sn = src.Sn;
			Bn = src.Bn;
			IsDot = src.IsDot;
			// A null dash pattern stays null in the copy; otherwise a new array of the same length
			// is filled, so the two patterns can be edited independently.
			if( (src.DashPattern != null) )
			{
				DashPattern = new double[ src.DashPattern.Length ];
				Array.Copy( src.DashPattern, DashPattern, DashPattern.Length );
			}
			DashPhase = src.DashPhase;
			Toggle = src.Toggle;
			Offset = src.Offset;
			Phase = src.Phase;
			CurrentX = src.CurrentX;
			CurrentY = src.CurrentY;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double Flatness;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PdfLineJoin LineJoin;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public PdfLineCap LineCap;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double LineWidth;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double MiterLimit;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double[] Beg;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double[] Seg;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public int Sn;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public int Bn;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool IsDot;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double[] DashPattern;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double DashPhase;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool Toggle;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public int Offset;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double Phase;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double CurrentX;

		[EditorBrowsable( EditorBrowsableState.Never )]
		public double CurrentY;
	}
}
