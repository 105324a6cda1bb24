using MivaFen.Core;

namespace MivaFen.Graphics
{
	/// <summary>
	/// The class representing DeviceCMYK color space.
	/// </summary>
	public class PdfCmykColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Creates an instance of <see cref="PdfCmykColorSpace"/>.
		/// </summary>
		public PdfCmykColorSpace() : base(PdfNames.DeviceCMYK)
		{
			type = PdfColorSpaceType.Cmyk;
		}
		
		/// <summary>
		/// A shared instance created at type load; the public constructor still allows further
		/// instances, which Equals treats as equal.
		/// </summary>
		private static PdfCmykColorSpace m_instance = new PdfCmykColorSpace();

		/// <summary>
		/// Determines whether the specified <see cref="PdfCmykColorSpace" /> is equal to this instance.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Any two PdfCmykColorSpace objects are equal, since DeviceCMYK has no parameters.
			return (obj is PdfCmykColorSpace);
		}

		/// <summary>
		/// Gets instance of <see cref="PdfCmykColorSpace"/> class representing DeviceCMYK color space.
		/// </summary>
		public static PdfCmykColorSpace Instance
		{
			get { return m_instance; }
		}


		internal override string PrintCommand
		{
			get { return "DeviceCMYK"; }
		}


		/// <summary>
		/// Returns the hashcode for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer that is the hash code for this instance.
		/// </returns>
		public override int GetHashCode()
		{
			// Uses the base hash, so equal instances may hash differently unless the base hash is
			// the same for every DeviceCMYK instance.
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets the number of color components in this color space.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return 4; }
		}

		internal override PdfColorSpaceType DeviceColorSpaceType
		{
			get { return PdfColorSpaceType.Cmyk; }
		}


		/// <summary>
		/// Converts color to RGB equivalent.
		/// </summary>
		/// <param name="color">The color value to convert.</param>
		/// <param name="colorOffset">The color value array offset.</param>
		/// <param name="rgb">The RGB output. Red value can be found at <paramref name="rgbOffset"/>, green at <paramref name="rgbOffset"/> + 1, blue at <paramref name="rgbOffset"/> + 2. </param>
		/// <param name="rgbOffset">The offset in output RGB array.</param>
		/// <param name="threadID">The ID of thread on which method was called.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			double r = 0, g = 0, b = 0;
			PdfColorUtility.ConvertCmykToRgb(color, colorOffset, ref r, ref g, ref b);
			// The byte cast has no clamping, so r, g and b are expected to lie within 0.0 to 1.0
			// here.
			rgb[rgbOffset] = (byte)(r * 255.0 + 0.5);
			rgb[rgbOffset + 1] = (byte)(g * 255.0 + 0.5);
			rgb[rgbOffset + 2] = (byte)(b * 255.0 + 0.5);
		}

		internal override void ConvertToDeviceColor(double[] sourceData, int sourceIndex, double[] destData, int destIndex)
		{
			// DeviceCMYK is already its own device space, so the four components are copied
			// through unchanged.
			destData[destIndex] = sourceData[sourceIndex];
			destData[destIndex + 1] = sourceData[sourceIndex+ 1];
			destData[destIndex + 2] = sourceData[sourceIndex+ 2];
			destData[destIndex + 3] = sourceData[sourceIndex+ 3];
		}

		internal override PdfColor CreateColor(double[] sourceData)
		{
			// Reads the first four values as C, M, Y and K; sourceData needs at least 4 items.
			var newColor = new PdfCmykColor(sourceData[0], sourceData[1], sourceData[2], sourceData[3]);
			return newColor;
		}

	}
}
