/*
 * Holds the mutable state of one stroke: line style (width, join, cap, miter limit, flatness), two
 * four-element coordinate arrays with their counters, the dash pattern with its position, and the
 * current point. The copy constructor makes an independent snapshot, so changes to the copy's
 * arrays do not reach the source.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class StrokeContext
	{
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Flatness;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfLineJoin LineJoin;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfLineCap LineCap;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double LineWidth;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double MiterLimit;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] Beg;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] Seg;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Sn;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Bn;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsDot;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] DashPattern;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double DashPhase;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool Toggle;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Offset;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Phase;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double CurrentX;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double CurrentY;

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StrokeContext()
		{
			// Both arrays start as four zeros; DashPattern stays null until assigned.
			Beg = new double[4];
			Seg = new double[4];
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StrokeContext(StrokeContext src)
		{
			// src must not be null, or this first read throws NullReferenceException.
			Flatness = src.Flatness;
			LineJoin = src.LineJoin;
			LineCap = src.LineCap;
			LineWidth = src.LineWidth;
			MiterLimit = src.MiterLimit;

			// Fresh arrays rather than shared references; Array.Copy throws ArgumentException if
			// src.Beg or src.Seg holds fewer than 4 elements.
			Beg = new double[4];
			Array.Copy(src.Beg, Beg, 4);
			Seg = new double[4];
			Array.Copy(src.Seg, Seg, 4);
			Sn = src.Sn;
			Bn = src.Bn;
			IsDot = src.IsDot;

			// A null source pattern leaves the copy's DashPattern null, which users of the copy
			// must still handle.
			if (src.DashPattern != null)
			{
				DashPattern = new double[src.DashPattern.Length];
				Array.Copy(src.DashPattern, DashPattern, DashPattern.Length);
			}

			// The scalar dash and position fields are copied by value.
			DashPhase = src.DashPhase;
			Toggle = src.Toggle;
			Offset = src.Offset;
			Phase = src.Phase;
			CurrentX = src.CurrentX;
			CurrentY = src.CurrentY;
		}
	}
}
