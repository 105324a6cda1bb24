using System;
using MivaFen.Core;
using MivaFen.Functions;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Gray color space.
	/// </summary>
	public class PdfGrayColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Creates a new instance of the PdfGrayColorSpace class.
		/// </summary>
		public PdfGrayColorSpace() 
			: base (PdfNames.DeviceGray)
		{
			type = PdfColorSpaceType.Gray;
		}

		/// <summary>
		/// Shared instance returned by Instance; new instances still compare equal to it.
		/// </summary>
		static PdfGrayColorSpace instance = new PdfGrayColorSpace();

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
		/// <param name="obj">The Object to compare with the current Object. </param>
		/// <filterpriority>2</filterpriority>
		public override bool Equals(object obj)
		{
			// Every gray color space is equal to any other, since the type carries no per-instance
			// state.
			return (obj is PdfGrayColorSpace);
		}

		/// <summary>
		/// Gets PdfGrayColorSpace singleton instance.
		/// </summary>
		public static PdfGrayColorSpace Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
		/// <filterpriority>2</filterpriority>
		public override int GetHashCode()
		{
			// Equals ignores instance identity, yet the hash comes from the base class.
			return base.GetHashCode();
		}

		internal override string PrintCommand
		{
			get { return MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14906); }
		}

		/// <summary>
		/// Gets number of color components for the color space.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return 1; }
		}

		internal override PdfColorSpaceType SearchView
		{
			get { return PdfColorSpaceType.Gray; }
		}

		/// <summary>
		/// Converts specified color from color space color to RGB.
		/// </summary>
		/// <param name="color">An array of color component values.</param>
		/// <param name="colorOffset">Position in the array of color component values.</param>
		/// <param name="rgb">An output array for RGB color values.</param>
		/// <param name="rgbOffset">Position in the output array for RGB color values.</param>
		/// <param name="threadID">Thread id for internal usage.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			// Clamping writes back into the caller's array, so out-of-range inputs are left at 0
			// or 1 after conversion.
			if (color[colorOffset] < 0) color[colorOffset] = 0;
			if (color[colorOffset] > 1) color[colorOffset] = 1;
			// Gray maps to equal red, green and blue bytes; the added 0.5 rounds to nearest, so
			// 0.5 gives 128 and 1 gives 255.
			rgb[rgbOffset] = rgb[rgbOffset + 1] = rgb[rgbOffset + 2] = (byte)(color[colorOffset] * 255 + 0.5);
		}

		internal override void AttachAspect(double[] source, int sourceOffset, double[] destination, int destinationOffset)
		{
			// One component is copied, matching ColorComponentCount.
			destination[destinationOffset] = source[sourceOffset];
		}

		internal override PdfColor SplitTeltanex(double[] components)
		{
			// A null or empty array yields gray 0, because the fresh one-element array holds zero.
			if (components == null || components.Length == 0)
				components = new double[1];
			return new PdfGrayColor(components[0]);
		}
	}
}
