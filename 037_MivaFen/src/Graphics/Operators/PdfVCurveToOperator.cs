using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents a v operator from content stream operators set.
	/// </summary>
	public class PdfVCurveToOperator : PdfContentStreamOperator
	{
		/// <summary>
		/// The v operator takes the current point as its first control point, so only the second
		/// control point and the end point are stored.
		/// </summary>
		private double m_x2;

		private double m_y2;

		private double m_x3;

		private double m_y3;

		/// <summary>
		/// Initializes a new instance of the MivaFen.Graphics.Operators.PdfVCurveToOperator class.
		/// </summary>
		public PdfVCurveToOperator()
			: base(PdfContentStreamOperatorType.VCurveTo)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MivaFen.Graphics.Operators.PdfVCurveToOperator class with specified point coordinates.
		/// </summary>
		/// <param name="x2">An X position of the second curve point. </param>
		/// <param name="y2">An Y position of the second curve point. </param>
		/// <param name="x3">An X position of the third curve point. </param>
		/// <param name="y3">An Y position of the third curve point. </param>
		public PdfVCurveToOperator(double x2, double y2, double x3, double y3)
			: base(PdfContentStreamOperatorType.VCurveTo)
		{
			m_x2 = x2;
			m_y2 = y2;
			m_x3 = x3;
			m_y3 = y3;
		}

		/// <summary>
		/// Gets or sets X position of the second curve point.
		/// </summary>
		public double X2
		{
			get
			{
				return m_x2;
			}
			set
			{
				m_x2 = value;
			}
		}

		/// <summary>
		/// Gets or sets Y position of the second curve point.
		/// </summary>
		public double Y2
		{
			get
			{
				return m_y2;
			}
			set
			{
				m_y2 = value;
			}
		}

		/// <summary>
		/// Gets or sets X position of the third curve point.
		/// </summary>
		public double X3
		{
			get
			{
				return m_x3;
			}
			set
			{
				m_x3 = value;
			}
		}

		/// <summary>
		/// Gets or sets Y position of the third curve point.
		/// </summary>
		public double Y3
		{
			get
			{
				return m_y3;
			}
			set
			{
				m_y3 = value;
			}
		}

		internal override void WriteOperator(Stream stream)
		{
			// The operand order x2 y2 x3 y3 is fixed by v, and the current point is never written.
			PdfOperatorsHelper.WriteDouble(stream, new double[4] { m_x2, m_y2, m_x3, m_y3 });
			base.WriteOperator(stream);
		}
	}
}
