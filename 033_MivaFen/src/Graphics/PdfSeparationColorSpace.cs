/*
 * Models a PDF Separation color space, in which a single tint value is mapped through a
 * tint-transform function into an alternate color space, which then produces RGB. The backing COS
 * array holds, in order, the family name, the colorant name, the alternate space and the tint
 * function, and the setters rewrite slots 1 to 3 in place. Spaces loaded from a document go
 * through CreateFromCosSeparations, while the public constructor builds a default space with a
 * CMYK alternate. ConvertToRgb caches each converted tint in a per-thread dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{

	public class PdfSeparationColorSpace : PdfColorSpace
	{
		PdfFunction _tintTransform;
		PdfColorSpace _alternateColorSpace;
		/// <summary>
		/// One tint-to-RGB cache per thread index, so threads never share a dictionary; the length
		/// sets the highest valid threadID.
		/// </summary>
		private Dictionary<double, byte[]>[] _buffer;

		/// <summary>
		/// Leaves every field unset; CreateFromCosSeparations assigns Cos, the alternate, the
		/// function, the operators and the buffers afterwards.
		/// </summary>
		internal PdfSeparationColorSpace(PdfCosArray cosVar, int threads)
			: base(cosVar)
		{
		}

		public PdfSeparationColorSpace()
			: base(new PdfCosArray())
		{
			this.Content.Add(PdfNames.Separation);

			this.Content.Add(PdfNames.All);

			_alternateColorSpace = PdfCmykColorSpace.Instance;
			this.Content.Add(_alternateColorSpace.Cos);

			_tintTransform = new PdfPostScriptFunction();
			_tintTransform.Domain = new double[] { 0, 1 };
			// Eight range values give four [0,1] outputs to match CMYK; the script copies the tint
			// three times, so a tint of 0.3 becomes C=M=Y=K=0.3.
			_tintTransform.Range = new double[] { 0, 1, 0, 1, 0, 1, 0, 1 };			

			((PdfPostScriptFunction)_tintTransform).PostScript = "{dup dup dup}";

			this.Content.Add(_tintTransform.Cos);

			type = PdfColorSpaceType.Separation;

			strokeOperator = "SCN";
			fillOperator = "scn";

			_buffer = new Dictionary<double, byte[]>[1];
			_buffer[0] = new Dictionary<double, byte[]>();
		}

		internal PdfCosArray Content
		{
			get
			{
				return this.Cos as PdfCosArray;
			}
		}

		public PdfFunction TintTransform
		{
			get
			{
				return _tintTransform;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("TintTransform", "TintTransform cannot be null");
				}
				_tintTransform = value;
				this.Content[3] = _tintTransform.Cos;
			}
		}

		public string Colorant
		{
			set
			{
				if (value == null || value.Length == 0)
				{
					throw new ArgumentNullException("Colorant", "Colorant cannot be null or empty.");
				}
				// Colorant is stored as a COS name, so the slash is prepended here and dropped
				// again by the getter.
				this.Content[1] = new PdfCosName("/" + value);
			}
			get
			{
				return this.Content.GetElementAsString(1).Substring(1);
			}
		}

		public PdfColorSpace AlternateColorSpace
		{
			get
			{
				return _alternateColorSpace;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("AlternateColorSpace", "AlternateColorSpace cannot be null");
				}
				_alternateColorSpace = value;
				this.Content[2] = _alternateColorSpace.Cos;
			}
		}

		public override int ColorComponentCount
		{
			get
			{
				return 1;
			}
		}


		/// <summary>
		/// Reports the alternate's type rather than Separation, since the alternate is the space
		/// that finally yields the color.
		/// </summary>
		internal override PdfColorSpaceType InternalColorSpaceType
		{
			get
			{
				return _alternateColorSpace.InternalColorSpaceType;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			double tint = color[colorOffset];
			// The key is the exact double, so tints that differ only slightly are cached
			// separately.
			if (_buffer[threadID].ContainsKey(tint))
			{
				var cachedRgb = _buffer[threadID][tint];

				rgb[rgbOffset] = cachedRgb[0];
				rgb[rgbOffset + 1] = cachedRgb[1];
				rgb[rgbOffset + 2] = cachedRgb[2];
			}
			else
			{
                var rebuiltRgb = new byte[3];

                var alternateColor = _tintTransform.Calculate(new double[] { tint });

				// The alternate writes straight into the caller's buffer; those three bytes are
				// then copied so the cache keeps its own array.
				_alternateColorSpace.ConvertToRgb(alternateColor, 0, rgb, rgbOffset);

                rebuiltRgb[0] = rgb[rgbOffset];
                rebuiltRgb[1] = rgb[rgbOffset + 1];
                rebuiltRgb[2] = rgb[rgbOffset + 2];

                _buffer[threadID][tint] = rebuiltRgb;
			}
		}

		internal override void InternalSetInitialColor(double[] colorData, int colorOffset, double[] colorInitialized, int rgbOffset)
		{
			// The whole colorData array goes to the function, and its output starts at index 0 for
			// the alternate.
			double[] colorB = _tintTransform.Calculate(colorData);

			_alternateColorSpace.InternalSetInitialColor(colorB, 0, colorInitialized, rgbOffset);
		}

		internal override PdfColor InternalGetColor(double[] data)
		{
			PdfSeparationColor color = new PdfSeparationColor(this);
			color.Tint = data[0];
			return color;
		}

		internal static PdfSeparationColorSpace CreateFromCosSeparations(PdfCosArray cosVar, int threads, Dictionary<PdfCosObject, PdfColorSpace> colors)
		{
			var colorSpace = new PdfSeparationColorSpace(null, 0);

			colorSpace.Cos = cosVar;

			// The space is registered before its alternate is resolved, so a recursive lookup that
			// reaches this array again finds the entry instead of recursing.
			colors[cosVar] = colorSpace;

			PdfCosObject cosAlternateColorSpace = colorSpace.Content.GetItem(2);

			if (colors.ContainsKey(cosAlternateColorSpace))
			{
				colorSpace._alternateColorSpace = colors[cosAlternateColorSpace];

				// Casting to object forces a reference comparison; a space naming itself as its
				// alternate falls back to gray.
				if ((object)colorSpace._alternateColorSpace == (object)colorSpace)
				{
					colorSpace._alternateColorSpace = PdfGrayColorSpace.Instance;
				}
			}
			else
			{
				colorSpace._alternateColorSpace = PdfColorSpace.CreateFromCosColorSpaceRecursive(cosAlternateColorSpace, threads, colors);
			}

			if (colorSpace._alternateColorSpace == null)
			{
				colorSpace._alternateColorSpace = PdfGrayColorSpace.Instance;
			}

			// The function is rebuilt only when slot 3 is a dictionary.
			PdfCosDictionary cosTintTransform = colorSpace.Content[3] as PdfCosDictionary;
			if (cosTintTransform != null)
			{
				colorSpace._tintTransform = PdfFunction.CreateFromCosFunction(cosTintTransform);
			}

			colorSpace.type = PdfColorSpaceType.Separation;
			colorSpace.strokeOperator = "SCN";
			colorSpace.fillOperator = "scn";
			// Unlike the public constructor, which allocates one buffer, this allocates one per
			// thread; a threads value of 0 gives an empty array.
			colorSpace._buffer = new Dictionary<double, byte[]>[threads];
			for (int n = 0; n < threads; n++)
			{
				colorSpace._buffer[n] = new Dictionary<double, byte[]>();
			}
			return colorSpace;
		}
	}
}
