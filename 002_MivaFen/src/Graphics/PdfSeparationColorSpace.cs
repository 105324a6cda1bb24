using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{

	/// <summary>
	/// Represents a separation colorspace.
	/// </summary>
	public class PdfSeparationColorSpace : PdfColorSpace
	{
		private PdfFunction tintTransform;
		private PdfColorSpace alternateColorSpace;

		/// <summary>
		/// Maps a tint value to its converted RGB bytes. Entries are added here and not removed.
		/// </summary>
		Dictionary<double, byte[]> rgbCache;

		internal PdfSeparationColorSpace(PdfCosArray cosColorSpace) : base(cosColorSpace)
		{
			// Element 2 holds the alternate space and element 3 holds the tint transform. If
			// element 3 is not a dictionary, tintTransform stays null.
			PdfCosObject cso = CosArray.GetElement(2);
			alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(cso);
			PdfCosDictionary dictionary = CosArray[3] as PdfCosDictionary;
			if (dictionary != null)
			{
				tintTransform = PdfFunction.CreateFromCosFunction(dictionary);
			}
			type = PdfColorSpaceType.Separation;
			strokeOperator = "SCN";
			fillOperator = "scn";
			rgbCache = new Dictionary<double, byte[]>();

		}

		/// <summary>
		/// Initializes a new instance of the PdfSeparationColorSpace class.
		/// </summary>
		public PdfSeparationColorSpace() : base(new PdfCosArray())
		{
			// The array order is name, colorant, alternate, transform. The setters write by index
			// 1 to 3, so this order must be kept.
			CosArray.Add(PdfNames.Separation); // name
			CosArray.Add(PdfNames.All); // colorant
			alternateColorSpace = new PdfCmykColorSpace();
			CosArray.Add(alternateColorSpace.InternalCosObject); // alternate colorspace
			// The default transform leaves four copies of the tint for the CMYK alternate,
			// matching the four ranges, e.g. tint 0.3 gives (0.3, 0.3, 0.3, 0.3).
			tintTransform = new PdfPostScriptFunction(); // tint transform
			tintTransform.Domain = new double[] {0, 1};
			tintTransform.Range = new double[] {0, 1, 0, 1, 0, 1, 0, 1};
			(tintTransform as PdfPostScriptFunction).PostScript = WinAnsiEncoding.Instance.GetBytes("{dup dup dup}");
			CosArray.Add(tintTransform.CosDictionary);
			type = PdfColorSpaceType.Separation;
			strokeOperator = "SCN";
			fillOperator = "scn";
			rgbCache = new Dictionary<double, byte[]>();
		}

		internal PdfCosArray CosArray
		{
			get
			{
				return InternalCosObject as PdfCosArray;
			}
		}

		/// <summary>
		/// The tint transform object.
		/// </summary>
		public PdfFunction TintTransform
		{
			get
			{
				return tintTransform;
			}
			set
			{
				// Rejecting null means conversion never meets a null transform set through this
				// property.
				if (value == null)
				{
					throw new ArgumentNullException("TintTransform", "TintTransform cannot be null");
				}
				tintTransform = value;
				// The backing array is updated so that it stays in step with the field.
				CosArray[3] = tintTransform.CosDictionary;
			}
		}

		/// <summary>
		/// The name of the colorant.
		/// </summary>
		public string Colorant
		{
			get
			{
				// Substring(1) strops the leading slash from the stored name.
				return PdfSyntaxHelper.DecodeName(CosArray.GetElementAsString(1).Substring(1));
			}
			set
			{
				// An empty string is rejected as well, also with ArgumentNullException.
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("Colorant", "Colorant cannot be null or empty.");
				}
				// The stored name gets a leading slash, which the getter removes again.
				CosArray[1] = new PdfCosName("/" + PdfSyntaxHelper.EncodeName(value));
			}
		}

		/// <summary>
		/// The alternate color space.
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
					throw new ArgumentNullException("AlternateColorSpace", "AlternateColorSpace cannot be null");
				}
				alternateColorSpace = value;
				// The backing array is updated so that it stays in step with the field.
				CosArray[2] = alternateColorSpace.InternalCosObject;
			}
		}

		/// <summary>
		/// Gets the number of color components associated with a color space.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 1;
			}
		}

		internal override PdfColorSpaceType InternalType
		{
			get
			{
				// Reports the alternate space's value rather than a separation-specific one.
				return alternateColorSpace.InternalType;
			}
		}

		/// <summary>
		/// Converts the specified color to a RGB color.
		/// </summary>
		/// <param name="color">Color value to convert.</param>
		/// <param name="colorOffset">Initial color array position to convert value(s).</param>
		/// <param name="rgb">Converted RGB color.</param>
		/// <param name="rgbOffset">Initial rgb array position to write value(s).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			// The lookup is keyed on color[colorOffset]. A hit copies the three cached bytes into rgb.
			double tint = color[colorOffset];
			if (rgbCache.ContainsKey(tint))
			{
				byte[] c = rgbCache[tint];
				rgb[rgbOffset] = c[0];
				rgb[rgbOffset + 1] = c[1];
				rgb[rgbOffset + 2] = c[2];
			}
			else
			{
				// On a miss, the tint is run through the transform and the alternate space, and a
				// separate copy of the bytes is cached, so later writes to rgb do not alter the
				// cache.
				byte[] c = new byte[3];
				double[] d = tintTransform.Calculate(new double[] { tint });
				alternateColorSpace.ConvertToRgb(d, 0, rgb, rgbOffset);
				c[0] = rgb[rgbOffset];
				c[1] = rgb[rgbOffset + 1];
				c[2] = rgb[rgbOffset + 2];
				rgbCache[tint] = c;
			}
		}

		internal override void ConvertComponents(double[] color, int colorOffset, double[] result, int resultOffset)
		{
			// Unlike ConvertToRgb, this path is not cached and evaluates the transform every time.
			double[] d = tintTransform.Calculate(new double[] { color[colorOffset] });
			alternateColorSpace.ConvertComponents(d, 0, result, resultOffset);
		}

		internal override PdfColor CreateColor(double[] color)
		{
			// The Tint setter clamps the value, so an input outside 0..1 becomes 0 or 1.
			return new PdfSeparationColor(this) {Tint = color[0]};
		}
	}
}
