using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents a Tw operator from content stream operators set.
	/// </summary>
	public class PdfSetWordSpacingOperator : PdfContentStreamOperator
	{
		/// <summary>
		/// Extra spacing added at each word gap, in unscaled text space units.
		/// </summary>
		private double m_wordSpacing;

		/// <summary>
		/// Initializes a new instance of the PdfSetWordSpacingOperator class.
		/// </summary>
		public PdfSetWordSpacingOperator()
			: base(PdfContentStreamOperatorType.SetWordSpacing)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfSetWordSpacingOperator class with specified word spacing.
		/// </summary>
		public PdfSetWordSpacingOperator(double wordSpacing)
			: base(PdfContentStreamOperatorType.SetWordSpacing)
		{
			m_wordSpacing = wordSpacing;
		}

		/// <summary>
		/// Gets or sets word spacing.
		/// </summary>
		public double WordSpacing
		{
			get
			{
				return m_wordSpacing;
			}
			set
			{
				m_wordSpacing = value;
			}
		}

		internal override void WriteOperator(Stream stream)
		{
			// The single spacing operand must come before the operator name that the base call
			// writes.
			PdfOperatorsHelper.WriteDouble(stream, new double[1] { m_wordSpacing });
			base.WriteOperator(stream);
		}
	}
}
