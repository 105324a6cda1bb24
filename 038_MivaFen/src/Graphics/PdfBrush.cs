/*
 * Holds the fill color used to paint. It defaults to black RGB, and the Color setter, which the
 * constructor also goes through, rejects pattern colors with ArgumentException.
 */
using System;

namespace MivaFen.Graphics
{
	public class PdfBrush
	{
		protected PdfColor color;

		public virtual PdfColor Color
		{
			get
			{
				return color;
			}
			set
			{
				if (value is PdfPatternColor)
				{
					throw new ArgumentException("Pattern colors are not supported.");
				}
				color = value;
			}
		}

		public PdfBrush()
			: this(new PdfRgbColor(0, 0, 0))
		{
		}

		public PdfBrush(PdfColor color)
		{
			Color = color;
		}
	}
}
