using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents a d0 operator from content stream operators set.
	/// </summary>
	public class PdfSetType3GlyphWidthOperator : PdfContentStreamOperator
	{
		/// <summary>
		/// Only the width is stored; d0 carries no bounding box.
		/// </summary>
		private double m_wx;

		private double m_wy;

		/// <summary>
		/// Initializes a new instance of the PdfSetType3GlyphWidthOperator class.
		/// </summary>
		public PdfSetType3GlyphWidthOperator()
			: base(PdfContentStreamOperatorType.SetType3GlyphWidth)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfSetType3GlyphWidthOperator class with specified parameters.
		/// </summary>
		public PdfSetType3GlyphWidthOperator(double wx, double wy)
			: base(PdfContentStreamOperatorType.SetType3GlyphWidth)
		{
			m_wx = wx;
			m_wy = wy;
		}

		/// <summary>
		/// Gets or sets the width in x direction.
		/// </summary>
		public double WX
		{
			get
			{
				return m_wx;
			}
			set
			{
				m_wx = value;
			}
		}

		/// <summary>
		/// Gets or sets the width in y direction.
		/// </summary>
		public double WY
		{
			get
			{
				return m_wy;
			}
			set
			{
				m_wy = value;
			}
		}

		internal override void WriteOperator(Stream stream)
		{
			// wx precedes wy, and both precede the operator name written by the base call.
			PdfOperatorsHelper.WriteDouble(stream, new double[2] { m_wx, m_wy });
			base.WriteOperator(stream);
		}
	}
}
