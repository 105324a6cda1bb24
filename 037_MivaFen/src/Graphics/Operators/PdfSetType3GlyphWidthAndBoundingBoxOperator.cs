using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents a d1 operator from content stream operators set.
	/// </summary>
	public class PdfSetType3GlyphWidthAndBoundingBoxOperator : PdfContentStreamOperator
	{
		/// <summary>
		/// Glyph width followed by the bounding box corners, in the order the d1 operator expects.
		/// </summary>
		private double m_wx;

		private double m_wy;

		private double m_llx;

		private double m_lly;

		private double m_urx;

		private double m_ury;

		/// <summary>
		/// Initializes a new instance of the PdfSetType3GlyphWidthAndBoundingBoxOperator class.
		/// </summary>
		public PdfSetType3GlyphWidthAndBoundingBoxOperator()
			: base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfSetType3GlyphWidthAndBoundingBoxOperator class with specified parameters.
		/// </summary>
		public PdfSetType3GlyphWidthAndBoundingBoxOperator(double wx, double wy, double llx, double lly, double urx, double ury)
			: base(PdfContentStreamOperatorType.SetType3GlyphWidthAndBoundingBox)
		{
			// Stored without checks, so the lower-left corner is not required to lie below or left
			// of the upper-right one.
			m_wx = wx;
			m_wy = wy;
			m_llx = llx;
			m_lly = lly;
			m_urx = urx;
			m_ury = ury;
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

		/// <summary>
		/// Gets or sets an x coordinate of the lower-left corner of the glyph bounding box.
		/// </summary>
		public double LLX
		{
			get
			{
				return m_llx;
			}
			set
			{
				m_llx = value;
			}
		}

		/// <summary>
		/// Gets or sets y coordinate of the lower-left corner of the glyph bounding box.
		/// </summary>
		public double LLY
		{
			get
			{
				return m_lly;
			}
			set
			{
				m_lly = value;
			}
		}

		/// <summary>
		/// Gets or sets x coordinate of the upper-right corner of the glyph bounding box.
		/// </summary>
		public double URX
		{
			get
			{
				return m_urx;
			}
			set
			{
				m_urx = value;
			}
		}

		/// <summary>
		/// Gets or sets y coordinate of the upper-right corner of the glyph bounding box.
		/// </summary>
		public double URY
		{
			get
			{
				return m_ury;
			}
			set
			{
				m_ury = value;
			}
		}

		internal override void WriteOperator(Stream stream)
		{
			// Order must stay wx wy llx lly urx ury, because d1 reads its operands by position and
			// swapping width and box values corrupts the glyph metrics.
			PdfOperatorsHelper.WriteDouble(stream, new double[6] { m_wx, m_wy, m_llx, m_lly, m_urx, m_ury });
			base.WriteOperator(stream);
		}
	}
}
