using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Separation color space.
	/// </summary>
	public class PdfSeparationColorSpace : PdfColorSpace
	{
		private PdfFunction m_tint;

		private PdfColorSpace m_alternateColorSpace;
		private Dictionary<double, byte[]>[] m_cachedTintToRgb;

		/// <summary>
		/// Leaves every field unset; only CreateFromCosArray calls this, and it fills the COS
		/// array, alternate space, tint function and per-thread caches afterwards.
		/// </summary>
		internal PdfSeparationColorSpace(PdfCosArray cosColorSpace, int threadCount) : base(cosColorSpace)
		{
		}

		/// <summary>
		/// Initializes a new instance of Separation color space.
		/// </summary>
		public PdfSeparationColorSpace() : base(new PdfCosArray())
		{
			var array = this.CosColorSpace;
			array.Add(PdfNames.Separation);
			array.Add(PdfNames.All);
			// The default alternate space is CMYK, so the tint function's range below gives four
			// pairs of 0 to 1 bounds, one per CMYK component.
			m_alternateColorSpace = PdfCmykColorSpace.Instance;
			array.Add(m_alternateColorSpace.CosColorSpaceBase);
			m_tint = new PdfPostScriptFunction();
			m_tint.Domain = new double[] { 0, 1 };
			m_tint.Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };
			((PdfPostScriptFunction)m_tint).PostScript = PdfCharEncoding.IdentityH.GetBytes("{}");
			array.Add(m_tint.CosFunction);
			type = PdfColorSpaceType.Separation;
			strokeOperator = "CS\nSC";
			fillOperator = "cs\nsc";
			// Only one cache slot exists here, so ConvertToRgb on an instance built this way
			// accepts thread ID 0 only.
			m_cachedTintToRgb = new Dictionary<double, byte[]>[1];
			m_cachedTintToRgb[0] = new Dictionary<double, byte[]>();
		}

		/// <summary>
		/// Cos array that represents this PdfSeparationColorSpace object.
		/// </summary>
		internal PdfCosArray CosColorSpace => this.CosColorSpaceBase as PdfCosArray;

		/// <summary>
		/// Function used to convert tint value to value of alternate color space.
		/// </summary>
		public PdfFunction TintTransform
		{
			get { return m_tint; }
			set
			{
				if (value == null) throw new ArgumentNullException(nameof(value), "TintTransform can not be null.");
				m_tint = value;
				// Index 3 of the Separation array holds the tint function; index 1 holds the
				// colorant name and index 2 the alternate space.
				CosColorSpace[3] = m_tint.CosFunction;
			}
		}

		/// <summary>
		/// Color colorant name, or equivalently, the value of the color component in a color space for which this color would be valid.
		/// </summary>
		public string Colorant
		{
			// The stored element starts with the name's leading slash, which Substring(1) drops;
			// Colorant adds it back when writing.
			get { return CosColorSpace.GetElementAsString(1).Substring(1); }
			set
			{
				if (value == null || value.Length == 0) throw new ArgumentNullException(nameof(value), "Colorant can not be null or empty string.");
				CosColorSpace[1] = new PdfCosName("/" + value);
			}
		}

		/// <summary>
		/// Color space used to convert color value of this color space to another color space.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get { return m_alternateColorSpace; }
			set
			{
				if (value == null) throw new ArgumentNullException(nameof(AlternateColorSpace), " AlternateColorSpace can not be null.");
				m_alternateColorSpace = value;
				CosColorSpace[2] = m_alternateColorSpace.CosColorSpaceBase;
			}
		}

		/// <summary>
		/// Represents component count for this color space.
		/// </summary>
		public override int ColorComponentCount => 1;

		/// <summary>
		/// Reports the alternate space's base type, so callers see the device family the tint
		/// finally converts into.
		/// </summary>
		internal override PdfColorSpaceType BaseType => m_alternateColorSpace.BaseType;
		/// <summary>
		/// Converts color value to rgb.
		/// </summary>
		/// <param name="color">Source color value.</param>
		/// <param name="colorOffset">Start index of color value to convert.</param>
		/// <param name="rgb">Result rgb value in 0-255 range.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			byte[] cachedValue;
			// The cache is keyed on the tint alone, so it holds only while TintTransform and
			// AlternateColorSpace stay unchanged; setting either leaves old entries in place.
			if(m_cachedTintToRgb[threadID].ContainsKey(color[colorOffset]))
			{
				cachedValue = m_cachedTintToRgb[threadID][color[colorOffset]];

				rgb[rgbOffset] = cachedValue[0];
				rgb[rgbOffset + 1] = cachedValue[1];
				rgb[rgbOffset + 2] = cachedValue[2];
				return;
			}
			// A separate copy is stored so later writes into the caller's rgb buffer cannot change
			// the cached entry.
			var cachedResult = new byte[3];

			// Calculate receives only the tint found at colorOffset.
			var tintValues = m_tint.Calculate(new double[] { color[colorOffset] });
			m_alternateColorSpace.ConvertToRgb(tintValues, 0, rgb, rgbOffset);

			cachedResult[0] = rgb[rgbOffset];
			cachedResult[1] = rgb[rgbOffset + 1];
			cachedResult[2] = rgb[rgbOffset + 2];
			m_cachedTintToRgb[threadID][color[colorOffset]] = cachedResult;
		}

		internal override void ConvertToDeviceCmyk(double[] color, int colorOffset, double[] cmyk, int cmykOffset)
		{
			var tintValues = m_tint.Calculate(new double[] { color[colorOffset] });
			m_alternateColorSpace.ConvertToDeviceCmyk(tintValues, 0, cmyk, cmykOffset);
		}
		internal override PdfColor GetDefaultColor(double[] color)
		{
			return new PdfSeparationColor(this) { Tint = color[0] };
		}

		internal static PdfSeparationColorSpace CreateFromCosArray(PdfCosArray colorSpaceArray, int threadCount, Dictionary<PdfCosObject, PdfColorSpace> cosObjectToColorSpaceEncoding)
		{
			var result = new PdfSeparationColorSpace(null, 0);
			result.CosColorSpaceBase = colorSpaceArray;
			// Registering the result before resolving the alternate space lets a self-referencing
			// alternate find this entry instead of recursing forever.
			cosObjectToColorSpaceEncoding[colorSpaceArray] = result;

			PdfCosObject alternateCs = result.CosColorSpace.GetElement(2);
			if (cosObjectToColorSpaceEncoding.ContainsKey(alternateCs))
			{
				result.m_alternateColorSpace = cosObjectToColorSpaceEncoding[alternateCs];
				// An alternate that points back to this same space is replaced by gray, which
				// prevents endless conversion loops.
				if (result.m_alternateColorSpace == result) result.m_alternateColorSpace = PdfGrayColorSpace.Instance;
			}
			else
			{
				result.m_alternateColorSpace = PdfColorSpace.CreateFromCosColorSpaceRecursive(alternateCs, threadCount, cosObjectToColorSpaceEncoding);
			}
			if (result.m_alternateColorSpace == null) result.m_alternateColorSpace = PdfGrayColorSpace.Instance;

			var tint = result.CosColorSpace[3] as PdfCosDictionary;
			// If element 3 is not a dictionary, for example a stream or missing, m_tint stays
			// null.
			if (tint != null) result.m_tint = PdfFunction.CreateFromCosFunction(tint);

			result.type = PdfColorSpaceType.Separation;
			result.strokeOperator = "CS\nSC";
			result.fillOperator = "cs\nsc";
			// One cache per render thread, indexed by thread ID from 0 to threadCount - 1; with a
			// threadCount of 0, every ConvertToRgb call fails.
			result.m_cachedTintToRgb = new Dictionary<double, byte[]>[threadCount];
			for (int i = 0; i < threadCount; i++)
			{
				result.m_cachedTintToRgb[i] = new Dictionary<double, byte[]>();
			}
			return result;
		}
	}
}
