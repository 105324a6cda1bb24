using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Gray color space.
	/// </summary>
	public class PdfGrayColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Initializes gray color space.
		/// </summary>
		public PdfGrayColorSpace() : base(PdfNames.DeviceGray)
		{ 
			_type = PdfColorSpaceType.Gray;
		}

		static PdfGrayColorSpace _instance = new PdfGrayColorSpace();

		/// <summary>
		/// Equals method. NOT part of public API.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Any two gray spaces compare equal, since the space carries no parameters.
			return obj is PdfGrayColorSpace;
		}

		/// <summary>
		/// Returns instance.
		/// </summary>
		public static PdfGrayColorSpace Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// GetHasCode method. NOT part of public API.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal override string ImageColorSpace
		{
			get { return SelectionResolver.NavigateProcess(15574); }
		}

		/// <summary>
		/// Gets number of color components in color space.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return 1; }
		}

		internal override PdfColorSpaceType BaseType
		{
			get
			{
				return PdfColorSpaceType.Gray;
			}
		}

		/// <summary>
		/// Thread safe convertion. NOT part of public API.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			// Clamps to 0..1, and writes the clamped value back into the caller's array.
			if (color[colorOffset] < 0)
				color[colorOffset] = 0;
			if (color[colorOffset] > 1)
				color[colorOffset] = 1;
			// Adding 0.5 rounds to the nearest byte. For example, 0.5 gives 128 and 1.0 gives 255.
			rgb[rgbOffset] = rgb[rgbOffset + 1] = rgb[rgbOffset + 2] = (byte)(color[colorOffset] * 255 + 0.5);
		}

		internal override void ChangeResource(double[] values, int valuesIndex, double[] target, int targetIndex)
		{
			target[targetIndex] = values[valuesIndex];
		}

		internal override PdfColor CreateInstance(double[] componentValues)
		{
			// A null or empty input yields black (0).
			if (componentValues == null || componentValues.Length == 0)
				componentValues = new double[1];
			return new PdfGrayColor(componentValues[0]);
		}
	}
}
