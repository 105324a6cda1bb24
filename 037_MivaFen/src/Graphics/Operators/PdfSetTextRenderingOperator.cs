using System.IO;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Presents a Tr operator for content stream operators set.
	/// </summary>
	public class PdfSetTextRenderingOperator : PdfContentStreamOperator
	{
		private int m_textRendering;

		/// <summary>
		/// Initializes a new instance of the PdfSetTextRenderingOperator class.
		/// </summary>
		public PdfSetTextRenderingOperator()
			: base(PdfContentStreamOperatorType.SetTextRendering)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfSetTextRenderingOperator class with specified text rendering mode.
		/// </summary>
		public PdfSetTextRenderingOperator(int textRendering)
			: base(PdfContentStreamOperatorType.SetTextRendering)
		{
			// The constructor stores the value as given; only the TextRendering setter clamps it.
			m_textRendering = textRendering;
		}

		/// <summary>
		/// Gets or sets text rendering mode. Rendering mode value should be an integer in the range 0 to 7.
		/// </summary>
		public int TextRendering
		{
			get
			{
				return m_textRendering;
			}
			set
			{
				// Clamps to the range 0 to 7, so -3 becomes 0 and 12 becomes 7.
				m_textRendering = ((value >= 0) ? ((value > 7) ? 7 : value) : 0);
			}
		}

		internal override void WriteOperator(Stream stream)
		{
			// Written as an integer because the Tr operand is an integer mode number.
			PdfOperatorsHelper.WriteLong(stream, new long[1] { m_textRendering });
			base.WriteOperator(stream);
		}
	}
}
