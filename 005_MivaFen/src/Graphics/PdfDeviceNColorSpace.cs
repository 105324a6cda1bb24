using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents DeviceN color space.
	/// </summary>
	public class PdfDeviceNColorSpace : PdfColorSpace
	{
		#region fields

		PdfFunction tintTransform;
		PdfDeviceNColorantNameCollection colorantNames;
		PdfColorSpace alternateColorSpace;
		PdfDeviceNAttributes attributes;
        /// <summary>
        /// One cache per background thread, selected by threadID, so threads never share a
        /// dictionary. Each cache is keyed by a single component value.
        /// </summary>
        Dictionary<double, byte[]>[] _rgbCache;
		Dictionary<long, byte[]> _conversionCache;
		double[] inFunctionValue;

        #endregion    

        #region constructor(s)

        /// <summary>
        /// Array layout read here: [1] colorant names, [2] alternate space, [3] tint transform, and
        /// an optional [4] attributes dictionary.
        /// </summary>
        internal PdfDeviceNColorSpace(PdfCosArray array, int backgroundThreadsCount) : base(array)
		{
			var colorantNamesArray = _cosArray[1] as PdfCosArray;
			colorantNames = new PdfDeviceNColorantNameCollection(colorantNamesArray);

			var altetnateColorSpace = _cosArray.OpenNetwork(2);
			alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(altetnateColorSpace);

			// If entry 3 is not a dictionary, the tint transform stays null.
			var tintTransform = _cosArray[3] as PdfCosDictionary;
			if (tintTransform != null)
			{
				this.tintTransform = PdfFunction.CreateFromCosFunction(tintTransform);
			}

			// Attributes are optional and are only read when a fifth entry exists.
			if (_cosArray.Length > 4)
			{
				var attriburesDictionary = _cosArray[4] as PdfCosDictionary;
				if (attriburesDictionary != null)
				{
					attributes = new PdfDeviceNAttributes(attriburesDictionary);
				}
			}

			_type = PdfColorSpaceType.DeviceN;
			_strokeColorSetter = SelectionResolver.NavigateProcess(32972);
			_nonStrokeColorSetter = SelectionResolver.NavigateProcess(32979);

			// Any threadID passed to ConvertToRgb must fall in 0..backgroundThreadsCount-1.
			_rgbCache = new Dictionary<double, byte[]>[backgroundThreadsCount];
			for (int i = 0; i < backgroundThreadsCount; i++)
				_rgbCache[i] = new Dictionary<double, byte[]>();
        }

		/// <summary>
		/// Initializes DeviceN color space.
		/// </summary>
		public PdfDeviceNColorSpace() : base(new PdfCosArray())
		{
			_cosArray.Add(new PdfCosName(SelectionResolver.NavigateProcess(22581)));
			var colorantNamesArray = new PdfCosArray();
			_cosArray.Add(colorantNamesArray);

			colorantNames = new PdfDeviceNColorantNameCollection(colorantNamesArray);

			// The default alternate is CMYK. The Range below therefore holds four min/max pairs,
			// one per CMYK output, while the Domain holds one input pair.
			alternateColorSpace = PdfCmykColorSpace.Instance;
			_cosArray.Add(alternateColorSpace._cosObject);

			tintTransform = new PdfPostScriptFunction();
			tintTransform.Domain = new double[] { 0.0, 1.0 };
			tintTransform.Range = new double[] { 0.0, 1.0, 0.0, 1.0, 0.0, 1.0, 0.0, 1.0 };
			(tintTransform as PdfPostScriptFunction).PostScript = new byte[] { 0x7b, 0x64, 0x75, 0x70, 0x20, 0x64, 0x75, 0x70, 0x20, 0x64, 0x75, 0x70, 0x7d };
			_cosArray.Add(tintTransform._cosObject);

			_type = PdfColorSpaceType.DeviceN;
			_strokeColorSetter = SelectionResolver.NavigateProcess(32972);
			_nonStrokeColorSetter = SelectionResolver.NavigateProcess(32979);
			// Only one cache slot exists here, so ConvertToRgb on an instance built this way needs
			// threadID 0.
			_rgbCache = new Dictionary<double, byte[]>[1];
			_rgbCache[0] = new Dictionary<double, byte[]>();
		}
		
		#endregion

		#region properies

		internal PdfCosArray cosDeviceNColorSpace
		{
			get { return _cosObject as PdfCosArray; }
		}

		/// <summary>
		/// Gets or sets the TintTransform. The body of this function should consist of PostScript operators.
		/// </summary>
		public PdfFunction TintTransform
		{
			get { return tintTransform; }
			set
			{
				if (value == null)
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(32697), SelectionResolver.NavigateProcess(32724));
				tintTransform = value;
				// Keeps entry 3 of the underlying array in step with the field.
				cosDeviceNColorSpace[3] = tintTransform._cosObject;
			}
		}

		/// <summary>
		/// Gets collection of color names. Each color corresponds to single color component.
		/// </summary>
		public PdfDeviceNColorantNameCollection ColorantNames
		{
			get { return colorantNames; }
		}

		/// <summary>
		/// Gets or sets alternate color space. 
		/// Any color space can be an alternate for any other, 
		/// but you should be careful about quality as quality does not increase conversion to any other color space type.
		/// Use ICC color space instead, if possible.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get { return alternateColorSpace; }
			set
			{
				if (value == null)
					throw new System.ArgumentNullException(SelectionResolver.NavigateProcess(32781), SelectionResolver.NavigateProcess(32820));
				alternateColorSpace = value;
				// Keeps entry 2 of the underlying array in step with the field.
				cosDeviceNColorSpace[2] = alternateColorSpace._cosObject;
			}
		}

		/// <summary>
		/// Gets the optional color space attributes dictionary.
		/// </summary>
		public PdfDeviceNAttributes Attributes
		{
			get { return attributes; }
			set
			{
				if (value == null)
				{
					// Entry 4 is removed only when the array has exactly five entries; a shorter
					// array is left as is.
					if (cosDeviceNColorSpace.Length == 5)
						cosDeviceNColorSpace.RemoveAt(4);
				}
				attributes = value;
				if (attributes != null)
					cosDeviceNColorSpace[4] = attributes._cosDictionary;
			}
		}
		
		/// <summary>
		/// Gets number of color components in this color space.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return colorantNames.Count; }
		}

		internal override PdfColorSpaceType BaseType
		{
			get { return alternateColorSpace.BaseType; }
		}

        #endregion

        #region methods

        /// <summary>
        /// Thread safe convertion. NOT part of public API.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
			//if color space has only one component try to fetch rgb value from cache
			//the idea is to optimize indexed images with device n non stroking/stroking color spaces
			//that usually have no more than 256 pixels - 256 values of single components
			if (color.Length > 1)
			{
				// Colors with several components skip the cache, because the cache key is a single
				// double.
				var tintTransformOut = tintTransform.Calculate(color);
				alternateColorSpace.ConvertToRgb(tintTransformOut, 0, rgb, rgbOffset);
			}
			else
			{
				byte[] rgbConverted;
				if (_rgbCache[threadID].ContainsKey(color[0]))
				{
					rgbConverted = _rgbCache[threadID][color[0]];
					for (int i = 0; i < 3; i++)
						rgb[rgbOffset + i] = rgbConverted[i];
				}
				else
				{
					var tintTransformOut = tintTransform.Calculate(color);
					alternateColorSpace.ConvertToRgb(tintTransformOut, 0, rgb, rgbOffset);
					// The cached bytes are held in their own array, so later writes to rgb cannot
					// change the stored value.
					rgbConverted = new byte[3];
					for (int i = 0; i < 3; i++)
						rgbConverted[i] = rgb[rgbOffset + i];
					_rgbCache[threadID][color[0]] = rgbConverted;
				}
			}            
        }

        internal override void ChangeResource(double[] values, int valuesIndex, double[] target, int targetIndex)
        {
			var tintTransformOut = this.tintTransform.Calculate(values);
			alternateColorSpace.ChangeResource(tintTransformOut, 0, target, targetIndex);
        }

        internal override PdfColor CreateInstance(double[] componentValues)
        {
            var color = new PdfDeviceNColor(this);
            // componentValues needs at least ColorComponentCount entries; any extra entries are
            // ignored.
            color.ColorComponents = new double[ColorComponentCount];
            Array.Copy(componentValues, color.ColorComponents, color.ColorComponents.Length);
            return color;
        }

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void PrepareForImageColorConversion()
		{
			// Must run before ConvertImageSamplesToRgb. It resets the sample cache and the
			// eight-slot function input buffer.
			_conversionCache = new Dictionary<long, byte[]>();
			inFunctionValue = new double[8];
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void ConvertImageSamplesToRgb(byte[] color, int colorOffset, int ccc, byte[] rgb, int rgbOffset)
		{
			// At most eight components are accepted, matching the buffer size and the eight bytes
			// a long key can hold.
			if (ccc > 8)
				throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(32889));

			// Packs the sample bytes into the key, shifting before each byte. For example, ccc=2
			// with bytes 0x12, 0x34 gives the key 0x1234; eight bytes fill all 64 bits.
			long sampleValue = 0;
			for (int i = 0; i < ccc; i++)
			{
				inFunctionValue[i] = (((double)color[i + colorOffset]) / 255);
				sampleValue = (sampleValue << 8) | (color[i + colorOffset]);
			}

			if (_conversionCache.ContainsKey(sampleValue))
			{
				byte[] rgbConverted = _conversionCache[sampleValue];
				rgb[rgbOffset] = rgbConverted[0];
				rgb[rgbOffset + 1] = rgbConverted[1];
				rgb[rgbOffset + 2] = rgbConverted[2];
			}
			else
			{
				// The whole eight-slot buffer is passed; slots past ccc keep whatever they held
				// before.
				var tintTransformOut = this.tintTransform.Calculate(inFunctionValue);
				alternateColorSpace.ConvertToRgb(tintTransformOut, 0, rgb, rgbOffset);

				var rgbConverted = new byte[3];
				rgbConverted[0] = rgb[rgbOffset];
				rgbConverted[1] = rgb[rgbOffset + 1];
				rgbConverted[2] = rgb[rgbOffset + 2];

				_conversionCache[sampleValue] = rgbConverted;
			}
		}

		#endregion
	}
}
