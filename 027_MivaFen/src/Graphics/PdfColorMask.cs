using System;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the color value range that should be masked. Pixels which color is in range won't be shown.
	/// </summary>
	public class PdfColorMask : PdfImageMask
	{
		private PdfColor startColor;
		private PdfColor endColor;

		/// <summary>
		/// Creates a color mask.
		/// </summary>
		public PdfColorMask()
		{
			// With no colours given, the mask range is pure white to pure white.
			startColor = new PdfRgbColor(255, 255, 255);
			endColor = new PdfRgbColor(255, 255, 255);
		}

		/// <summary>
		/// Creates a color mask.
		/// </summary>
		/// <param name="startColor">The start color of the mask range.</param>
		/// <param name="endColor">The end color of the mask range.</param>
		public PdfColorMask(PdfColor startColor, PdfColor endColor)
		{
			this.startColor = startColor;
			this.endColor = endColor;
		}

		/// <summary>
		/// Gets or sets the start color of the mask range. 
		/// </summary>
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

		/// <summary>
		/// Gets or sets the end color of the mask range. 
		/// </summary>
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

		internal override PdfCosObject Register()
		{
			PdfCosArray maskArr = null;
			if ((startColor != null) && (endColor != null))
			{
				// Component arrays are taken from each colour; RGB components are converted to
				// 0..255 integers, rounding to nearest, e.g. 0.5 becomes 128.
				double[] startArr = startColor.ListBuilder;
				double[] endArr = endColor.ListBuilder;

				if (startColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
					startArr = new double[] { (int)(startArr[0] * 255 + 0.5), (int)(startArr[1] * 255 + 0.5), (int)(startArr[2] * 255 + 0.5) };

				if (endColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
					endArr = new double[] { (int)(endArr[0] * 255 + 0.5), (int)(endArr[1] * 255 + 0.5), (int)(endArr[2] * 255 + 0.5) };


				// Start and end values are interleaved per component as min, max pairs; extra
				// components of the longer colour are ignored.
				int coloringLen = Math.Min(startArr.Length, endArr.Length);
				maskArr = new PdfCosArray();
				for (int i = 0; i < coloringLen; i++)
				{
					maskArr.Add(new PdfCosNumber(startArr[i]));
					maskArr.Add(new PdfCosNumber(endArr[i]));
				}
			}

			// Returns null when either colour is null.
			return maskArr;
		}
	}
}
