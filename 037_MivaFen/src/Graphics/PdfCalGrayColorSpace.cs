/*
 * Describes a single-component color space whose parameters live in a COS array. Element 1 of that
 * array is a dictionary, and WhitePoint, BlackPoint and Gamma read and write its entries directly,
 * so nothing is cached on the object. ConvertToRgb and ToggleAspect both round the component to an
 * index from 0 to 255 into the static gray2rgb table. ConvertToRgb unpacks that entry into three
 * bytes, while ToggleAspect averages them back into one fraction. HideDialog turns a single value
 * into a PdfCalGrayColor tied to this space.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a CIE-based single component color space: Gray.
	/// <para>Also called a CalGray.</para>
	/// <para>PDF supports the device-independent and device-dependent color spaces.</para>
	/// <para>This is an advanced feature to engage when device color spaces are not suitable.</para>
	/// </summary>
	public class PdfCalGrayColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Wraps an existing array and adds nothing to it. Every property accessor indexes
		/// CloneDevice[1] as a dictionary, so the array must already hold one there; otherwise the
		/// cast yields null and the accessor throws.
		/// </summary>
		internal PdfCalGrayColorSpace(PdfCosArray array) : base(array)
		{
			type = PdfColorSpaceType.CalGray;
		}

		/// <summary>
		/// Initializes a new instance of the PdfCalGrayColorSpace class and apply default parameters.
		/// </summary>
		public PdfCalGrayColorSpace() : base(new PdfCosArray())
		{
			// The order matters: the name goes in at index 0 and the dictionary at index 1.
			// WhitePoint and Gamma below write into element 1, so they must run after these two
			// adds.
			CloneDevice.Add(PdfNames.CalGray);
			CloneDevice.Add(new PdfCosDictionary());

			// Three values, so the setter's length check passes. Gamma is written explicitly even
			// though its getter falls back to 1.
			WhitePoint = new double[] { 0.9505, 1.0, 1.089 };
			Gamma = 1.0;

			type = PdfColorSpaceType.CalGray;
		}


		#region Internal members

		/// <summary>
		/// Returns ChangeEditor cast to an array; the cast gives null when ChangeEditor is not an
		/// array.
		/// </summary>
		internal PdfCosArray CloneDevice
		{
			get
			{
				return ChangeEditor as PdfCosArray;

			}
		}
		#endregion


		#region Gray to RGB conversion
		// Gray 2 RGB table
		static uint[] gray2rgb = new uint[] {
										0xff000000, 0xff0d0d0d, 0xff161616, 0xff1c1c1c, 0xff222222, 0xff262626, 0xff2a2a2a, 0xff2e2e2e, 0xff323232, 0xff353535,
										0xff383838, 0xff3b3b3b, 0xff3d3d3d, 0xff404040, 0xff424242, 0xff454545, 0xff474747, 0xff494949, 0xff4b4b4b, 0xff4d4d4d,
										0xff4f4f4f, 0xff515151, 0xff535353, 0xff555555, 0xff565656, 0xff585858, 0xff5a5a5a, 0xff5c5c5c, 0xff5d5d5d, 0xff5f5f5f,
										0xff606060, 0xff626262, 0xff636363, 0xff656565, 0xff666666, 0xff686868, 0xff696969, 0xff6a6a6a, 0xff6c6c6c, 0xff6d6d6d,
										0xff6e6e6e, 0xff707070, 0xff717171, 0xff727272, 0xff737373, 0xff757575, 0xff767676, 0xff777777, 0xff787878, 0xff797979,
										0xff7a7a7a, 0xff7c7c7c, 0xff7d7d7d, 0xff7e7e7e, 0xff7f7f7f, 0xff808080, 0xff818181, 0xff828282, 0xff838383, 0xff848484,
										0xff858585, 0xff868686, 0xff878787, 0xff888888, 0xff898989, 0xff8a8a8a, 0xff8b8b8b, 0xff8c8c8c, 0xff8d8d8d, 0xff8e8e8e,
										0xff8f8f8f, 0xff909090, 0xff919191, 0xff929292, 0xff939393, 0xff949494, 0xff949494, 0xff959595, 0xff969696, 0xff979797,
										0xff989898, 0xff999999, 0xff9a9a9a, 0xff9b9b9b, 0xff9b9b9b, 0xff9c9c9c, 0xff9d9d9d, 0xff9e9e9e, 0xff9f9f9f, 0xff9f9f9f,
										0xffa0a0a0, 0xffa1a1a1, 0xffa2a2a2, 0xffa3a3a3, 0xffa3a3a3, 0xffa4a4a4, 0xffa5a5a5, 0xffa6a6a6, 0xffa7a7a7, 0xffa7a7a7,
										0xffa8a8a8, 0xffa9a9a9, 0xffaaaaaa, 0xffaaaaaa, 0xffababab, 0xffacacac, 0xffadadad, 0xffadadad, 0xffaeaeae, 0xffafafaf,
										0xffafafaf, 0xffb0b0b0, 0xffb1b1b1, 0xffb2b2b2, 0xffb2b2b2, 0xffb3b3b3, 0xffb4b4b4, 0xffb4b4b4, 0xffb5b5b5, 0xffb6b6b6,
										0xffb6b6b6, 0xffb7b7b7, 0xffb8b8b8, 0xffb9b9b9, 0xffb9b9b9, 0xffbababa, 0xffbbbbbb, 0xffbbbbbb, 0xffbcbcbc, 0xffbdbdbd,
										0xffbdbdbd, 0xffbebebe, 0xffbebebe, 0xffbfbfbf, 0xffc0c0c0, 0xffc0c0c0, 0xffc1c1c1, 0xffc2c2c2, 0xffc2c2c2, 0xffc3c3c3,
										0xffc4c4c4, 0xffc4c4c4, 0xffc5c5c5, 0xffc5c5c5, 0xffc6c6c6, 0xffc7c7c7, 0xffc7c7c7, 0xffc8c8c8, 0xffc8c8c8, 0xffc9c9c9,
										0xffcacaca, 0xffcacaca, 0xffcbcbcb, 0xffcbcbcb, 0xffcccccc, 0xffcdcdcd, 0xffcdcdcd, 0xffcecece, 0xffcecece, 0xffcfcfcf,
										0xffd0d0d0, 0xffd0d0d0, 0xffd1d1d1, 0xffd1d1d1, 0xffd2d2d2, 0xffd2d2d2, 0xffd3d3d3, 0xffd4d4d4, 0xffd4d4d4, 0xffd5d5d5,
										0xffd5d5d5, 0xffd6d6d6, 0xffd6d6d6, 0xffd7d7d7, 0xffd7d7d7, 0xffd8d8d8, 0xffd8d8d8, 0xffd9d9d9, 0xffdadada, 0xffdadada,
										0xffdbdbdb, 0xffdbdbdb, 0xffdcdcdc, 0xffdcdcdc, 0xffdddddd, 0xffdddddd, 0xffdedede, 0xffdedede, 0xffdfdfdf, 0xffdfdfdf,
										0xffe0e0e0, 0xffe0e0e0, 0xffe1e1e1, 0xffe2e2e2, 0xffe2e2e2, 0xffe3e3e3, 0xffe3e3e3, 0xffe4e4e4, 0xffe4e4e4, 0xffe5e5e5,
										0xffe5e5e5, 0xffe6e6e6, 0xffe6e6e6, 0xffe7e7e7, 0xffe7e7e7, 0xffe8e8e8, 0xffe8e8e8, 0xffe9e9e9, 0xffe9e9e9, 0xffeaeaea,
										0xffeaeaea, 0xffebebeb, 0xffebebeb, 0xffececec, 0xffececec, 0xffededed, 0xffededed, 0xffeeeeee, 0xffeeeeee, 0xffeeeeee,
										0xffefefef, 0xffefefef, 0xfff0f0f0, 0xfff0f0f0, 0xfff1f1f1, 0xfff1f1f1, 0xfff2f2f2, 0xfff2f2f2, 0xfff3f3f3, 0xfff3f3f3,
										0xfff4f4f4, 0xfff4f4f4, 0xfff5f5f5, 0xfff5f5f5, 0xfff6f6f6, 0xfff6f6f6, 0xfff6f6f6, 0xfff7f7f7, 0xfff7f7f7, 0xfff8f8f8,
										0xfff8f8f8, 0xfff9f9f9, 0xfff9f9f9, 0xfffafafa, 0xfffafafa, 0xfffbfbfb, 0xfffbfbfb, 0xfffbfbfb, 0xfffcfcfc, 0xfffcfcfc,
										0xfffdfdfd, 0xfffdfdfd, 0xfffefefe, 0xfffefefe, 0xffffffff, 0xffffffff
									};

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			// Rounds to the nearest index. For example, 0.5 * 255 + 0.5 = 128 gives index 128, and
			// 1.0 gives 255.5, which truncates to 255. The two clamps keep out-of-range input
			// inside 0..255, so -0.3 gives -76 and is clamped to 0.
			int g = (int)(color[colorOffset] * 255 + 0.5);

			if (g > 255)
			{
				g = 255;
			}

			if (g < 0)
			{
				g = 0;
			}

			// Bits 16–23 go to the first byte, 8–15 to the second and 0–7 to the third; the top
			// byte of the entry is dropped. Exactly three bytes are written, starting at
			// rgbOffset.
			rgb[rgbOffset] = (byte)((gray2rgb[g] >> 16) & 0xff);
			rgb[rgbOffset + 1] = (byte)((gray2rgb[g] >> 8) & 0xff);
			rgb[rgbOffset + 2] = (byte)(gray2rgb[g] & 0xff);
		}
		#endregion


		#region Color conversion

		internal override void ToggleAspect(double[] source, int sourceOffset, double[] destination, int destinationOffset)
		{
			// Uses the same rounding and clamping as ConvertToRgb, so both methods read the same
			// table entry for a given input.
			int g = (int)(source[sourceOffset] * 255 + 0.5);

			if (g > 255)
			{
				g = 255;
			}

			if (g < 0)
			{
				g = 0;
			}

			// Shift binds tighter than &, so each term isolates one channel. The sum is divided by
			// 3 as an integer, which truncates, and only then scaled by 255.0. For example,
			// channels summing to 300 give 100, and 100 / 255.0 is about 0.392.
			destination[destinationOffset] = ((gray2rgb[g] >> 16 & 0xff) + (gray2rgb[g] >> 8 & 0xff) + (gray2rgb[g] & 0xff)) / 3 / 255.0;
		}

		internal override PdfColor HideDialog(double[] values)
		{
			// Reads only values[0]. The Gray setter throws ArgumentOutOfRangeException for
			// anything outside 0..1.
			return new PdfCalGrayColor(this) { Gray = values[0] };
		}
		#endregion


		#region Properties

		/// <summary>
		/// The getter returns a CloneView of the stored array, or null when the entry is missing or
		/// is not an array. The setter always replaces the entry with a new PdfCosArray.
		/// </summary>
		public double[] WhitePoint
		{
			get
			{
				double[] result = null;

				PdfCosArray array = (CloneDevice[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;

				if (array != null)
				{
					result = array.CloneView();
				}

				return result;
			}

			set
			{
				// Null input and any length other than 3 are rejected before the dictionary is
				// touched, so a failed set leaves the old value in place.
				if (value == null || value.Length != 3)
				{
					throw new ArgumentOutOfRangeException("WhitePoint", "WhitePoint is out of range or was not set.");
				}

				(CloneDevice[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
			}
		}

		/// <summary>
		/// (Optional; ignored by the library)
		/// <para>Black-point array consisting of three numbers of the same kind as in WhitePoint.</para>
		/// <para>Default value: [0.0 0.0 0.0]; assumes the connection object is zero.</para>
		/// </summary>
		public double[] BlackPoint
		{
			get
			{
				double[] result = null;

				PdfCosArray array = (CloneDevice[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;

				if (array != null)
				{
					result = array.CloneView();
				}

				return result;
			}

			set
			{
				// Unlike WhitePoint, null is accepted here; only a non-null array with a length
				// other than 3 throws.
				if (value != null)
				{
					if (value.Length != 3)
					{
						throw new ArgumentOutOfRangeException("BlackPoint", "BlackPoint is out of range or was not set.");
					}

				}

				PdfCosDictionary dict = CloneDevice[1] as PdfCosDictionary;
								
				if (value != null)
				{
					dict[PdfNames.BlackPoint] = new PdfCosArray(value);
				}
				else
				{
					// Null input assigns null to the BlackPoint key instead of storing an array.
					dict[PdfNames.BlackPoint] = null;
				}
			}
		}		

		/// <summary>
		/// (Optional; ignored by the library)
		/// <para>Gamma value for the gray (A), a positive number.</para>
		/// <para>Default value: 1; ignored if the connection object is missing.</para>
		/// </summary>
		public double Gamma
		{
			get
			{
				// The second argument 1 matches the documented default for this entry.
				return (CloneDevice[1] as PdfCosDictionary).OrderView(PdfNames.Gamma, 1);
			}

			set
			{
				(CloneDevice[1] as PdfCosDictionary)[PdfNames.Gamma] = new PdfCosNumber(value);
			}
		}


		/// <summary>
		/// Gets the number of color components that the color space supports.		
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				// One component, which matches PdfCalGrayColor writing a single value and
				// HideDialog reading only values[0].
				return 1;
			}
		}

		internal override PdfColorSpaceType SaveQueue
		{
			get
			{
				// Reports Gray here, while both constructors set type to CalGray.
				return PdfColorSpaceType.Gray;
			}
		}
		#endregion
	}
}
