using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Presents a Ts operator for content stream operators set.
	/// </summary>
	public class PdfSetTextRiseOperator : PdfContentStreamOperator
	{
		private double m_textRise;

		/// <summary>
		/// Initializes a new instance of the PdfSetTextRiseOperator class.
		/// </summary>
		public PdfSetTextRiseOperator()
			: base(PdfContentStreamOperatorType.SetTextRise)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfSetTextRiseOperator class with specified text rise.
		/// </summary>
		public PdfSetTextRiseOperator(double textRise)
			: base(PdfContentStreamOperatorType.SetTextRise)
		{
			// Stored as given, so negative values are allowed and lower the baseline.
			m_textRise = textRise;
		}

		/// <summary>
		/// Gets or sets text rise.
		/// </summary>
		public double TextRise
		{
			get
			{
				return m_textRise;
			}
			set
			{
				m_textRise = value;
			}
		}

		internal override void WriteOperator(Stream stream)
		{
			// The single rise operand must come before the operator name that the base call
			// writes.
			PdfOperatorsHelper.WriteDouble(stream, new double[1] { m_textRise });
			base.WriteOperator(stream);
		}
	}
}
