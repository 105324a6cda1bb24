using System.ComponentModel;
using MivaFen.Core;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a DeviceRgb pdf color space.
	/// </summary>
	public class PdfRgbColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Initializes a new instance of the PdfRgbColorSpace class.
		/// </summary>
		private static PdfRgbColorSpace instance = new PdfRgbColorSpace();

		public PdfRgbColorSpace() : base(PdfNames.DeviceRGB)
		{
			// Sets the type to Rgb so that code checking the type treats this space as RGB.
			type = PdfColorSpaceType.Rgb;
		}

		/// <summary>
		/// A shared DeviceRGB color space.
		/// </summary>
		public static PdfRgbColorSpace Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Determines whether two Object instances are equal.
		/// </summary>
		/// <param name="obj">Object to compare.</param>
		/// <returns>true if objects are equal.</returns>
		public override bool Equals(object obj)
		{
			// Any two PdfRgbColorSpace instances are equal, because this space carries no
			// parameters.
			PdfRgbColorSpace cs = obj as PdfRgbColorSpace;
			if (cs == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the hash code for this PdfRgbColorSpace.
		/// </summary>
		/// <returns>Hash code for this object.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets the name of the color space.
		/// </summary>
		internal override string Name
		{
			get
			{
				// The name is returned with its leading slash, in the form of a PDF name.
				return "/DeviceRGB";
			}
		}

		/// <summary>
		/// Gets the number of color components associated with a color space.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 3;
			}
		}

		internal override PdfColorSpaceType InternalType
		{
			get
			{
				return PdfColorSpaceType.Rgb;
			}
		}

		/// <summary>
		/// Converts the specified color to a device-dependent RGB color.
		/// </summary>
		/// <param name="color">Color value to convert.</param>
		/// <param name="colorOffset">Initial color array position to convert value(s).</param>
		/// <param name="rgb">Converted RGB color.</param>
		/// <param name="rgbOffset">Initial rgb array position to write value(s).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			// Values above 1 are clamped in place, so the caller's array is modified. A scaled value
			// below 0 is raised to 0.
			if (color[colorOffset] > 1)
			{
				color[colorOffset] = 1;
			}
			if (color[colorOffset + 1] > 1)
			{
				color[colorOffset + 1] = 1;
			}
			if (color[colorOffset + 2] > 1)
			{
				color[colorOffset + 2] = 1;
			}
			// Rounds to the nearest byte by adding 0.5 before truncating, e.g. 0.5 * 255 + 0.5 =
			// 128.0 gives 128, and 1.0 gives 255.5, which becomes 255.
			rgb[rgbOffset] = (byte)System.Math.Max(0.0, color[colorOffset] * 255 + 0.5);
			rgb[rgbOffset + 1] = (byte)System.Math.Max(0.0, color[colorOffset + 1] * 255 + 0.5);
			rgb[rgbOffset + 2] = (byte)System.Math.Max(0.0, color[colorOffset + 2] * 255 + 0.5);
		}

		internal override void ConvertComponents(double[] color, int colorOffset, double[] result, int resultOffset)
		{
			// RGB values are copied through unchanged, three at a time.
			result[resultOffset] = color[colorOffset];
			result[resultOffset + 1] = color[colorOffset + 1];
			result[resultOffset + 2] = color[colorOffset + 2];
		}

		internal override PdfColor CreateColor(double[] color)
		{
			// Null input or a length other than 3 gives black (all zero) instead of throwing.
			if (color == null || color.Length != 3)
			{
				return new PdfRgbColor();
			}
			else
			{
				// Uses the same rounding as ConvertToRgb, but these values are not clamped first.
				return new PdfRgbColor((byte)(((double)255) * color[0] + 0.5), (byte)(((double)255) * color[1] + 0.5), (byte)(((double)255) * color[2] + 0.5));
			}
		}
	}
}
