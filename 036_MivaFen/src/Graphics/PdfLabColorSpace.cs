namespace MivaFen.Graphics
{
	using System;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	/// <summary>
	/// Represent PDF Lab color space.
	/// </summary>
	public class PdfLabColorSpace : PdfColorSpace
	{
		internal PdfLabColorSpace(PdfCosArray stream)
			: base(stream)
		{
			type = PdfColorSpaceType.Lab;
		}

		/// <summary>
		/// Initializes new instance of the PdfLabColorSpace class.
		/// </summary>
		public PdfLabColorSpace()
			: base(new PdfCosArray())
		{
			// The array always has the name first and the parameter dictionary at index 1; every
			// property below reads index 1 as that dictionary.
			ReplaceStream.Add(PdfNames.Lab);

			ReplaceStream.Add(new PdfCosDictionary());

			// The white point is required, so a new space always gets one; its setter rejects null
			// or any length other than 3.
			WhitePoint = new double[] { 0.9505, 1.0000, 1.0890 };

			type = PdfColorSpaceType.Lab;
		}

		internal PdfCosArray ReplaceStream
		{
			get
			{
				return this.PrintToolbar as PdfCosArray;
			}
		}

		/// <summary>
		/// Gets white point.
		/// </summary>
		public double[] WhitePoint
		{
			get
			{
				double[] value = null;

				PdfCosArray cosValue = (ReplaceStream[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;

				if (cosValue != null)
				{
					value = cosValue.ExtractCommand();
				}

				return value;
			}

			set
			{
				if (value == null || value.Length != 3)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				(ReplaceStream[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
			}
		}

		/// <summary>
		/// Gets black point.
		/// </summary>
		public double[] BlackPoint
		{
			get
			{
				double[] value = null;

				PdfCosArray cosValue = (ReplaceStream[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;

				if (cosValue != null)
				{
					value = cosValue.ExtractCommand();
				}

				return value;
			}

			set
			{
				if (value != null)
				{
					if (value.Length != 3)
					{
						throw new ArgumentOutOfRangeException("value");
					}
				}

				PdfCosDictionary dictionary = ReplaceStream[1] as PdfCosDictionary;

				if (value != null)
				{
					dictionary[PdfNames.BlackPoint] = new PdfCosArray(value);
				}
				else
				{
					// Assigning null removes or clears the entry, making the black point optional.
					dictionary[PdfNames.BlackPoint] = null;
				}
			}
		}

		/// <summary>
		/// Gets range.
		/// </summary>
		public double[] Range
		{
			get
			{
				double[] value = null;

				PdfCosArray cosValue = (ReplaceStream[1] as PdfCosDictionary)[PdfNames.Range] as PdfCosArray;

				if (cosValue != null)
				{
					value = cosValue.ExtractCommand();
				}

				return value;
			}

			set
			{
				if (value != null)
				{
					// Range holds four values, so only the a and b components are bounded by it.
					if (value.Length != 4)
					{
						throw new ArgumentOutOfRangeException("value");
					}
				}

				PdfCosDictionary dictionary = ReplaceStream[1] as PdfCosDictionary;

				if (value != null)
				{
					dictionary[PdfNames.Range] = new PdfCosArray(value);
				}
				else
				{
					dictionary[PdfNames.Range] = null;
				}
			}
		}

		/// <summary>
		/// Gets number of color components for current color space.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				// Always three components: L, a and b.
				return 3;
			}
		}

		/// <summary>
		/// Select the color space we should draw with.
		/// </summary>
		internal override PdfColorSpaceType IncreaseSelection
		{
			get
			{
				return PdfColorSpaceType.Rgb;
			}
		}

		/// <summary>
		/// Converts color data to RGB. This function is used internally during decoding image data from PDF file.
		/// </summary>
		/// <param name="color">Color data to convert from.</param>
		/// <param name="colorOffset">Specifies at which offset of the color data convert from.</param>
		/// <param name="rgb">Buffer to store converted RGB values.</param>
		/// <param name="rgbOffset">Speficies at which offset save RGB values.</param>
		/// <param name="threadID">ID of current calling thread.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			// The Lab triple is read starting at colorOffset.
			double l = color[colorOffset];
			double a = color[colorOffset + 1];
			double b = color[colorOffset + 2];

			// Worked example: L = 100, a = b = 0 gives lltwo = 116/116 = 1, so x = y = 1 and all
			// three cubes are 1.
			double lltwo = (l + 16d) / 116d;

			double x = lltwo + a / 500d;
			// b is subtracted here while a is added, so x and y move in opposite directions from
			// lltwo.
			double y = lltwo - b / 200d;

			// 0.20689655172413793 is 6/29 and 0.12841854934601665 is 3*(6/29)^2; below 6/29 the
			// cube is replaced by a straight line, so very dark or negative values stay finite and
			// continuous with the cube at the joint.
			double xx = x >= 0.20689655172413793d ? x * x * x : 0.12841854934601665d * (x - 0.13793103448275862d);
			double yy = lltwo >= 0.20689655172413793d ? lltwo * lltwo * lltwo : 0.12841854934601665d * (lltwo - 0.13793103448275862d);
			double zz = y >= 0.20689655172413793d ? y * y * y : 0.12841854934601665d * (y - 0.13793103448275862d);

			// The per-channel factors scale each linear channel after the matrix; with xx = yy =
			// zz = 1 red becomes about 1.2048 * 0.830026, roughly 1.0 before clamping.
			double r = (3.240449d * xx - 1.537136d * yy - 0.498531d * zz) * 0.830026;
			double g = (-0.969265d * xx + 1.876011d * yy + 0.04155600070953369d * zz) * 1.05452;
			double bb = (0.055643d * xx - 0.204026d * yy + 1.057229d * zz)* 1.1003;

			// Each channel is clamped to 0..1 before the square root, so Math.Sqrt never sees a
			// negative value; adding 0.5 before the byte cast rounds instead of truncating, giving
			// 0..255.
			rgb[rgbOffset] = (byte)(Math.Sqrt(r < 0 ? 0d : r > 1d ? 1d : r) * 255d + 0.5);
			rgb[rgbOffset + 1] = (byte)(Math.Sqrt(g < 0 ? 0d : g > 1d ? 1d : g) * 255d + 0.5);
			rgb[rgbOffset + 2] = (byte)(Math.Sqrt(bb < 0 ? 0d : bb > 1d ? 1d : bb) * 255d + 0.5);
		}

		internal override void ConnectMemory(double[] color, int colorOffset, double[] rgb, int rgbOffset)
		{
			//cause componentCount = 3;
			double l = color[colorOffset];
			double a = color[colorOffset + 1];
			double b = color[colorOffset + 2];

			double lltwo = (l + 16d) / 116d;

			double x = lltwo + a / 500d;
			double y = lltwo - b / 200d;

			double xx = x >= 0.20689655172413793d ? x * x * x : 0.12841854934601665d * (x - 0.13793103448275862d);
			double yy = lltwo >= 0.20689655172413793d ? lltwo * lltwo * lltwo : 0.12841854934601665d * (lltwo - 0.13793103448275862d);
			double zz = y >= 0.20689655172413793d ? y * y * y : 0.12841854934601665d * (y - 0.13793103448275862d);

			double r = (3.240449d * xx - 1.537136d * yy - 0.498531d * zz) * 0.830026;
			double g = (-0.969265d * xx + 1.876011d * yy + 0.04155600070953369d * zz) * 1.05452;
			double bb = (0.055643d * xx - 0.204026d * yy + 1.057229d * zz)* 1.1003;

			// Same conversion as ConvertToRgb but the result stays as a double in 0..1 instead of
			// being scaled to a byte.
			rgb[rgbOffset] = Math.Sqrt(r < 0 ? 0d : r > 1d ? 1d : r);
			rgb[rgbOffset + 1] = Math.Sqrt(g < 0 ? 0d : g > 1d ? 1d : g);
			rgb[rgbOffset + 2] = Math.Sqrt(bb < 0 ? 0d : bb > 1d ? 1d : bb);
		}

		internal override PdfColor ChangePlugin(double[] color)
		{
			return new PdfLabColor(this) { L = color[0], A = color[1], B = color[2] };
		}
	}
}
