namespace MivaFen.Graphics.Operators
{
	using System;
	using System.IO;

	/// <summary>
	/// d0
	/// </summary>
	public class PdfSetType3GlyphWidthOperator : PdfContentStreamOperator
	{
		private double _wx;
		private double _wy;

		/// <summary>
		/// Default instance of the PdfSetType3GlyphWidthOperator class.
		/// </summary>
		public PdfSetType3GlyphWidthOperator() : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
		{
		}

		/// <summary>
		/// Instance of the PdfSetType3GlyphWidthOperator class.
		/// </summary>
		/// <param name="wx">Type 3 glyph width (x).</param>
		/// <param name="wy">Type 3 glyph width (y).</param>
		public PdfSetType3GlyphWidthOperator(double wx, double wy) : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
		{
			// Both widths are stored without checks.
			_wx = wx;
			_wy = wy;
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

		internal override void WriteContent(Stream stream)
		{
			// Writes the width x, then the width y, then the operator.
			Helper.WriteNumbers(stream, _wx, _wy);
			base.WriteContent(stream);
		}
	}
}
