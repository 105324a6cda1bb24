/*
 * Models a PDF Lab colour space, stored as the array [/Lab dict] whose dictionary carries
 * WhitePoint, BlackPoint and Range. The two conversion methods share one formula that goes from L,
 * a, b through XYZ to RGB. ConvertToRgb rounds the result to bytes, while AllocateReference keeps
 * doubles in 0..1. The WhitePoint setter never accepts null, while BlackPoint and Range are
 * optional and read back as null when absent.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System.ComponentModel;

namespace MivaFen.Graphics
{
    // http://en.wikipedia.org/wiki/Lab_color_space

    public class PdfLabColorSpace : PdfColorSpace
    {
        #region Internal Constructors

        internal PdfLabColorSpace(PdfCosArray cosObj)
            : base(cosObj)
        {
            // The array passed in is used as it is; no entries are checked or added.
            type = PdfColorSpaceType.Lab;
        }

        #endregion

        #region Public Constructors

        public PdfLabColorSpace() : base(new PdfCosArray())
        {
            // Builds [/Lab dict] and then sets WhitePoint, which every instance made here carries.
            COSColorSpace.Add(PdfNames.Lab);
            COSColorSpace.Add(new PdfCosDictionary());
            this.WhitePoint = new double[] { 0.9505, 1.0000, 1.0890 };
            type = PdfColorSpaceType.Lab;
        }

        #endregion

        #region Internal Properties

        internal PdfCosArray COSColorSpace
        {
            get { return COSColorSpaceObject as PdfCosArray; }
        }

        #endregion

        #region Public Properties

        public double[] WhitePoint 
        {
            get 
            {
                double[] values = null;
                // Element 1 is expected to be the dictionary; a missing or non-array entry returns
                // null.
                PdfCosArray wp = (COSColorSpace[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
                if (wp != null)
                {
                    values = wp.ToDouble();
                }

                return values;
            }
            set 
            {
                // Null or a wrong length is rejected, so WhitePoint cannot be removed through this
                // setter.
                if (value == null || value.Length != 3)
                {
                    throw new ArgumentOutOfRangeException(LocalizationManager.GetString("ERROR_WPARRAY"),LocalizationManager.GetString("ERROR_WPARRAY_MESSAGE"));
                }

                (COSColorSpace[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
            }
        }

        public double[] BlackPoint 
        {
            get 
            {
                double[] values = null;
                PdfCosArray wp = (COSColorSpace[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
                if (wp != null)
                {
                    values = wp.ToDouble();
                }

                return values;
            }
            set 
            {
                // Null is allowed and assigns null to the entry; a non-null array must have
                // exactly 3 values.
                if (value != null && value.Length != 3)
                {
                    throw new ArgumentOutOfRangeException(LocalizationManager.GetString("ERROR_BPARRAY"), LocalizationManager.GetString("ERROR_BPARRAY_MESSAGE"));
                }

                PdfCosDictionary dict = COSColorSpace[1] as PdfCosDictionary;
                if (value != null)
                {
                    dict[PdfNames.BlackPoint] = new PdfCosArray(value);
                }
                else
                {
                    dict[PdfNames.BlackPoint] = null;                
                }                
            }
        }

        public double[] Range 
        {
            get 
            {
                double[] values = null;
                PdfCosArray r = (COSColorSpace[1] as PdfCosDictionary)[PdfNames.Range] as PdfCosArray;
                if (r != null)
                {
                    values = r.ToDouble();
                }

                return values;
            }
            set 
            {
                // Null is allowed; otherwise exactly 4 values are needed, which PdfLabColor reads
                // as its a and b bounds.
                if (value != null && value.Length != 4)
                {
                    throw new ArgumentOutOfRangeException(LocalizationManager.GetString("ERROR_RARRAY"), LocalizationManager.GetString("ERROR_RARRAY_MESSAGE"));
                }

                PdfCosDictionary dict = COSColorSpace[1] as PdfCosDictionary;
                if (value != null)
                {
                    dict[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    dict[PdfNames.Range] = null;                
                }                
            }
        }

        public override Int32 ColorComponentCount
        {
            get { return 3; }
        }

        #endregion
        
        #region Internal Properties

        internal override PdfColorSpaceType AllocateResource
        {
            // Lab colours are allocated as RGB resources; both conversions below produce RGB.
            get { return PdfColorSpaceType.Rgb; }
        }

        #endregion

        #region Public Methods

        // http://www.brucelindbloom.com/index.html?Equations.html

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] colors, Int32 colorOffset, byte[] rgb, Int32 rgbOffset, Int32 threadID)
        {
            double _l = colors[colorOffset];
            double _a = colors[colorOffset + 1];
            double _b = colors[colorOffset + 2];

            #region convert Lab to XYZ

            double _fx;            
            // Each of the three values is cubed when it is at or above the threshold, and a linear
            // segment is used below it. Example: L = 0 with a = b = 0 makes all three equal to
            // 16/116, which is below the threshold, so the linear segment gives X = Y = Z = 0.
            double _fy_1 = (_l + 16) / 116;
            
            _fx = _fy_1 + _a / 500;            
            var _fz_1 = _fy_1 - _b / 200;

            var _x = (_fx >= 0.20689655172413793) ? (_fx * _fx * _fx) : (0.12841854934601665 * (_fx - (16.0 / 116.0)));
            var _y = (_fy_1 >= 0.20689655172413793) ? (_fy_1 * _fy_1 * _fy_1) : (0.12841854934601665 * (_fy_1 - (16.0 / 116.0)));
            var _z = (_fz_1 >= 0.20689655172413793) ? (_fz_1 * _fz_1 * _fz_1) : (0.12841854934601665 * (_fz_1 - (16.0 / 116.0)));

            #endregion

            #region convert XYZ to RGB

            // CALIBRATION FACTOR                        
            double _r = (3.240449 * _x + -1.537136 * _y + -0.498531 * _z) * 0.830026;
            double _g = (-0.969265 * _x + 1.876011 * _y + 0.04155600070953369 * _z) * 1.05452;
            double _b_ = (0.055643 * _x + -0.204026 * _y + 1.057229 * _z) * 1.10030;
            #endregion

            // Each channel is clamped to 0..1, square-rooted, scaled to 255 and rounded by adding
            // 0.5 before truncation. Example: a channel of 0.25 gives a root of 0.5, then 127.5 +
            // 0.5 = 128. The L = 0 example above ends as 0, 0, 0.
            rgb[rgbOffset] = (byte)(Math.Sqrt(_r < 0 ? 0 : (_r > 1 ? 1 : _r)) * 255 + 0.5);
            rgb[rgbOffset + 1] = (byte)(Math.Sqrt(_g < 0 ? 0 : (_g > 1 ? 1 : _g)) * 255 + 0.5);
            rgb[rgbOffset + 2] = (byte)(Math.Sqrt(_b_ < 0 ? 0 : (_b_ > 1 ? 1 : _b_)) * 255 + 0.5);
        }

        #endregion

        #region Internal Methods

        internal override void AllocateReference(double[] colors, Int32 offset, double[] clrs, Int32 off)
        {
            // Same conversion as ConvertToRgb, but the clamped, square-rooted channels stay as
            // doubles in 0..1 and are written to clrs at off. The two copies must stay identical
            // for byte output and device values to agree.
            double _l = colors[offset];
            double _a = colors[offset + 1];
            double _b = colors[offset + 2];

            #region convert Lab to XYZ

            double _fx;            
            double _fy_1 = (_l + 16) / 116;
            
            _fx = _fy_1 + _a / 500;            
            var _fz_1 = _fy_1 - _b / 200;

            var _x = (_fx >= 0.20689655172413793) ? (_fx * _fx * _fx) : (0.12841854934601665 * (_fx - (16.0 / 116.0)));
            var _y = (_fy_1 >= 0.20689655172413793) ? (_fy_1 * _fy_1 * _fy_1) : (0.12841854934601665 * (_fy_1 - (16.0 / 116.0)));
            var _z = (_fz_1 >= 0.20689655172413793) ? (_fz_1 * _fz_1 * _fz_1) : (0.12841854934601665 * (_fz_1 - (16.0 / 116.0)));

            #endregion

            #region convert XYZ to RGB

            // CALIBRATION FACTOR                        
            double _r = (3.240449 * _x + -1.537136 * _y + -0.498531 * _z) * 0.830026;
            double _g = (-0.969265 * _x + 1.876011 * _y + 0.04155600070953369 * _z) * 1.05452;
            double _b_ = (0.055643 * _x + -0.204026 * _y + 1.057229 * _z) * 1.10030;
            #endregion

            clrs[off] = Math.Sqrt(_r < 0 ? 0 : (_r > 1 ? 1 : _r));
            clrs[off + 1] = Math.Sqrt(_g < 0 ? 0 : (_g > 1 ? 1 : _g));
            clrs[off + 2] = Math.Sqrt(_b_ < 0 ? 0 : (_b_ > 1 ? 1 : _b_));
        }

        internal override PdfColor CreateColor(double[] colors)
        {
            // The initializer runs PdfLabColor's setters, so an L outside 0..100, or an a or b
            // outside this space's Range, throws.
            return new PdfLabColor(this) { L = colors[0], A = colors[1], B = colors[2] };
        }

        #endregion
    }
}
