using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides setting for interpolating colors.
	/// </summary>
	public class PdfColorMask : PdfImageMask
	{
		private PdfColor startColor;
		private PdfColor endColor;

		/// <summary>
		/// Initializes a new instances of the PdfColorMask.
		/// </summary>
		public PdfColorMask()
		{
			this.startColor = new PdfRgbColor(255, 255, 255);
			this.endColor = new PdfRgbColor(255, 255, 255);
		}

		/// <summary>
		/// Initializes a new instances of the PdfColorMask.
		/// </summary>
		/// <param name="startColor">Starts color.</param>
		/// <param name="endColor">End color.</param>
		public PdfColorMask(PdfColor startColor, PdfColor endColor)
		{
			this.startColor = startColor;
			this.endColor = endColor;
		}

		/// <summary>
		/// Gets or sets start color. Default is white.
		/// </summary>
		public PdfColor StartColor
		{
			get { return startColor; }
			set { startColor = value; }
		}

		/// <summary>
		/// Gets or sets end color. Default is white.
		/// </summary>
		public PdfColor EndColor
		{
			get { return endColor; }
			set { endColor = value; }
		}

		/// <summary>
		/// Builds a decode array of start/end pairs per component, or null when either colour is
		/// null.
		/// </summary>
		internal override PdfCosObject DisconnectForm()
		{
			PdfCosArray decode = null;
			if (startColor != null)
			{
				if (endColor != null)
				{
					double[] values = startColor.ViewTreeNode;
					// RGB components are scaled to 0..255 and rounded, e.g. 0.5 becomes 128; other
					// colour spaces pass through unscaled.
					if (startColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
					{
						values = new double[]{(int)(values[0] * 255 + 0.5),
							(int)(values[1] * 255 + 0.5),
							(int)(values[2] * 255 + 0.5)
						};
					}

					double[] values1 = endColor.ViewTreeNode;
					if (endColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
					{
						values1 = new double[]{(int)(values1[0] * 255 + 0.5),
							(int)(values1[1] * 255 + 0.5),
							(int)(values1[2] * 255 + 0.5)
						};
					}

					decode = new PdfCosArray();
					// With mismatched component counts, only the shared leading components are
					// paired.
					int length = Math.Min(values.Length, values1.Length);
					for (int i = 0; i < length; i++)
					{
						decode.Add(new PdfCosNumber(values[i]));
						decode.Add(new PdfCosNumber(values1[i]));
					}
				}
			}

			return decode;
		}
	}
}
