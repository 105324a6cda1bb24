/*
 * A pattern-stroking pen: Color accepts only a non-null PdfPatternColor, and
 * UncoloredPatternPaintColor stores a separate non-pattern color.
 */
using System;

namespace MivaFen.Graphics
{
	public class PdfPatternPen : PdfPen
	{
		private PdfColor m_uncoloredPaintColor;

		public PdfPatternPen(PdfPatternColor color, double width) : base(color, width)
		{
		}

		/// <summary>
		/// The base copy accepts a PdfPatternPen source only because this object is one too. The
		/// uncolored paint color is not copied and starts out null.
		/// </summary>
		public PdfPatternPen(PdfPatternPen pen) : base(pen)
		{
		}

		public override PdfColor Color
		{
			get
			{
				return color;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				if (!(value is PdfPatternColor))
				{
					throw new ArgumentException("Expecting a PdfPatternColor object");
				}

				color = value;
			}
		}

		public PdfColor UncoloredPatternPaintColor
		{
			get
			{
				return m_uncoloredPaintColor;
			}
			set
			{
				if (value is PdfPatternColor)
				{
					throw new ArgumentException("Cannot use a PdfPatternColor object as the uncolored pattern paint color.");
				}

				m_uncoloredPaintColor = value;
			}
		}
	}
}
