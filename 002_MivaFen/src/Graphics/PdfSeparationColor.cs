using System;

namespace MivaFen.Graphics
{

	/// <summary>
	/// Represents a separation color.
	/// </summary>
	public class PdfSeparationColor : PdfColor
	{
		/// <summary>
		/// A new separation color starts at full tint.
		/// </summary>
		private double tint = 1;

		/// <summary>
		/// Initializes a new instance of the PdfSeparationColor class with the specified color space.
		/// </summary>
		/// <param name="colorSpace">The PdfSeparationColorSpace for the color.</param>
		public PdfSeparationColor(PdfSeparationColorSpace colorSpace) : base(colorSpace)
		{

		}

		/// <summary>
		/// The level of ink or colorant to applied.
		/// </summary>
		public double Tint
		{
			get
			{
				return tint;
			}
			set
			{
				// Clamps the stored value to 0..1, e.g. 1.5 becomes 1 and -0.2 becomes 0. NaN
				// fails both comparisons and is stored as given.
				tint = value;
				if (tint < 0)
				{
					tint = 0;
				}
				if (tint > 1)
				{
					tint = 1;
				}
			}
		}

		/// <summary>
		/// Compares specified object with current object for equality.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>true if objects are equal.</returns>
		public override bool Equals(object obj)
		{
			PdfSeparationColor color = obj as PdfSeparationColor; 
			if (color == null)
			{
				return false;
			}
			// Color spaces are compared by reference. Two separately built spaces with the same
			// colorant therefore give unequal colors.
			if (!Object.ReferenceEquals(ColorSpace, color.ColorSpace))
			{
				return false;
			}
			return color.Tint == Tint;
		}

		/// <summary>
		/// Returns hash code for the PdfSeparationColor class.
		/// </summary>
		/// <returns>The hash code for the PdfSeparationColor.</returns>
		public override int GetHashCode()
		{
			// Hashes on tint only. This stays consistent with Equals, because equal colors always
			// share a tint.
			return tint.GetHashCode();
		}

		internal override int GetComponents(double[] color, int offset)
		{
			// A separation color has one component, the tint.
			color[offset] = tint;
			return 1;
		}

		/// <summary>
		/// Creates an copy of the specified PdfColor object.
		/// </summary>
		/// <returns>An PdfColor equivalent to the source object.</returns>
		public override PdfColor Copy()
		{
			// The copy shares the same color space instance, which keeps it Equal to the original.
			return new PdfSeparationColor(ColorSpace as PdfSeparationColorSpace) {Tint = Tint};
		}
	}
}
