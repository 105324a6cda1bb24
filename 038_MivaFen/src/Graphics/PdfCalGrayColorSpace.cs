/*
 * Models a CalGray color space as a two-element cos array, a name followed by a parameter
 * dictionary, and exposes WhitePoint, BlackPoint and Gamma as read/write views over that
 * dictionary's entries. The public constructor builds the array and fills in defaults, while the
 * internal one wraps an array read from elsewhere. Colors have one component: a gray level is
 * scaled to an index from 0 to 255 into a static table of packed entries. ConvertToRgb unpacks
 * that entry into three bytes, and ConvertToMonochrome averages it back into one value. GetColor
 * turns a component array into a PdfCalGrayColor tied to this space.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents CalGray color space. Color in CalGray color space is specified by a single value representing a level of gray.
    /// </summary>
    public class PdfCalGrayColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Wraps an existing cos array without checking its contents; the property accessors cast
        /// element 1 to PdfCosDictionary, so that element must be a dictionary or they fail with a
        /// null reference.
        /// </summary>
        internal PdfCalGrayColorSpace(PdfCosArray cosObject)
            : base(cosObject)
        {
            type = PdfColorSpaceType.CalGray;
        }

        /// <summary>
        /// Initializes new instance of PdfCalGrayColorSpace class. WhitePoint is set to XYZ values (0.9505, 1.000, 1.0890), Gamma is 1.0.
        /// </summary>
        public PdfCalGrayColorSpace()
            : base(new PdfCosArray())
        {
            // Order matters: element 0 is the color space name and element 1 is the dictionary
            // that every property below reads and writes through CosArray[1].
            CosArray.Add(PdfNames.CalGray);
            CosArray.Add(new PdfCosDictionary());

            // These assignments go through the property setters, so the dictionary must already
            // sit at index 1; the WhitePoint setter also enforces its three-value rule here.
            WhitePoint = new double[] { 0.9505, 1.000, 1.0890 };
            Gamma = 1.0;

            type = PdfColorSpaceType.CalGray;
        }

        /// <summary>
        /// Holds 256 packed entries, one per gray level from 0 to 255, and is read only by the two
        /// conversion methods below.
        /// </summary>
        private static uint[] _grayToRgb = new uint[] {
            0xFF000000, 0xFF0D0D0D, 0xFF161616, 0xFF1C1C1C, 0xFF222222, 0xFF262626, 0xFF2A2A2A, 0xFF2E2E2E, 0xFF323232, 0xFF353535, 0xFF383838, 0xFF3B3B3B, 0xFF3D3D3D, 0xFF404040, 0xFF424242, 0xFF454545,
            0xFF474747, 0xFF494949, 0xFF4B4B4B, 0xFF4D4D4D, 0xFF4F4F4F, 0xFF515151, 0xFF535353, 0xFF555555, 0xFF565656, 0xFF585858, 0xFF5A5A5A, 0xFF5C5C5C, 0xFF5D5D5D, 0xFF5F5F5F, 0xFF606060, 0xFF626262,
            0xFF636363, 0xFF656565, 0xFF666666, 0xFF686868, 0xFF696969, 0xFF6A6A6A, 0xFF6C6C6C, 0xFF6D6D6D, 0xFF6E6E6E, 0xFF707070, 0xFF717171, 0xFF727272, 0xFF737373, 0xFF757575, 0xFF767676, 0xFF777777,
            0xFF787878, 0xFF797979, 0xFF7A7A7A, 0xFF7C7C7C, 0xFF7D7D7D, 0xFF7E7E7E, 0xFF7F7F7F, 0xFF808080, 0xFF818181, 0xFF828282, 0xFF838383, 0xFF848484, 0xFF858585, 0xFF868686, 0xFF878787, 0xFF888888,
            0xFF898989, 0xFF8A8A8A, 0xFF8B8B8B, 0xFF8C8C8C, 0xFF8D8D8D, 0xFF8E8E8E, 0xFF8F8F8F, 0xFF909090, 0xFF919191, 0xFF929292, 0xFF939393, 0xFF949494, 0xFF949494, 0xFF959595, 0xFF969696, 0xFF979797,
            0xFF989898, 0xFF999999, 0xFF9A9A9A, 0xFF9B9B9B, 0xFF9B9B9B, 0xFF9C9C9C, 0xFF9D9D9D, 0xFF9E9E9E, 0xFF9F9F9F, 0xFF9F9F9F, 0xFFA0A0A0, 0xFFA1A1A1, 0xFFA2A2A2, 0xFFA3A3A3, 0xFFA3A3A3, 0xFFA4A4A4,
            0xFFA5A5A5, 0xFFA6A6A6, 0xFFA7A7A7, 0xFFA7A7A7, 0xFFA8A8A8, 0xFFA9A9A9, 0xFFAAAAAA, 0xFFAAAAAA, 0xFFABABAB, 0xFFACACAC, 0xFFADADAD, 0xFFADADAD, 0xFFAEAEAE, 0xFFAFAFAF, 0xFFAFAFAF, 0xFFB0B0B0,
            0xFFB1B1B1, 0xFFB2B2B2, 0xFFB2B2B2, 0xFFB3B3B3, 0xFFB4B4B4, 0xFFB4B4B4, 0xFFB5B5B5, 0xFFB6B6B6, 0xFFB6B6B6, 0xFFB7B7B7, 0xFFB8B8B8, 0xFFB9B9B9, 0xFFB9B9B9, 0xFFBABABA, 0xFFBBBBBB, 0xFFBBBBBB,
            0xFFBCBCBC, 0xFFBDBDBD, 0xFFBDBDBD, 0xFFBEBEBE, 0xFFBEBEBE, 0xFFBFBFBF, 0xFFC0C0C0, 0xFFC0C0C0, 0xFFC1C1C1, 0xFFC2C2C2, 0xFFC2C2C2, 0xFFC3C3C3, 0xFFC4C4C4, 0xFFC4C4C4, 0xFFC5C5C5, 0xFFC5C5C5,
            0xFFC6C6C6, 0xFFC7C7C7, 0xFFC7C7C7, 0xFFC8C8C8, 0xFFC8C8C8, 0xFFC9C9C9, 0xFFCACACA, 0xFFCACACA, 0xFFCBCBCB, 0xFFCBCBCB, 0xFFCCCCCC, 0xFFCDCDCD, 0xFFCDCDCD, 0xFFCECECE, 0xFFCECECE, 0xFFCFCFCF,
            0xFFD0D0D0, 0xFFD0D0D0, 0xFFD1D1D1, 0xFFD1D1D1, 0xFFD2D2D2, 0xFFD2D2D2, 0xFFD3D3D3, 0xFFD4D4D4, 0xFFD4D4D4, 0xFFD5D5D5, 0xFFD5D5D5, 0xFFD6D6D6, 0xFFD6D6D6, 0xFFD7D7D7, 0xFFD7D7D7, 0xFFD8D8D8,
            0xFFD8D8D8, 0xFFD9D9D9, 0xFFDADADA, 0xFFDADADA, 0xFFDBDBDB, 0xFFDBDBDB, 0xFFDCDCDC, 0xFFDCDCDC, 0xFFDDDDDD, 0xFFDDDDDD, 0xFFDEDEDE, 0xFFDEDEDE, 0xFFDFDFDF, 0xFFDFDFDF, 0xFFE0E0E0, 0xFFE0E0E0,
            0xFFE1E1E1, 0xFFE2E2E2, 0xFFE2E2E2, 0xFFE3E3E3, 0xFFE3E3E3, 0xFFE4E4E4, 0xFFE4E4E4, 0xFFE5E5E5, 0xFFE5E5E5, 0xFFE6E6E6, 0xFFE6E6E6, 0xFFE7E7E7, 0xFFE7E7E7, 0xFFE8E8E8, 0xFFE8E8E8, 0xFFE9E9E9,
            0xFFE9E9E9, 0xFFEAEAEA, 0xFFEAEAEA, 0xFFEBEBEB, 0xFFEBEBEB, 0xFFECECEC, 0xFFECECEC, 0xFFEDEDED, 0xFFEDEDED, 0xFFEEEEEE, 0xFFEEEEEE, 0xFFEEEEEE, 0xFFEFEFEF, 0xFFEFEFEF, 0xFFF0F0F0, 0xFFF0F0F0,
            0xFFF1F1F1, 0xFFF1F1F1, 0xFFF2F2F2, 0xFFF2F2F2, 0xFFF3F3F3, 0xFFF3F3F3, 0xFFF4F4F4, 0xFFF4F4F4, 0xFFF5F5F5, 0xFFF5F5F5, 0xFFF6F6F6, 0xFFF6F6F6, 0xFFF6F6F6, 0xFFF7F7F7, 0xFFF7F7F7, 0xFFF8F8F8,
            0xFFF8F8F8, 0xFFF9F9F9, 0xFFF9F9F9, 0xFFFAFAFA, 0xFFFAFAFA, 0xFFFBFBFB, 0xFFFBFBFB, 0xFFFBFBFB, 0xFFFCFCFC, 0xFFFCFCFC, 0xFFFDFDFD, 0xFFFDFDFD, 0xFFFEFEFE, 0xFFFEFEFE, 0xFFFFFFFF, 0xFFFFFFFF };

        internal PdfCosArray CosArray
        {
            // Yields null if the wrapped cos object is not an array, in which case every property
            // that indexes it throws.
            get { return _cosObject as PdfCosArray; }
        }

        /// <summary>
        /// Gets or sets WhitePoint. Array of three numbers [X Y Z] that specifies the tristumulus value, in the CIE 1931 XYZ space, of the diffuse white point.
        /// WhitePoint is required.
        /// </summary>
        public double[] WhitePoint
        {
            get
            {
                double[] whitePoint = null;
                // Yields null when the dictionary has no WhitePoint entry or the entry is not an
                // array, and then the getter returns null.
                var cosArray = (CosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
                if (cosArray != null)
                {
                    whitePoint = cosArray.GetDoubleArray();
                }
                return whitePoint;
            }
            set
            {
                // Null and any length other than three both raise ArgumentOutOfRangeException, and
                // nothing is written, so the previous value stays.
                if ((value == null) || (value.Length != 3))
                {
                    throw new ArgumentOutOfRangeException("value", PdfResources.CalGrayColorSpaceInvalidWhitePointArrayExceptionMessage);
                }
                (CosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets BlackPoint. Array of three numbers [X Y Z] that specifies the tristumulus value, in the CIE 1931 XYZ space, of the diffuse black point.
        /// Default value is [0, 0, 0].
        /// </summary>
        public double[] BlackPoint
        {
            get
            {
                double[] blackPoint = null;
                // Yields null when the BlackPoint entry is missing or is not an array.
                var cosArray = (CosArray[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
                if (cosArray != null)
                {
                    blackPoint = cosArray.GetDoubleArray();
                }
                return blackPoint;
            }
            set
            {
                // Null is allowed here, unlike for WhitePoint: it assigns null to the BlackPoint
                // entry, while a non-null array must hold exactly three numbers.
                if (value != null)
                {
                    if (value.Length != 3)
                    {
                        throw new ArgumentOutOfRangeException("value", PdfResources.CalGrayColorSpaceInvalidBlackPointArrayExceptionMessage);
                    }
                }
                var dictionary = (CosArray[1] as PdfCosDictionary);
                if (value != null)
                {
                    dictionary[PdfNames.BlackPoint] = new PdfCosArray(value);
                }
                else
                {
                    dictionary[PdfNames.BlackPoint] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets Gamma. A number G specifying the gamma for the gray (A).
        /// Default value is 1.0.
        /// </summary>
        public double Gamma
        {
            get
            {
                // Falls back to 1.0 when the dictionary has no Gamma entry.
                return (CosArray[1] as PdfCosDictionary).GetNumber(PdfNames.Gamma, 1.0);
            }
            // No range check is made: any double, including zero or a negative value, is stored as
            // a number entry.
            set
            {
                (CosArray[1] as PdfCosDictionary)[PdfNames.Gamma] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// One component per color, matching the single value AllocateReference writes and the
        /// single index GetColor reads.
        /// </summary>
        public override int ColorComponentCount
        {
            get { return 1; }
        }

        internal override PdfColorSpaceType TargetType
        {
            get { return PdfColorSpaceType.Gray; }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
        {
            // Maps 0.0 to 1.0 onto a table index with rounding: 0.5 gives 127.5 + 0.5 = 128.
            // Out-of-range input is clamped, so 1.2 gives 306 and becomes 255 and -0.1 gives -25
            // and becomes 0, which keeps the table index within 0 to 255.
            var value = (int)(color[colorOffset] * 255 + 0.5);
            if (value > 255)
            {
                value = 255;
            }
            if (value < 0)
            {
                value = 0;
            }

            // Shifts unpack the channels from the packed entry; the gray value is read from
            // color[colorOffset].
            rgb[rgbOffset] = (byte)((_grayToRgb[value] >> 16) & 0xFF); //red
            rgb[rgbOffset + 1] = (byte)((_grayToRgb[value] >> 8) & 0xFF); //green
            rgb[rgbOffset + 2] = (byte)(_grayToRgb[value] & 0xFF); //blue
        }

        /// <summary>
        /// Produces a single gray value from 0 to 1, using the same clamped index as ConvertToRgb.
        /// </summary>
        internal override void ConvertToMonochrome(double[] color, int colorOffset, double[] monochrome, int monochromeOffset)
        {
            var value = (int)(color[colorOffset] * 255 + 0.5);
            if (value > 255)
            {
                value = 255;
            }
            if (value < 0)
            {
                value = 0;
            }
            
            // Averages the three unpacked channels in integer arithmetic before scaling: channels
            // summing to 301 give 301 / 3 = 100, then 100 / 255.0, about 0.392.
            monochrome[monochromeOffset] = ((((_grayToRgb[value] >> 16) & 0xFF) + ((_grayToRgb[value] >> 8) & 0xFF) + (_grayToRgb[value] & 0xFF)) / 3 / 255.0);
        }

        internal override PdfColor GetColor(double[] components)
        {
            var color = new PdfCalGrayColor(this);
            // Only components[0] is read; the Gray setter throws ArgumentOutOfRangeException if it
            // lies outside 0 to 1, whereas the conversion methods clamp.
            color.Gray = components[0];

            return color;
        }
    }
}
