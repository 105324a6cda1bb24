/*
 * A pattern-filling brush: Color accepts only a non-null PdfPatternColor, while
 * UncoloredPatternPaintColor holds a separate, ordinary color.
 */
using System;

namespace MivaFen.Graphics
{
	public class PdfPatternBrush : PdfBrush
	{
		private PdfColor m_uncoloredPaintColor;

		public PdfPatternBrush(PdfPatternColor color) : base(color)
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
				// Null passes this check, so the paint color can be cleared.
				if (value is PdfPatternColor)
				{
					throw new ArgumentException("Cannot use a PdfPatternColor object as the uncolored pattern paint color.");
				}

				m_uncoloredPaintColor = value;
			}
		}
	}
}
