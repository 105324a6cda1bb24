using System;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Determines the color that is used when drawing a Pdf graphics object.
	/// </summary>
	public class PdfBrush
	{
		/// <summary>
		/// The color.
		/// </summary>
		protected PdfColor color;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfBrush"/> class.
		/// </summary>
		public PdfBrush() : this(new PdfRgbColor(0, 0, 0))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfBrush"/> class.
		/// </summary>
		/// <param name="color">
		/// The color.
		/// </param>
		public PdfBrush(PdfColor color)
		{
			Color = color;
		}

		/// <summary>
		/// Gets or sets the Pdf brush color.
		/// </summary>
		/// <returns>
		/// The pdf brush color.
		/// </returns>
		public virtual PdfColor Color
		{
			get
			{
				return color;
			}

			set
			{
				// Pattern colors are rejected here, so any color set through this setter,
				// including the constructor, is never a PdfPatternColor.
				if (value is PdfPatternColor)
				{
					throw new ArgumentException(MemoryInfo.BatchBuildMethod(76357));
				}
				else
				{
					color = value;
				}
			}
		}
	}
}
