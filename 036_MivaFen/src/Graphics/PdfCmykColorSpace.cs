using System;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents predefined PDF device colorSpace.
	/// </summary>
	public class PdfCmykColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfCmykColorSpace"/> class.
		/// </summary>
		public PdfCmykColorSpace()
			: base(PdfNames.DeviceCMYK)
		{
			this.type = PdfColorSpaceType.Cmyk;
		}

		/// <summary>
		/// Shared instance handed to every PdfCmykColor created by the default constructor.
		/// </summary>
		private static PdfCmykColorSpace instance = new PdfCmykColorSpace();

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">An object to compare to this instance.</param>
		/// <returns>True if the specified object is equal to this colorSpace.</returns>
		public override bool Equals(object obj)
		{
			// Every instance of this type counts as equal, since the space has no state beyond its
			// fixed name and type.
			return (obj is PdfCmykColorSpace);
		}

		/// <summary>
		/// Gets instance of <see cref="PdfCmykColorSpace"/> class.
		/// </summary>
		public static PdfCmykColorSpace Instance
		{
			get
			{
				return instance;
			}
		}

		internal override string ValueType
		{
			get { return "Cmyk"; }
		}

		/// <summary>
		/// Returns the hash code for this colorSpace.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets the number of components in the color space.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return 4; }
		}

		internal override PdfColorSpaceType ColorSpaceValue
		{
			get { return PdfColorSpaceType.Cmyk; }
		}

		/// <summary>
		/// Converts specific color values in this color space to color values in rgb color space.
		/// </summary>
		/// <param name="color">The color component array.</param>
		/// <param name="colorOffset">The color component array offset.</param>
		/// <param name="rgb">The array containing the converted color component rgb color values.</param>
		/// <param name="rgbOffset">The resulting array offset.</param>
		/// <param name="threadID">The identifier of calling thread.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			double r = 0, g = 0, b = 0;

			// Leaves r, g and b at 0 unless the utility writes them.
			PdfColorUtility.ConvertCmykToRgb(color, colorOffset, ref r, ref g, ref b);

			// Scales 0 to 1 into 0 to 255 and rounds to nearest; example: 0.5 gives 128.
			rgb[rgbOffset] = (byte)(r * 255 + 0.5);
			rgb[rgbOffset + 1] = (byte)(g * 255 + 0.5);
			rgb[rgbOffset + 2] = (byte)(b * 255 + 0.5);
		}

		internal override void SetColor(double[] color, int colorOffset, double[] setColor, int setColorOffset)
		{
			// Copies four components in cyan, magenta, yellow, black order; both arrays need four
			// slots from their offsets.
			setColor[setColorOffset] = color[colorOffset];
			setColor[setColorOffset + 1] = color[colorOffset + 1];
			setColor[setColorOffset + 2] = color[colorOffset + 2];
			setColor[setColorOffset + 3] = color[colorOffset + 3];
		}

		internal override PdfColor GetColor(double[] color)
		{
			// Reads from index 0, not from an offset; the resulting constructor does no range
			// check.
			return new PdfCmykColor(color[0], color[1], color[2], color[3]);
		}
	}
}
