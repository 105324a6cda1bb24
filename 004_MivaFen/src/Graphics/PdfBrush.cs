using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Defines the <see cref="PdfColor"/> and the method used to paint fills, patterns and shadings.
	/// </summary>
	public class PdfBrush
	{
		protected PdfColor color;

		/// <summary>
		/// Creates a <see cref="PdfBrush"/> instance with default parameters.
		/// </summary>
		public PdfBrush()
			: this(new PdfRgbColor(0, 0, 0))
		{
		}

		/// <summary>
		/// Creates a <see cref="PdfBrush"/> instance with the <paramref name="color"/> parameter.
		/// </summary>
		/// <param name="color">Color.</param>
		public PdfBrush(PdfColor color)
		{
			// Goes through the Color setter, so the pattern-colour check also applies to
			// constructor input.
			this.Color = color;
		}

		/// <summary>
		/// Gets or sets the color that is used to fill the brush.
		/// </summary>
		public virtual PdfColor Color
		{
			get
			{
				return color;
			}
			set
			{
				// Only pattern colours are rejected; any other value, including null, is stored as
				// it is.
				PdfPatternColor patternColor = value as PdfPatternColor;
				if (patternColor != null)
				{
					throw new ArgumentException("PdfBrush can not use a pattern color.");
				}

				color = value;
			}
		}
	} // class PdfBrush
}
