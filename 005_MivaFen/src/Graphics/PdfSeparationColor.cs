/*
 * Represents a colour in a separation colour space as a single tint, clamped to 0–1 and defaulting
 * to 1.
 */
namespace MivaFen.Graphics
{
	public class PdfSeparationColor : PdfColor
	{
		private double tint = 1.0;

		public PdfSeparationColor(PdfSeparationColorSpace colorSpace)
			: base(colorSpace)
		{
		}

		public double Tint
		{
			get
			{
				return tint;
			}
			// Clamps rather than rejects out-of-range values, so 1.5 is stored as 1 and −0.2 as 0.
			set
			{
				tint = value;
				if (tint < 0.0)
				{
					tint = 0.0;
				}
				if (tint > 1.0)
				{
					tint = 1.0;
				}
			}
		}

		public override bool Equals(object obj)
		{
			PdfSeparationColor pdfSeparationColor = obj as PdfSeparationColor;
			if (pdfSeparationColor == null)
			{
				return false;
			}
			// Requires the very same colour space object, not an equal one.
			if ((object)ColorSpace != (object)pdfSeparationColor.ColorSpace)
			{
				return false;
			}
			return pdfSeparationColor.Tint == Tint;
		}

		public override int GetHashCode()
		{
			return tint.GetHashCode();
		}

		/// <summary>
		/// Writes only the tint and returns 1, the count of components written.
		/// </summary>
		internal override int ChangeResource(double[] components, int offset)
		{
			components[offset] = tint;
			return 1;
		}

		public override PdfColor Copy()
		{
			return new PdfSeparationColor(ColorSpace as PdfSeparationColorSpace)
			{
				Tint = Tint
			};
		}
	}
}
