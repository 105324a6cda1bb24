/*
 * Wraps a PDF [/Indexed base hival lookup] array, in which ColorCount is hival + 1 and the lookup
 * holds ColorCount entries of the base space's components. ColorTable reads the lookup from either
 * a stream or a string and pads it with 255 up to the expected size. Init builds two caches
 * lazily. rgbColorTable holds three bytes per entry and serves the byte overload of ConvertToRgb.
 * rgbaColorTable holds doubles in 0..1 and serves the double overload. Load resolves the base
 * space through the shared dictionary and replaces an ICC base with the device space matching its
 * alternate.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents an indexed color space.
	/// </summary>
	public class PdfIndexedColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Load passes null here and assigns BaseArray afterwards.
		/// </summary>
		internal PdfIndexedColorSpace(PdfCosArray baseArray)
			: base(baseArray)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfIndexedColorSpace"/> class.
		/// </summary>
		public PdfIndexedColorSpace()
			: base(new PdfCosArray())
		{
			// The default is a single RGB entry: hival 0 and a 3-byte stream whose bytes start at
			// zero.
			colorSpaceArray.Add(PdfNames.Indexed);
			baseColor = PdfRgbColorSpace.Instance;
			colorSpaceArray.Add(baseColor.BaseArray);
			colorSpaceArray.Add(new PdfCosNumber(0));
			PdfCosStream ct = new PdfCosStream();
			ct.Stream = new byte[3];
			colorSpaceArray.Add(ct);
			type = PdfColorSpaceType.Indexed;
		}

		internal PdfCosArray colorSpaceArray
		{
			get
			{
				return BaseArray as PdfCosArray;
			}
		}

		private PdfColorSpace baseColor;

		/// <summary>
		/// Gets or sets the base color space.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Thrown if value is null.</exception>
		public PdfColorSpace BaseColorSpace
		{
			get
			{
				return baseColor;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				baseColor = value;
				// Element 1 of the array is kept in step with the field. The caches built by Init
				// are not rebuilt here.
				colorSpaceArray[1] = baseColor.BaseArray;
			}
		}

		/// <summary>
		/// Gets color count.
		/// </summary>
		public int ColorCount
		{
			get
			{
				// Element 2 holds hival; for example, hival 255 gives 256 colors.
				return colorSpaceArray.GetIntegerValue(2) + 1;
			}
			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException("ColorCount");

				// Stores value - 1, so a ColorCount of 1 stores hival 0.
				colorSpaceArray[2] = new PdfCosNumber(value - 1);
			}
		}

		/// <summary>
		/// Gets or sets the color table.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Thrown if color table is null.</exception>
		public byte[] ColorTable
		{
			get
			{
				byte[] table = null;

				// The lookup may be a stream, which is read in decoded form, or a string, which is
				// read as its binary value.
				PdfCosStream stream = colorSpaceArray[3] as PdfCosStream;
				if (stream != null)
				{
					table = (stream.DecodedStream as PdfBlockStream).ToArray();
				}
				else
				{
					PdfCosString str = colorSpaceArray.GetValue(3) as PdfCosString;
					if (str != null)
					{
						table = str.BinaryValue;
					}
				}

				// The expected size is ColorCount times the base component count. For example, 4
				// RGB colors need 12 bytes; a 9-byte table gets its last 3 bytes set to 255. A
				// longer table is returned unchanged.
				int size = ColorCount * baseColor.ColorComponentCount;
				if (table == null || table.Length < size)
				{
					byte[] trueTbl = new byte[size];
					if (table == null)
					{
						for (int i = 0; i < trueTbl.Length; i++) trueTbl[i] = 255;
					}
					else
					{
						Buffer.BlockCopy(table, 0, trueTbl, 0, table.Length);
						for (int i = table.Length; i < trueTbl.Length; i++) trueTbl[i] = 255;
					}
					table = trueTbl;
				}

				return table;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", "color table value can not be null.");

				PdfCosStream stream = colorSpaceArray[3] as PdfCosStream;
				if (stream != null)
				{
					// The Filter entry is removed because the new bytes are stored without any
					// encoding.
					stream[PdfNames.Filter] = null;
					stream.Stream = value;
				}
				else
				{
					// When element 3 is neither a stream nor a string, nothing is stored.
					PdfCosString str = colorSpaceArray[3] as PdfCosString;
					if (str != null)
					{
						str.BinaryValue = value;
					}
				}                
			}
		}

		/// <summary>
		/// Holds three bytes per entry, built by Init.
		/// </summary>
		private byte[] rgbColorTable;

		/// <summary>
		/// Gets RGB color table.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public byte[] RgbColorTable
		{
			get
			{
				return rgbColorTable;
			}
		}

		/// <summary>
		/// Holds doubles in 0..1, built by Init. The number of values per entry depends on the base
		/// type, as set out in Init.
		/// </summary>
		private double[] rgbaColorTable;

		/// <summary>
		/// Gets RGBA color table.
		/// </summary>
		internal double[] RgbaColorTable
		{
			get
			{
				return rgbaColorTable;
			}
		}

		/// <summary>
		/// Gets the color component count.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				// The only component is the index.
				return 1;
			}
		}

		internal override PdfColorSpaceType UnderlyingType
		{
			get
			{
				return baseColor.UnderlyingType;
			}
		}

		/// <summary>
		/// Converts color to rgb color.
		/// </summary>
		/// <param name="color">Color array.</param>
		/// <param name="colorOffset">Color values offset.</param>
		/// <param name="rgb">Rgb array.</param>
		/// <param name="rgbOffset">Rgb values offset.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			// Builds the caches on first use.
			if (rgbColorTable == null)
				Init();

			// The index is truncated, and an out-of-range index leaves rgb unchanged. Index 2, for
			// example, reads bytes 6 to 8.
			int index = (int)color[colorOffset];
			if (index >= 0 && index < rgbColorTable.Length / 3)
			{
				int k = 3 * index;
				rgb[rgbOffset] = rgbColorTable[k];
				rgb[rgbOffset + 1] = rgbColorTable[k + 1];
				rgb[rgbOffset + 2] = rgbColorTable[k + 2];
			}
		}

		internal override void ConvertToRgb(double[] color, int colorOffset, double[] rgb, int rgbOffset)
		{
			// This overload does not call Init, so rgbaColorTable must already have been built.
			int index = (int)color[colorOffset];
			int count = baseColor.ColorComponentCount;
			PdfSeparationColorSpace sepCS = baseColor as PdfSeparationColorSpace;
			// A Separation base stores entries of its alternate's width in the cache, so the
			// stride follows that width.
			if (sepCS != null)
				count = sepCS.AlternateColorSpace.ColorComponentCount;
			// The product is computed as a long so that a large index cannot overflow the bounds
			// check. With count 3 and index 5, the values at 15 to 17 are copied.
			if (index < 0 || (long)count * index + count > rgbaColorTable.Length)
				return;
			for (int i = 0; i < count; i++)
			{
				rgb[rgbOffset + i] = rgbaColorTable[count * index + i];
			}
		}

		internal override PdfColor CalculatePdfDoCol(double[] components)
		{
			// The first component is truncated to an index, which the setter then validates.
			return new PdfIndexedColor(this) { ColorIndex = (int)(components[0]) };
		}

		/// <summary>
		/// Builds the color tables used for color conversion.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Init()
		{
			PdfColorSpaceType type;

			// Each cache is built only once, when its field is still null.
			if (rgbColorTable == null)
			{
				type = baseColor.Type;
				switch (type)
				{
					case PdfColorSpaceType.Rgb:
					case PdfColorSpaceType.CalRgb:
						// RGB lookups are already three bytes per entry, so they are used as they
						// are.
						rgbColorTable = ColorTable;
						break;
					case PdfColorSpaceType.Gray:
					case PdfColorSpaceType.CalGray:
						// Each gray byte is repeated into R, G and B.
						byte[] cTbl = ColorTable;
						rgbColorTable = new byte[3 * cTbl.Length];
						for (int i = 0; i < cTbl.Length; i++)
						{
							rgbColorTable[3 * i] = cTbl[i];
							rgbColorTable[3 * i + 1] = cTbl[i];
							rgbColorTable[3 * i + 2] = cTbl[i];
						}
						break;
					default:
						// Each entry's bytes are scaled to 0..1 and converted by the base space
						// into the three bytes at i * 3. For a CMYK base, entry 1 reads lookup
						// bytes 4 to 7.
						int len = ColorCount;
						rgbColorTable = new byte[3 * len];
						byte[] cTable = ColorTable;
						int numberofcoponents = baseColor.ColorComponentCount;
						double[] c = new double[numberofcoponents];
						for (int i = 0; i < len; i++)
						{
							for (int j = 0; j < numberofcoponents; j++)
							{
									c[j] = ((double)cTable[i * numberofcoponents + j]) / 255;
							}
							baseColor.ConvertToRgb(c, 0, rgbColorTable, i * 3);
						}
						break;
				}
			}

			if (rgbaColorTable == null)
			{
				type = baseColor.Type;
				switch (type)
				{
					case PdfColorSpaceType.Rgb:
					case PdfColorSpaceType.CalRgb:
						// rgbColorTable is also reassigned here, which matters when this runs
						// before the first block has built it.
						rgbColorTable = ColorTable;
						rgbaColorTable = new double[rgbColorTable.Length];
						for (int i = 0; i < rgbColorTable.Length; i++)
						{
							rgbaColorTable[i] = (double)rgbColorTable[i] / 255;
						}
						break;
					case PdfColorSpaceType.Gray:
					case PdfColorSpaceType.CalGray:
						// A gray base keeps one value per entry, which matches the count of 1 that
						// the double ConvertToRgb uses for gray.
						byte[] cTbl = ColorTable;
						rgbaColorTable = new double[cTbl.Length];
						for (int i = 0; i < cTbl.Length; i++)
						{
							rgbaColorTable[i] = (double)cTbl[i] / 255;
						}
						break;
					case PdfColorSpaceType.DeviceN:
						int length = ColorCount;
						byte[] cTable = ColorTable;
						// Each entry takes as many values as the DeviceN alternate has components,
						// and the base space writes them at i * ncomps2.
						int ncomps2 = ((baseColor as PdfDeviceNColorSpace).AlternateColorSpace).ColorComponentCount;
						int numberofcoponents2 = baseColor.ColorComponentCount;
						double[] c2 = new double[numberofcoponents2];
						rgbaColorTable = new double[ncomps2 * length];
						for (int i = 0; i < length; i++)
						{
							for (int j = 0; j < numberofcoponents2; j++)
							{
								c2[j] = ((double)cTable[i * numberofcoponents2 + j]) / 255;
							}

							baseColor.ConvertToRgb(c2, 0, rgbaColorTable, i * ncomps2);
						}
						break;
					case PdfColorSpaceType.Cmyk:
					default:
						int length1 = ColorCount;
						byte[] cTable1 = ColorTable;
						int numberofcoponents1 = baseColor.ColorComponentCount;
						double[] c1 = new double[numberofcoponents1];
						int ncomps1 = numberofcoponents1;

						// The width of a Separation entry is its alternate's component count, the
						// same rule the double ConvertToRgb uses.
						PdfSeparationColorSpace sepCS = baseColor as PdfSeparationColorSpace;
						if (sepCS != null)
							ncomps1 = sepCS.AlternateColorSpace.ColorComponentCount;

						rgbaColorTable = new double[ncomps1 * length1];

						for (int i = 0; i < length1; i++)
						{
							for (int j = 0; j < numberofcoponents1; j++)
							{
								c1[j] = ((double)cTable1[i * numberofcoponents1 + j]) / 255;
							}

							baseColor.ConvertToRgb(c1, 0, rgbaColorTable, i * ncomps1);
						}
						break;
				}
			}

		}

		/// <summary>
		/// Loads the color space from a cos array.
		/// </summary>
		/// <param name="array">The cos array.</param>
		/// <param name="attHandle">The value passed on to nested color space loading.</param>
		/// <param name="colorSpacesDictionary">The already loaded color spaces.</param>
		/// <returns>The loaded color space.</returns>
		internal static PdfIndexedColorSpace Load(PdfCosArray array, int attHandle, Dictionary<PdfCosObject, PdfColorSpace> colorSpacesDictionary)
		{
			// Registered before the base is resolved, so a reference back to this array finds this
			// instance.
			PdfIndexedColorSpace indexedColorSpace = new PdfIndexedColorSpace(null);
			indexedColorSpace.BaseArray = array;

			colorSpacesDictionary[array] = indexedColorSpace;

			// Element 1 is the base space, which can be a name or an array.
			PdfCosObject baseObj = indexedColorSpace.colorSpaceArray.GetValue(1);
			if (colorSpacesDictionary.ContainsKey(baseObj))
			{
				indexedColorSpace.baseColor = colorSpacesDictionary[baseObj];
			}
			else
			{
				indexedColorSpace.baseColor = PdfColorSpace.CreateFromCosColorSpaceRecursive(baseObj, attHandle, colorSpacesDictionary);
			}

			// An ICC base is replaced by the device space of its alternate's type, so Init works
			// with the Gray, Rgb or Cmyk paths. Any other alternate type keeps the ICC base.
			PdfIccColorSpace iccColorSpace = indexedColorSpace.baseColor as PdfIccColorSpace;
			if (iccColorSpace != null)
			{
				switch (iccColorSpace.AlternateColorSpace.Type)
				{
					case PdfColorSpaceType.Gray:
						indexedColorSpace.baseColor = PdfGrayColorSpace.Instance;
						break;
					case PdfColorSpaceType.Rgb:
						indexedColorSpace.baseColor = PdfRgbColorSpace.Instance;
						break;
					case PdfColorSpaceType.Cmyk:
						indexedColorSpace.baseColor = PdfCmykColorSpace.Instance;
						break;
				}
			}

			indexedColorSpace.type = PdfColorSpaceType.Indexed;

			return indexedColorSpace;
		}
	}
}
