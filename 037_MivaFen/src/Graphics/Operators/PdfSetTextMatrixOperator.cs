using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents a Tm operator from content stream operators set.
	/// </summary>
	public class PdfSetTextMatrixOperator : PdfContentStreamOperator
	{
		/// <summary>
		/// Operands a b c d e f of the text matrix, stored in the order Tm writes them.
		/// </summary>
		private double m_m11;

		private double m_m12;

		private double m_m21;

		private double m_m22;

		private double m_dx;

		private double m_dy;

		/// <summary>
		/// Initializes a new instance of the PdfSetTextMatrixOperator class.
		/// </summary>
		public PdfSetTextMatrixOperator()
			: base(PdfContentStreamOperatorType.SetTextMatrix)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfSetTextMatrixOperator class with specified parameters.
		/// </summary>
		public PdfSetTextMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy)
			: base(PdfContentStreamOperatorType.SetTextMatrix)
		{
			m_m11 = m11;
			m_m12 = m12;
			m_m21 = m21;
			m_m22 = m22;
			m_dx = dx;
			m_dy = dy;
		}

		/// <summary>
		/// Gets or sets element for x scaling.
		/// </summary>
		public double M11
		{
			get
			{
				return m_m11;
			}
			set
			{
				m_m11 = value;
			}
		}

		/// <summary>
		/// Gets or sets element for y shearing.
		/// </summary>
		public double M12
		{
			get
			{
				return m_m12;
			}
			set
			{
				m_m12 = value;
			}
		}

		/// <summary>
		/// Gets or sets element for x shearing.
		/// </summary>
		public double M21
		{
			get
			{
				return m_m21;
			}
			set
			{
				m_m21 = value;
			}
		}

		/// <summary>
		/// Gets or sets element for y scaling.
		/// </summary>
		public double M22
		{
			get
			{
				return m_m22;
			}
			set
			{
				m_m22 = value;
			}
		}

		/// <summary>
		/// Gets or sets element for x translation.
		/// </summary>
		public double DX
		{
			get
			{
				return m_dx;
			}
			set
			{
				m_dx = value;
			}
		}

		/// <summary>
		/// Gets or sets element for y translation.
		/// </summary>
		public double DY
		{
			get
			{
				return m_dy;
			}
			set
			{
				m_dy = value;
			}
		}

		/// <summary>
		/// Writes the six operands, then lets the base class write the operator name.
		/// </summary>
		internal override void WriteOperator(Stream stream)
		{
			// Order must stay m11 m12 m21 m22 dx dy, because Tm reads its operands by position and
			// any reorder changes the matrix.
			PdfOperatorsHelper.WriteDouble(stream, new double[6] { m_m11, m_m12, m_m21, m_m22, m_dx, m_dy });
			base.WriteOperator(stream);
		}
	}
}
