/*
 * Builds a colour-key mask from two colours, written as a min/max range for each colour component.
 * The parameterless constructor uses white for both ends, so only pure white is masked.
 * GetMaskObject returns null if either colour is null.
 */
namespace MivaFen.Graphics
{
	using Core.Cos;
	public class PdfColorMask : PdfImageMask
	{
		public PdfColorMask()
		{
			startColor = new PdfRgbColor(255, 255, 255);
			endColor = new PdfRgbColor(255, 255, 255);
		}
		public PdfColorMask(PdfColor startColor, PdfColor endColor)
		{
			this.startColor = startColor;
			this.endColor = endColor;
		}
		public PdfColor StartColor
		{
			get
			{
				return startColor;
			}
			set
			{
				startColor = value;
			}
		}
		public PdfColor EndColor
		{
			get
			{
				return endColor;
			}
			set
			{
				endColor = value;
			}
		}
		internal override PdfCosObject GetMaskObject()
		{
			PdfCosArray result = null;
			if (startColor != null)
			{
				if (endColor != null)
				{
					double[] colComp1 = startColor.Components;
					if (startColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
					{
						// RGB components are scaled to 0-255 and rounded by adding 0.5 and
						// truncating, e.g. 0.5 gives 128; components of other colour spaces are
						// used unscaled.
						colComp1 = new double[] { (int)(colComp1[0] * 255d + 0.5d), (int)(colComp1[1] * 255d + 0.5d), (int)(colComp1[2] * 255d + 0.5d) };
					}
					var colComp2 = endColor.Components;
					if (endColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
					{
						colComp2 = new double[] { (int)(colComp2[0] * 255d + 0.5d), (int)(colComp2[1] * 255d + 0.5d), (int)(colComp2[2] * 255d + 0.5d) };
					}
					// If the two colours have different component counts, only the shared leading
					// components are written.
					var maxLength = System.Math.Min(colComp1.Length, colComp2.Length);
					result = new PdfCosArray();
					for (int i = 0; i < maxLength; i++)
					{
						// The lower value always comes first, so the order of start and end does
						// not matter; e.g. start (1,0,0) and end (0.5,0,0) give [128 255 0 0 0 0].
						result.Add(new PdfCosNumber(System.Math.Min(colComp1[i], colComp2[i])));
						result.Add(new PdfCosNumber(System.Math.Max(colComp1[i], colComp2[i])));
					}
				}
			}
			return result;
		}
		PdfColor startColor;
		PdfColor endColor;
	}
}
