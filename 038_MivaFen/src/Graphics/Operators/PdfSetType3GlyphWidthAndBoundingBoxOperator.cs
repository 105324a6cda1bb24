namespace MivaFen.Graphics.Operators
{
	using System;
	using System.IO;

	/// <summary>
	/// d1
	/// </summary>
	public class PdfSetType3GlyphWidthAndBoundingBoxOperator : PdfContentStreamOperator
	{
		private double _wx;
		private double _wy;
		private double _llx;
		private double _lly;
		private double _urx;
		private double _ury;

		/// <summary>
		/// Default instance of the PdfSetType3GlyphWidthAndBoundingBoxOperator class.
		/// </summary>
		public PdfSetType3GlyphWidthAndBoundingBoxOperator() : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
		{
		}

		/// <summary>
		/// Instance of the PdfSetType3GlyphWidthAndBoundingBoxOperator class.
		/// </summary>
		/// <param name="wx">Type 3 glyph width (x).</param>
		/// <param name="wy">Type 3 glyph width (y).</param>
		/// <param name="llx">Glyph bounding box x coordinate of the lower-left corner</param>
		/// <param name="lly">Glyph bounding box y coordinate of the lower-left corner</param>
		/// <param name="urx">Glyph bounding box x coordinate of the upper-right corner</param>
		/// <param name="ury">Glyph bounding box y coordinate of the upper-right corner</param>
		public PdfSetType3GlyphWidthAndBoundingBoxOperator(double wx, double wy, double llx, double lly, double urx, double ury) : base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
		{
			// Plain assignments with no check that the lower-left corner lies below and left of
			// the upper-right one.
			_wx = wx;
			_wy = wy;
			_llx = llx;
			_lly = lly;
			_urx = urx;
			_ury = ury;
		}

		/// <summary>
		/// Type 3 glyph width (x).
		/// </summary>
		public double WX
		{
			get
			{
				return _wx;
			}
			set
			{
				_wx = value;
			}
		}

		/// <summary>
		/// Type 3 glyph width (y).
		/// </summary>
		public double WY
		{
			get
			{
				return _wy;
			}
			set
			{
				_wy = value;
			}
		}

		/// <summary>
		/// Glyph bounding box x coordinate of the lower-left corner
		/// </summary>
		public double LLX
		{
			get
			{
				return _llx;
			}
			set
			{
				_llx = value;
			}
		}

		/// <summary>
		/// Glyph bounding box y coordinate of the lower-left corner
		/// </summary>
		public double LLY
		{
			get
			{
				return _lly;
			}
			set
			{
				_lly = value;
			}
		}

		/// <summary>
		/// Glyph bounding box x coordinate of the upper-right corner
		/// </summary>
		public double URX
		{
			get
			{
				return _urx;
			}
			set
			{
				_urx = value;
			}
		}

		/// <summary>
		/// Glyph bounding box y coordinate of the upper-right corner
		/// </summary>
		public double URY
		{
			get
			{
				return _ury;
			}
			set
			{
				_ury = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Writes the width pair, then the lower-left corner, then the upper-right corner,
			// followed by the operator.
			Helper.WriteNumbers(stream, _wx, _wy, _llx, _lly, _urx, _ury);
			base.WriteContent(stream);
		}
	}
}
