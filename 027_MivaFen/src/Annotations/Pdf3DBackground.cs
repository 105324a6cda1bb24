using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF 3D stream background settings.
	/// </summary>
	public class Pdf3DBackground
	{
		#region Data Members

		private PdfCosDictionary cosDictionary = null;

		#endregion Data Members

		#region Constructors and Destructor

		/// <summary>
		/// Constructs default instance of Pdf3DBackground class.
		/// </summary>
		public Pdf3DBackground()
		{
			// The new background uses a DeviceRGB white colour with no extension to the whole
			// view.
			cosDictionary = new PdfCosDictionaryContainer();

			cosDictionary[PdfNames.Subtype] = PdfNames.SC;
			cosDictionary[PdfNames.Type] = PdfNames._3DBG;
			cosDictionary[PdfNames.CS] = PdfNames.DeviceRGB;
			cosDictionary[PdfNames.EA] = new PdfCosBoolean(false);

			PdfCosArray color = new PdfCosArray(new double[] { 1, 1, 1 });
			cosDictionary[PdfNames.C] = color;
		}

		internal Pdf3DBackground(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		#endregion Constructors and Destructor

		#region Properties

		internal PdfCosDictionary CloneDirectory
		{
			get
			{
				return cosDictionary;
			}
			set
			{
				cosDictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets the background color of a 3D view.
		/// </summary>
		public PdfRgbColor Color
		{
			get
			{
				PdfRgbColor retVal = null;

				// Only a plain three-number array is read. Any other shape returns null.
				PdfCosArray color = cosDictionary[PdfNames.C] as PdfCosArray;
				if (color != null)
				{
					if (color.Length == 3)
					{
						// Components are stored in the range 0 to 1 and rounded to the nearest
						// byte. For example, 0.5 * 255 + 0.5 = 128.
						byte r = (byte)(color.GetElementAsNumber(0) * 255 + 0.5);
						byte g = (byte)(color.GetElementAsNumber(1) * 255 + 0.5);
						byte b = (byte)(color.GetElementAsNumber(2) * 255 + 0.5);
						retVal = new PdfRgbColor(r, g, b);
					}
				}

				return retVal;
			}
			set
			{
				// Each byte is divided by 255, so 255 becomes 1.0 and 51 becomes 0.2. Null clears
				// the C entry.
				if (value != null)
				{
					PdfCosArray color = new PdfCosArray();
					color.Add(new PdfCosNumber(value.R / 255d));
					color.Add(new PdfCosNumber(value.G / 255d));
					color.Add(new PdfCosNumber(value.B / 255d));
					cosDictionary[PdfNames.C] = color;
				}
				else
				{
					cosDictionary[PdfNames.C] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether background color of the 3D stream should be extended beyond it's borders throughout the whole the view port.
		/// </summary>
		public bool Extend
		{
			get
			{
				// If the EA entry is absent, this reads as false.
				return cosDictionary.ViewDomain(PdfNames.EA, false);
			}
			set
			{
				cosDictionary[PdfNames.EA] = new PdfCosBoolean(value);
			}
		}

		#endregion Properties
	}
}
