using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents ICC based color space.
	/// </summary>
	public class PdfIccColorSpace : PdfColorSpace
	{
		#region fields

		PdfColorSpace alternateColorSpace;

		#endregion

		#region contructor(s)

		/// <summary>
		/// Used by CreateFromCosArray, which assigns the cos object afterwards.
		/// </summary>
		private PdfIccColorSpace(PdfCosArray array) : base(array)
		{ }

		/// <summary>
		/// Initializes new instance of ICC color space.
		/// </summary>
		public PdfIccColorSpace() : base(new PdfCosArray())
        {
			_cosArray.Add(new PdfCosName(SelectionResolver.NavigateProcess(33337)));

			// The profile stream must be added before AlternateColorSpace and ColorComponents are
			// set, because both write into it.
			var iccProfileStream = new PdfCosStream();
			_cosArray.Add(iccProfileStream);

			AlternateColorSpace = PdfRgbColorSpace.Instance;
			ColorComponents = 3;

			_type = PdfColorSpaceType.IccBased;
			_strokeColorSetter = SelectionResolver.NavigateProcess(32972);
			_nonStrokeColorSetter = SelectionResolver.NavigateProcess(32979);
        }


		#endregion

		#region properties

		internal PdfCosArray CosIccColorSpace
		{    
            get { return _cosObject as PdfCosArray; }
		}

		internal static PdfIccColorSpace CreateFromCosArray(PdfCosArray componentValues, int backgroundThreadsCount, Dictionary<PdfCosObject, PdfColorSpace> conversionCache)
		{
			PdfIccColorSpace cs = new PdfIccColorSpace(null);
			
			cs._cosObject = componentValues;
			// The space is registered before its alternate is resolved. A cycle then finds this
			// entry instead of recursing without end.
			conversionCache[componentValues] = cs;

			var iccProfile = (cs.CosIccColorSpace[1] as PdfCosStream);
			var alt = iccProfile[PdfNames.Alternate];
			if (alt != null)
			{
				if (conversionCache.ContainsKey(alt))
				{
					cs.alternateColorSpace = conversionCache[alt];
					// If the alternate refers back to this same space, it is dropped and the
					// choice falls back on N below.
					if (cs.alternateColorSpace == cs)
						cs.alternateColorSpace = null;
				}
				else
					cs.alternateColorSpace = PdfColorSpace.CreateFromCosColorSpaceRecursive(alt, backgroundThreadsCount, conversionCache);
			}

			if (cs.alternateColorSpace == null)
			{
				// Any N other than 1, 3 or 4 leaves the alternate null. BaseType, ConvertToRgb and
				// ChangeResource all read the alternate.
				var componentCount = iccProfile.GetInteger(SelectionResolver.NavigateProcess(16535), 0);
				switch (componentCount )
				{
					case 1:
						cs.alternateColorSpace = PdfGrayColorSpace.Instance;
						break;
					case 3:
						cs.alternateColorSpace = PdfRgbColorSpace.Instance;
						break;
					case 4:
						cs.alternateColorSpace = PdfCmykColorSpace.Instance;
						break;
				}
			}

			cs._type = PdfColorSpaceType.IccBased;
			cs._strokeColorSetter = SelectionResolver.NavigateProcess(32972);
			cs._nonStrokeColorSetter = SelectionResolver.NavigateProcess(32979);

			return cs;
		}


		/// <summary>
		/// Gets or sets iccProfile stream data.
		/// </summary>
		public byte[] IccProfile
		{
			get
			{
				return (_cosArray[1] as PdfCosStream).Stream;
			}
			set
			{
				(_cosArray[1] as PdfCosStream).Stream = value;
			}
		}

		/// <summary>
		/// Gets or sets alternate color space. ICC color space can contain alternate color space
		/// if original ICC profile is not supported.
		/// Pdf library support alternate because some content can contain invalid iccProfile.
		/// Important: If alternate color space is not set library will try to use
		/// DeviceGray, DeviceRGB or DeviceCMYK color space instead.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get { return alternateColorSpace; }
			set
			{
				var stream = (_cosArray[1] as PdfCosStream);
				// Setting null removes the Alternate key from the profile stream.
				if (value == null)
					stream[PdfNames.Alternate] = null;
				alternateColorSpace = value;
				if (alternateColorSpace != null)
					stream[PdfNames.Alternate] = alternateColorSpace._cosObject;
			}
		}

		/// <summary>
		/// Gets or sets ICC profile color components count.
		/// </summary>
		public int ColorComponents
		{
			get
			{
				return (_cosArray[1] as PdfCosStream).GetInteger(SelectionResolver.NavigateProcess(16535), 0);
			}
			set
			{
				// Only 1, 3 and 4 are accepted, matching the gray, RGB and CMYK fallbacks.
				if (value != 1 && value != 3 && value != 4)
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(32375), SelectionResolver.NavigateProcess(33268));
				(_cosArray[1] as PdfCosStream)[PdfNames.N] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets color component values limits.
		/// </summary>
		public double[] Range
		{
			get
			{
				double[] range = null;
				var rangeArray = (_cosArray[1] as PdfCosStream)[PdfNames.Range] as PdfCosArray;
				if (rangeArray != null)
					range = rangeArray.ToArray();
				return range;
			}
            set
            {
			    var stream = (_cosArray[1] as PdfCosStream);
                if (value != null)
                    stream[PdfNames.Range] = new PdfCosArray(value);
                else
                    stream[PdfNames.Range] = null;
            }
		}

		/// <summary>
		/// Gets number of color components in this color space.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return ColorComponents; }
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
			// Conversion is handed entirely to the alternate space; the profile data is not used
			// here.
			alternateColorSpace.ConvertToRgb(color, colorOffset, rgb, rgbOffset);
		}

		internal override void ChangeResource(double[] values, int valuesIndex, double[] target, int targetIndex)
        {
            alternateColorSpace.ChangeResource(values, valuesIndex, target, targetIndex);
        }

        internal override PdfColor CreateInstance(double[] componentValues)
        {
            var color = new PdfIccColor(this);
            // componentValues needs at least N entries.
            color.ColorComponents = new double[ColorComponents];
            Array.Copy(componentValues, color.ColorComponents, color.ColorComponents.Length);
            return color;
        }
        #endregion
    }
}
