using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the PDF separation color space.
	/// </summary>
	public class PdfSeparationColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Tint function and alternate space stay in step with CosArray slots 3 and 2; the setters
		/// write both.
		/// </summary>
		private PdfFunction tintTransform;
		private PdfColorSpace alternateColorSpace;
		/// <summary>
		/// One tint-to-RGB cache per thread index, keyed by the tint value; each thread writes only
		/// its own dictionary.
		/// </summary>
		private Dictionary<double, byte[]>[] tc;

		/// <summary>
		/// Initializes an instance of the PdfSeparationColorSpace class from the existing PDF color space object.
		/// </summary>
		/// <param name="array">The PdfCosArray containing the color space object.</param>
		/// <param name="threadsCount">The number of threads.</param>
		internal PdfSeparationColorSpace(PdfCosArray array, int threadsCount)
			: base(array)
		{
		}

		/// <summary>
		/// Initializes an instance of the PdfSeparationColorSpace class.
		/// </summary>
		public PdfSeparationColorSpace()
			: base(new PdfCosArray())
		{
			// Array layout is fixed: [0] family name, [1] colorant, [2] alternate space, [3] tint
			// transform; setters index these slots directly.
			this.CosArray.Add(PdfNames.Separation);
			this.CosArray.Add(PdfNames.All);
			this.alternateColorSpace = PdfCmykColorSpace.Instance;
			this.CosArray.Add(this.alternateColorSpace.CosObject);
			this.tintTransform = new PdfPostScriptFunction();
			this.tintTransform.Domain = new double[] { 0, 1 };
			// Eight range values bound the four CMYK outputs, matching the CMYK alternate space
			// set above.
			this.tintTransform.Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
			((PdfPostScriptFunction)this.tintTransform).PostScript = MenuResolver.CheckDatabase.GetBytes("{dup dup dup}");
			this.CosArray.Add(this.tintTransform.CosObject);
			this.type = PdfColorSpaceType.Separation;
			this.strokeOperator = "CS";
			this.fillOperator = "cs";
			// A space built here has a single cache, so only threadID 0 is valid for the byte
			// ConvertToRgb.
			this.tc = new Dictionary<double, byte[]>[1];
			this.tc[0] = new Dictionary<double, byte[]>();
		}

		/// <summary>
		/// Gets CosObject as a COS array.
		/// </summary>
		internal PdfCosArray CosArray
		{
			get
			{
				return this.CosObject as PdfCosArray;
			}
		}

		/// <summary>
		/// Gets or sets the PDF function used for tint transformation.
		/// </summary>
		public PdfFunction TintTransform
		{
			get
			{
				return this.tintTransform;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(AuxConst.S165, AuxConst.S185);
				}
				this.tintTransform = value;
				this.CosArray[3] = this.tintTransform.CosObject;
			}
		}

		/// <summary>
		/// Gets or sets colorant name.
		/// </summary>
		public string Colorant
		{
			get
			{
				// Substring(1) drops the leading character of the stored name; the setter prefixes
				// AuxConst.S46 so the two round-trip.
				return this.CosArray.GetElementAsString(1).Substring(1);
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException(AuxConst.S166, AuxConst.S186);
				}
				this.CosArray[1] = new PdfCosName(AuxConst.S46 + value);
			}
		}

		/// <summary>
		/// Gets or sets the alternate color space for the color space.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get
			{
				return this.alternateColorSpace;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(AuxConst.S57, AuxConst.S197);
				}
				this.alternateColorSpace = value;
				this.CosArray[2] = this.alternateColorSpace.CosObject;
			}
		}

		/// <summary>
		/// Gets the number of color components.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Gets the PDF color space type.
		/// </summary>
		internal override PdfColorSpaceType _PdfColorSpaceType
		{
			get
			{
				// Reports the alternate space's type, not Separation, so callers see the space
				// that colours actually resolve to.
				return this.alternateColorSpace._PdfColorSpaceType;
			}
		}

		/// <summary>
		/// Converts a color from the color space to RGB color space.
		/// </summary>
		/// <param name="color">The array containing a color value.</param>
		/// <param name="colorOffset">The offset in the color value.</param>
		/// <param name="rgb">The array in with PDF reader stores converted color value.</param>
		/// <param name="rgbOffset">The offset in RGB color value.</param>
		/// <param name="threadID">The thread id needed to get converted color quickly.</param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			// Only color[colorOffset] is the key since the space has one component.
			double tint = color[colorOffset];
			if (this.tc[threadID].ContainsKey(tint))
			{
				byte[] r = this.tc[threadID][tint];
				rgb[rgbOffset] = r[0];
				rgb[rgbOffset + 1] = r[1];
				rgb[rgbOffset + 2] = r[2];
			}
			else
			{
				byte[] b = new byte[3];
				double[] c = this.tintTransform.Calculate(new double[] { tint });
				// Result is written straight into rgb, then copied into the cache so the cached
				// bytes cannot be changed through rgb.
				this.alternateColorSpace.ConvertToRgb(c, 0, rgb, rgbOffset);
				b[0] = rgb[rgbOffset];
				b[1] = rgb[rgbOffset + 1];
				b[2] = rgb[rgbOffset + 2];
				this.tc[threadID][tint] = b;
			}
		}

		/// <summary>
		/// Uncached variant for double output; it runs the tint function on every call.
		/// </summary>
		internal override void ConvertToRgb(double[] color, int colorOffset, double[] rgb, int rgbOffset)
		{
			double[] c = this.tintTransform.Calculate(new double[] { color[colorOffset] });
			this.alternateColorSpace.ConvertToRgb(c, 0, rgb, rgbOffset);
		}

		internal override PdfColor _CreateColor(double[] components)
		{
			PdfSeparationColor color = new PdfSeparationColor(this);
			color.Tint = components[0];
			return color;
		}

		/// <summary>
		/// Builds a space from a parsed array, sharing colorSpaceCache with the recursive parser of
		/// the alternate space.
		/// </summary>
		internal static PdfSeparationColorSpace _CreateFromCosColorSpace(PdfCosArray cosSpace, int threadsCount, Dictionary<PdfCosObject, PdfColorSpace> colorSpaceCache)
		{
			PdfSeparationColorSpace newColorSpace = new PdfSeparationColorSpace(null, 0);
			newColorSpace.CosObject = cosSpace;
			// Registered before the alternate space is resolved so that a reference cycle back to
			// this array finds the entry instead of recursing forever.
			colorSpaceCache[cosSpace] = newColorSpace;

			PdfCosObject cosAlternateSpace = newColorSpace.CosArray.GetElement(2);

			if (colorSpaceCache.ContainsKey(cosAlternateSpace))
			{
				newColorSpace.alternateColorSpace = colorSpaceCache[cosAlternateSpace];

				// An alternate space that is this same object would make conversion loop on
				// itself, so gray is used instead.
				if (newColorSpace.alternateColorSpace == newColorSpace)
				{
					newColorSpace.alternateColorSpace = PdfGrayColorSpace.Instance;
				}
			}
			else
			{
				newColorSpace.alternateColorSpace = PdfColorSpace.CreateFromCosColorSpaceRecursive(cosAlternateSpace, threadsCount, colorSpaceCache);
			}

			// Gray is also the fallback when the alternate space could not be parsed.
			if (newColorSpace.alternateColorSpace == null)
			{
				newColorSpace.alternateColorSpace = PdfGrayColorSpace.Instance;
			}

			// Only a dictionary is read as a tint function; any other object leaves tintTransform
			// null.
			PdfCosDictionary cosTintTransform = newColorSpace.CosArray[3] as PdfCosDictionary;
			if (cosTintTransform != null)
			{
				newColorSpace.tintTransform = PdfFunction.CreateFromCosFunction(cosTintTransform);
			}

			newColorSpace.type = PdfColorSpaceType.Separation;
			newColorSpace.strokeOperator = AuxConst.S162;
			newColorSpace.fillOperator = AuxConst.S163;
			// Sizes the per-thread cache by threadsCount; a threadID of threadsCount or above
			// throws in ConvertToRgb.
			newColorSpace.tc = new Dictionary<double, byte[]>[threadsCount];

			for (int i = 0; i < threadsCount; i++)
			{
				newColorSpace.tc[i] = new Dictionary<double, byte[]>();
			}

			return newColorSpace;
		}
	}
}
