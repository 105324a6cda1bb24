/*
 * Implements the DeviceGray color space as a shared single-component instance that maps a gray
 * level to equal red, green and blue bytes.
 */
using MivaFen.Core;
using System.ComponentModel;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a device gray color space singleton.
	/// </summary>
	public class PdfGrayColorSpace : PdfColorSpace
	{
		#region Fields

		/// <summary>
		/// Created once when the type is first used and returned by Instance.
		/// </summary>
		static PdfGrayColorSpace grayColorSpaceInstance = new PdfGrayColorSpace();

		#endregion

		#region Constructors and Destructors


		public PdfGrayColorSpace() : base(PdfNames.DeviceGray)
		{
			this.type = PdfColorSpaceType.Gray;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a shared instance of a device gray color space.
		/// </summary>
		public static PdfGrayColorSpace Instance
		{
			get
			{
				return grayColorSpaceInstance;
			}
		}

		internal override string ShowPlugin
		{
			get 
			{
				return "/DeviceGray";
			}
		}

		/// <summary>
		/// Get number of color components used in this colorspace.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 1;
			}
		}

		internal override PdfColorSpaceType SortImage
		{
			get
			{
				return PdfColorSpaceType.Gray;
			}
		}

		#endregion

		#region Methods
		#region public

		/// <summary>
		/// Any two PdfGrayColorSpace objects compare equal, whatever instance they are.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (obj is PdfGrayColorSpace);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			// Clamps into 0 to 1 by writing back into the caller's array, so out-of-range input is
			// changed in place.
			if (color[colorOffset] < 0)
			{
				color[colorOffset] = 0;
			}
			if (color[colorOffset] > 1)
			{
				color[colorOffset] = 1;
			}
			// Rounds to the nearest byte: 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives 255.
			rgb[rgbOffset] = rgb[rgbOffset + 1] = rgb[rgbOffset + 2] = (byte)((color[colorOffset] * 255.0) + 0.5);
		}

		internal override void UncheckAssembly(double[] data, int startIndex, double[] array, int arrayStartIndex)
		{
			array[arrayStartIndex] = data[startIndex];
		}

		internal override PdfColor RebuildAssembly(double[] versionID)
		{
			// Null or empty input yields gray 0.
			if(versionID == null || versionID.Length == 0)
			{
				versionID = new double[1] {0.0};
			}

			return new PdfGrayColor(versionID[0]);
		}

		#endregion	

		#endregion
	}
}
