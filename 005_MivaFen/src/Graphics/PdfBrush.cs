/*
 * Holds one brush color, defaulting to RGB (0, 0, 0); both constructors go through the Color
 * setter, which rejects PdfPatternColor values.
 */
using System;

namespace MivaFen.Graphics
{
	public class PdfBrush
	{
		protected PdfColor color;

		public PdfBrush()
			: this(new PdfRgbColor(0, 0, 0))
		{
		}

		public PdfBrush(PdfColor color)
		{
			Color = color;
		}

		public virtual PdfColor Color
		{
			get { return color; }
			set 
			{
				if (value is PdfPatternColor)
				{
					throw new ArgumentException("Pattern color are not allswed to use as a brush color.");
				}
				color = value; 
			}
		}
	}
}
