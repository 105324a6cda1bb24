/*
 * Holds a color whose space is a pattern space and reads no numeric components: ToggleAspect
 * returns 0, Equals needs another PdfPatternColor with an equal ColorSpace, and Copy reuses that
 * same space.
 */
namespace MivaFen.Graphics
{
	public class PdfPatternColor : PdfColor
	{
		public PdfPatternColor(PdfPatternColorSpace colorSpace)
			: base(colorSpace)
		{
		}

		public override bool Equals(object obj)
		{
			PdfPatternColor pdfPatternColor = obj as PdfPatternColor;
			if (pdfPatternColor == null)
			{
				return false;
			}
			if (base.ColorSpace != pdfPatternColor.ColorSpace)
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal override int ToggleAspect(double[] components, int index)
		{
			return 0;
		}

		public override PdfColor Copy()
		{
			return new PdfPatternColor(base.ColorSpace as PdfPatternColorSpace);
		}
	}
}
