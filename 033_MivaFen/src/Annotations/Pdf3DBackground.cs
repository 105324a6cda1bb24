using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a 3D view background dictionary.
	/// </summary>
	public class Pdf3DBackground
	{
		private PdfCosDictionary cosDictionary;
		/// <overloads>
		/// Initializes a new instance of the Pdf3DBackground class.
		/// </overloads>
		/// <summary>
		/// Initializes a new instance of the Pdf3DBackground class.
		/// </summary>
		public Pdf3DBackground()
		{
			this.cosDictionary = new PdfCosDictionaryContainer();

			this.cosDictionary[PdfNames.Subtype] = PdfNames.SC;
			this.cosDictionary[PdfNames.Type] = PdfNames._3DBG;
			// New backgrounds use the DeviceRGB colour space with white, stored as components from
			// 0 to 1.
			this.cosDictionary[PdfNames.CS] = PdfNames.DeviceRGB;
			this.cosDictionary[PdfNames.EA] = new MivaFen.Core.Cos.PdfCosBoolean(false);

			PdfCosArray col = new PdfCosArray(new double[] { 1, 1, 1 });
			this.cosDictionary[PdfNames.C] = col;
		}
		/// <summary>
		/// Initializes a new instance of the Pdf3DBackground class.
		/// </summary>
		/// <param name="cosDictionary">The MivaFen.Core.Cos.PdfCosDictionary instance that represents the 3D background dictionary.</param>
		internal Pdf3DBackground(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		/// <summary>
		/// Gets or sets an MivaFen.Core.Cos.PdfCosDictionary that represents the 3D background dictionary.
		/// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosDictionary;
			}
			set
			{
				this.cosDictionary = value;
			}
		}
		/// <summary>
		/// Gets or sets the MivaFen.Graphics.PdfRgbColor instance that represents the background color.
		/// </summary>
		public PdfRgbColor Color
		{
			get
			{
				PdfRgbColor col = null;

				PdfCosArray colArray = this.cosDictionary[PdfNames.C] as PdfCosArray;
				// Any array without exactly three components reads as null rather than as a
				// partial colour.
				if (colArray != null && colArray.Length == 3)
				{
					// Components are scaled back to 0 to 255 and rounded; for example, 0.5 * 255 +
					// 0.5 gives 128.
					byte r = (byte)(colArray.GetElementAsNumber(0) * 255 + 0.5);
					byte g = (byte)(colArray.GetElementAsNumber(1) * 255 + 0.5);
					byte b = (byte)(colArray.GetElementAsNumber(2) * 255 + 0.5);

					col = new PdfRgbColor(r, g, b);
				}

				return col;
			}
			set
			{
				if (value != null)
				{
					PdfCosArray colArray = new PdfCosArray();
					// Bytes are stored as fractions; for example, 128 is stored as about 0.502.
					colArray.Add(new MivaFen.Core.Cos.PdfCosNumber(value.R / 255.0));
					colArray.Add(new MivaFen.Core.Cos.PdfCosNumber(value.G / 255.0));
					colArray.Add(new MivaFen.Core.Cos.PdfCosNumber(value.B / 255.0));

					this.cosDictionary[PdfNames.C] = colArray;
				}
				else
				{
					// Assigning null removes the colour key.
					this.cosDictionary[PdfNames.C] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the background color is extended through the region of the 3D annotation not covered by 3D artwork.
		/// </summary>
		public bool Extend
		{
			get
			{
				// A missing /EA reads as false.
				return this.cosDictionary.ProcessDirectory("/EA", false);
			}
			set
			{
				this.cosDictionary[PdfNames.EA] = new MivaFen.Core.Cos.PdfCosBoolean(value);
			}
		}
	}
}
