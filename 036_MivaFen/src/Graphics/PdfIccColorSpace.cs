/*
 * Wraps a PDF [/ICCBased stream] array. The profile bytes and the N, Range and Alternate entries
 * all live in the stream at element 1, which every accessor reads. The profile is never used for
 * conversion: RGB conversion and UnderlyingType are passed to the alternate color space. There are
 * two ways to build one. The public constructor creates a fresh array with an RGB alternate and N
 * = 3. Load wraps an array that was already parsed, registers it in the shared dictionary and then
 * resolves the alternate, falling back to a device space chosen from N.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Defines ICC color space.
	/// </summary>
	public class PdfIccColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Used only by Load, which passes null and assigns BaseArray afterwards.
		/// </summary>
		private PdfIccColorSpace(PdfCosArray baseArray) : base(baseArray)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfIccColorSpace"/> class.
		/// </summary>
		public PdfIccColorSpace()
			: base(new PdfCosArray())
		{
			// Element 0 is the /ICCBased name and element 1 is the stream; the other members
			// assume this layout.
			colorSpaceArray.Add(new PdfCosName(PdfNames.ICCBased));
			PdfCosStream stream = new PdfCosStream();
			colorSpaceArray.Add(stream);

			// The alternate is set before N so that the stream's Alternate and N entries both
			// describe RGB.
			AlternateColorSpace = PdfRgbColorSpace.Instance;

			ColorComponents = 3;
	
			type = PdfColorSpaceType.IccBased;
			// ICC spaces use the general stroke and fill color operators, which take a variable
			// number of operands.
			strokeOperator = PdfOperatorNames.SetStrokeColor;
			fillOperator = PdfOperatorNames.SetFillColor;
		}

		internal PdfCosArray colorSpaceArray
		{
			get
			{
				return BaseArray as PdfCosArray;
			}
		}

		/// <summary>
		/// Gets or sets the profile of the color space.
		/// </summary>
		public byte[] IccProfile
		{
			get
			{
				// Returns the stream's raw byte array as stored, without any decoding step.
				return (colorSpaceArray[1] as PdfCosStream).Stream;
			}
			set
			{
				(colorSpaceArray[1] as PdfCosStream).Stream = value;
			}
		}

		private PdfColorSpace alternateColor;
		/// <summary>
		/// Gets or sets the alternate color space.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get
			{
				return alternateColor;
			}
			set
			{
				// A null value removes the Alternate entry; any other value writes the alternate's
				// BaseArray into the stream, so the field and the entry stay in step.
				PdfCosStream stream = (colorSpaceArray[1] as PdfCosStream);
				if (value == null)
				{
					stream[PdfNames.Alternate] = null;
				}
				alternateColor = value;
				
				if (alternateColor != null)
				{
					stream[PdfNames.Alternate] = alternateColor.BaseArray;
				}
			}
		}

		/// <summary>
		/// Gets or sets the color components.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Thrown if color space component count is invalid.
		/// </exception>
		public int ColorComponents
		{
			get
			{
				// get n (number of color components)
				return (colorSpaceArray[1] as PdfCosStream).GetIntegerValue(PdfNames.N, 0);
			}
			set
			{
				// Only gray (1), RGB (3) and CMYK (4) component counts are accepted.
				if (value != 1 && value != 3 && value != 4)
					throw new ArgumentOutOfRangeException("ColorComponents");

				(colorSpaceArray[1] as PdfCosStream)[PdfNames.N] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the range.
		/// </summary>
		public double[] Range
		{
			get
			{
				double[] range = null;
				// Range is optional, and the getter returns null when the entry is absent or is
				// not an array.
				PdfCosArray rangeArray = (colorSpaceArray[1] as PdfCosStream)[PdfNames.Range] as PdfCosArray;
				if (rangeArray != null)
				{
					range = rangeArray.ToDoubleArray();
				}
				return range;
			}
			set
			{
				PdfCosStream stream = (colorSpaceArray[1] as PdfCosStream);
				if (value != null)
				{
					stream[PdfNames.Range] = new PdfCosArray(value);
				}
				else
				{
					// Assigning null removes the Range entry.
					stream[PdfNames.Range] = null;
				}
			}
		}

		/// <summary>
		/// Gets the color component count.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				// The component count is always the N entry currently in the stream.
				return ColorComponents;
			}
		}		

		internal override PdfColorSpaceType UnderlyingType
		{
			get
			{
				// Reports the alternate's type, so code that branches on the underlying type
				// treats this space like its alternate.
				return this.alternateColor.UnderlyingType;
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
			// The call is passed to the alternate space, and threadID is not passed on.
			alternateColor.ConvertToRgb(color, colorOffset, rgb, rgbOffset);
		}

		internal override void ConvertToRgb(double[] color, int colorOffset, double[] rgb, int rgbOffset)
		{
			alternateColor.ConvertToRgb(color, colorOffset, rgb, rgbOffset);
		}

		internal override PdfColor CalculatePdfDoCol(double[] components)
		{
			// Copies the first N values of components, so components must hold at least N entries.
			PdfIccColor color = new PdfIccColor(this);
			color.ColorComponents = new double[this.ColorComponents];
			Array.Copy(components, color.ColorComponents, color.ColorComponents.Length);
			return color;
		}

		/// <summary>
		/// Loads the color space from a cos array.
		/// </summary>
		/// <param name="array">The cos array.</param>
		/// <param name="attHandle">The value passed on to nested color space loading.</param>
		/// <param name="colorSpacesDictionary">The already loaded color spaces.</param>
		/// <returns>The loaded color space.</returns>
		internal static PdfIccColorSpace Load(PdfCosArray array, int attHandle, Dictionary<PdfCosObject, PdfColorSpace> colorSpacesDictionary)
		{
			// Registered before the alternate is resolved, so a reference back to this array finds
			// this instance instead of recursing again.
			PdfIccColorSpace iccColorSpace = new PdfIccColorSpace(null);
			iccColorSpace.BaseArray = array;

			colorSpacesDictionary[array] = iccColorSpace;

			PdfCosStream stream = iccColorSpace.colorSpaceArray[1] as PdfCosStream;
			PdfCosObject altObj = stream[PdfNames.Alternate];
			if (altObj != null)
			{
				if (colorSpacesDictionary.ContainsKey(altObj))
				{
					iccColorSpace.alternateColor = colorSpacesDictionary[altObj];
					// An alternate that resolves to this same space is dropped, so the N-based
					// fallback below is used instead.
					if ((object)iccColorSpace.alternateColor == (object)iccColorSpace)
						iccColorSpace.alternateColor = null;
				}
				else
				{
					// Unseen alternates are created recursively with the same dictionary, which
					// then also records them.
					iccColorSpace.alternateColor = PdfColorSpace.CreateFromCosColorSpaceRecursive(altObj, attHandle, colorSpacesDictionary);
				}
			}

			if (iccColorSpace.alternateColor == null)
			{
				// The fallback is picked from N: 1 gives gray, 3 gives RGB and 4 gives CMYK. Any
				// other N leaves the alternate null.
				int n = stream.GetIntegerValue(PdfNames.N, 0);
				switch (n)
				{
					case 1:
						iccColorSpace.alternateColor = PdfGrayColorSpace.Instance;
						break;
					case 3:
						iccColorSpace.alternateColor = PdfRgbColorSpace.Instance;
						break;
					case 4:
						iccColorSpace.alternateColor = PdfCmykColorSpace.Instance;
						break;
				}
			}

			// Set here because the private constructor leaves type and operators unset.
			iccColorSpace.type = PdfColorSpaceType.IccBased;
			iccColorSpace.strokeOperator = PdfOperatorNames.SetStrokeColor;
			iccColorSpace.fillOperator = PdfOperatorNames.SetFillColor;

			return iccColorSpace;
		}
	}
}
