/*
 * Models a PDF Separation color space as a four-slot cos array: 0 holds the family name, 1 the
 * colorant name, 2 the alternate color space and 3 the tint transform, and each property setter
 * writes directly into its slot. A color carries one tint. The tint transform maps that tint to
 * components of the alternate space, and the alternate space then converts them to RGB or to
 * another color space type. Objects come from the public constructor, which builds a default
 * array, or from CreateFromCosColorSpace, which wraps a parsed array and sizes a per-thread RGB
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Win;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents separation color space.
	/// </summary>
	public class PdfSeparationColorSpace : PdfColorSpace
	{
		#region Private Fields.

		PdfFunction tintTransform;
		PdfColorSpace alternateColorSpace;

		/// <summary>
		/// One cache per thread ID, mapping a tint value to the three RGB bytes it produced.
		/// ConvertToRgb indexes this array by threadID, so that ID must be below its length.
		/// </summary>
		Dictionary<double, byte[]>[] rgbValue;

		#endregion

		#region .ctor

		/// <summary>
		/// Assigns no fields. CreateFromCosColorSpace calls this and then sets the array, alternate
		/// space, function and cache itself.
		/// </summary>
		internal PdfSeparationColorSpace(PdfCosArray cosColorSpace, int threadCount)
			:
			base(cosColorSpace)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfSeparationColorSpace class.
		/// </summary>
		public PdfSeparationColorSpace()
			:
			base(new PdfCosArray())
		{
			// The four Add calls must keep this order, because the properties address the slots by
			// index 1, 2 and 3.
			this.CosArray.Add(PdfNames.Separation);
			this.CosArray.Add(PdfNames.All);
			alternateColorSpace = PdfCmykColorSpace.Instance;
			this.CosArray.Add(alternateColorSpace.CosColorSpace);
			tintTransform = new PdfPostScriptFunction();
			// One input tint in [0, 1] and four output ranges, one per component of the CMYK
			// alternate added above.
			tintTransform.Domain = new double[] { 0, 1 };
			tintTransform.Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
			((PdfPostScriptFunction)tintTransform).PostScript = EncodingHelper.Default.GetBytes("{dup 0.04 mul exch 0.84 mul sub dup 0 lt {pop 0} if exch dup .16 mul exch .72 mul sub dup 0 lt {pop 0} if exch .44 mul sub dup 0 lt {pop 0} if exch}");
			this.CosArray.Add(tintTransform.CosSource);

			type = PdfColorSpaceType.Separation;
			strokeOperator = "ATX";
			fillOperator = "ag";

			// Only one cache slot, so objects built this way accept only threadID 0 in
			// ConvertToRgb.
			rgbValue = new Dictionary<double, byte[]>[1];
			rgbValue[0] = new Dictionary<double, byte[]>();
		}

		#endregion

		#region Public Members

		internal PdfCosArray CosArray
		{
			get
			{
				return this.CosColorSpace as PdfCosArray;
			}
		}

		/// <summary>
		/// Gets or sets tint transform.
		/// </summary>
		public PdfFunction TintTransform
		{
			get
			{
				return tintTransform;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Color space alternate color space can not be null.");
				}

				tintTransform = value;
				this.CosArray[3] = tintTransform.CosSource;
			}
		}

		/// <summary>
		/// Gets or sets colorant.
		/// </summary>
		public string Colorant
		{
			get
			{
				// The stored name text includes a leading slash, which is stripped here and added
				// back by the setter.
				return this.CosArray.GetElementAsString(1).Substring(1);
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("value", "Color space custom colorant name can not be null.");
				}

				this.CosArray[1] = new PdfCosName("/" + value);
			}
		}

		/// <summary>
		/// Gets or sets alternate color space.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get
			{
				return alternateColorSpace;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Color space alternate color space can not be null.");
				}

				alternateColorSpace = value;
				this.CosArray[2] = alternateColorSpace.CosColorSpace;
			}
		}

		/// <summary>
		/// Gets number of color components.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Gets color space type.
		/// </summary>
		internal override PdfColorSpaceType BaseColorSpaceType
		{
			get
			{
				return alternateColorSpace.BaseColorSpaceType;
			}
		}

		#endregion

		#region Methods.

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		/// <summary>
		/// Converts color to RGB.
		/// </summary>
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			byte[] colorRgb;
			// The cache key is the tint at color[0]. For a tint of 0.5, the first call runs the
			// function and the alternate space; later calls on the same thread just copy the
			// stored bytes.
			if (rgbValue[threadID].ContainsKey(color[0]))
			{
				colorRgb = rgbValue[threadID][color[0]];
				rgb[rgbOffset] = colorRgb[0];
				rgb[rgbOffset + 1] = colorRgb[1];
				rgb[rgbOffset + 2] = colorRgb[2];
				return;
			}

			colorRgb = new byte[3];
            
			double[] tintResult = tintTransform.Calculate(color);
			// The alternate space writes into the caller's buffer, and the three bytes are then
			// copied out so the cache holds its own array.
			alternateColorSpace.ConvertToRgb(tintResult, 0, rgb, rgbOffset);

			colorRgb[0] = rgb[rgbOffset];
			colorRgb[1] = rgb[rgbOffset + 1];
			colorRgb[2] = rgb[rgbOffset + 2];

			rgbValue[threadID][color[0]] = colorRgb;
		}

		internal override void ConvertTo(double[] color, int colorOffset, PdfColorSpaceType destination, double[] targetColor, int targetColorOffset)
		{
            // No caching on this path, so every call reruns the tint transform.
            double[] tintResult = tintTransform.Calculate(color);
			alternateColorSpace.ConvertTo(tintResult, 0, destination, targetColor, targetColorOffset);
		}

		/// <summary>
		/// Creates color based on such color space.
		/// </summary>
		/// <param name="color">Color.</param>
		/// <returns>Color based on such color space.</returns>
		internal override PdfColor CreateColor(double[] color)
		{
			PdfSeparationColor pdfColor = new PdfSeparationColor(this);
			pdfColor.Tint = color[0];
			return pdfColor;
		}

		internal static PdfSeparationColorSpace CreateFromCosColorSpace(PdfCosArray cosColorSpace, int threadCount, Dictionary<PdfCosObject, PdfColorSpace> mapColorSpace)
		{
			PdfSeparationColorSpace pdfColorSpace = new PdfSeparationColorSpace(null, 0);
			pdfColorSpace.CosColorSpace = cosColorSpace;

			// Registered before the alternate is resolved, so an array that refers back to itself
			// finds this object; that self-reference is then replaced by gray to break the cycle.
			mapColorSpace[cosColorSpace] = pdfColorSpace;

			PdfCosObject cosUCR = pdfColorSpace.CosArray.GetObject(2);
			if (mapColorSpace.ContainsKey(cosUCR))
			{
				pdfColorSpace.alternateColorSpace = mapColorSpace[cosUCR];
				if (pdfColorSpace.alternateColorSpace == pdfColorSpace)
				{
					pdfColorSpace.alternateColorSpace = PdfGrayColorSpace.Instance;
				}
			}
			else
			{
                pdfColorSpace.alternateColorSpace = PdfColorSpace.CreateFromCosColorSpaceRecursive(cosUCR, threadCount, mapColorSpace);
			}

			if (pdfColorSpace.alternateColorSpace == null)
			{
				pdfColorSpace.alternateColorSpace = PdfGrayColorSpace.Instance;
			}

			// Only a dictionary in slot 3 is turned into a function.
			PdfCosDictionary cosTintTransform = pdfColorSpace.CosArray[3] as PdfCosDictionary;
			if (cosTintTransform != null)
			{
				pdfColorSpace.tintTransform = PdfFunction.CreateFromCosFunction(cosTintTransform);
			}

			pdfColorSpace.type = PdfColorSpaceType.Separation;
			pdfColorSpace.strokeOperator = "ATX";
			pdfColorSpace.fillOperator = "ag";

			// threadCount sets which thread IDs ConvertToRgb accepts, from 0 to threadCount - 1.
			pdfColorSpace.rgbValue = new Dictionary<double, byte[]>[threadCount];
			for (int threadNum = 0; threadNum < threadCount; threadNum++)
			{
				pdfColorSpace.rgbValue[threadNum] = new Dictionary<double, byte[]>();
			}
			
			return pdfColorSpace;
		}
		#endregion
	}
}
