using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents a y operator from content stream operators set.
	/// </summary>
	public class PdfYCurveToOperator : PdfContentStreamOperator
	{
		/// <summary>
		/// The y operator uses the end point as its second control point, so only the first control
		/// point and the end point are stored.
		/// </summary>
		private double m_x1;

		private double m_y1;

		private double m_x3;

		private double m_y3;

		/// <summary>
		/// Initializes a new instance of the PdfYCurveToOperator class.
		/// </summary>
		public PdfYCurveToOperator()
			: base(PdfContentStreamOperatorType.YCurveTo)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfYCurveToOperator class with specified point coordinates.
		/// </summary>
		/// <param name="x1">An X position of the first curve point. </param>
		/// <param name="y1">An Y position of the first curve point. </param>
		/// <param name="x3">An X position of the third curve point. </param>
		/// <param name="y3">An Y position of the third curve point. </param>
		public PdfYCurveToOperator(double x1, double y1, double x3, double y3)
			: base(PdfContentStreamOperatorType.YCurveTo)
		{
			m_x1 = x1;
			m_y1 = y1;
			m_x3 = x3;
			m_y3 = y3;
		}

		/// <summary>
		/// Gets or sets X position of the first curve point.
		/// </summary>
		public double X1
		{
			get
			{
				return m_x1;
			}
			set
			{
				m_x1 = value;
			}
		}

		/// <summary>
		/// Gets or sets Y position of the first curve point.
		/// </summary>
		public double Y1
		{
			get
			{
				return m_y1;
			}
			set
			{
				m_y1 = value;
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
			// The operand order x1 y1 x3 y3 is fixed by y, and no second control point is written.
			PdfOperatorsHelper.WriteDouble(stream, new double[4] { m_x1, m_y1, m_x3, m_y3 });
			base.WriteOperator(stream);
		}
	}
}
