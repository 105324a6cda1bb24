using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents PDF ICC-based color space.
    /// </summary>
    public class PdfIccColorSpace : PdfColorSpace
    {
        /// <summary>
        /// Storage for alternate color space used when the value falls outside the ranges specified by the Range entry.
        /// </summary>
        private PdfColorSpace alternateColorSpace;

        /// <summary>
        /// Initializes instance from the native COS array object.
        /// </summary>
        /// <param name="cosArray">Native COS array.</param>
        internal PdfIccColorSpace(PdfCosArray cosArray) : base(cosArray)
        {
            PdfCosStream iccProfile = this.CosArray[1] as PdfCosStream;

            // An explicit /Alternate in the profile stream takes priority over the inferred one.
            PdfCosObject cosAlternateColorSpace = iccProfile[PdfNames.Alternate];

            if (cosAlternateColorSpace != null)
            {
                this.alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosAlternateColorSpace);
            }

            if (this.alternateColorSpace == null)
            {
                // Without /Alternate, the device space is inferred from /N: 1 gives Gray, 3 gives
                // RGB and 4 gives CMYK. Any other count leaves alternateColorSpace null.
                int colorSpaceComponents = iccProfile.GetKeyValueAsInteger("/N", 0);

                switch (colorSpaceComponents)
                {
                    case 1:
                        {
                            this.alternateColorSpace = new PdfGrayColorSpace();
                            break;
                        }
                    case 3:
                        {
                            this.alternateColorSpace = new PdfRgbColorSpace();
                            break;
                        }
                    case 4:
                        {
                            this.alternateColorSpace = new PdfCmykColorSpace();
                            break;
                        }
                }
            }

            type = PdfColorSpaceType.IccBased;
            strokeOperator = "SCN";
            fillOperator = "scn";
        }

        /// <summary>
        /// Initializes instance.
        /// </summary>
        public PdfIccColorSpace() : base(new PdfCosArray())
        {
            this.CosArray.Add(new PdfCosName("/ICCBased"));

            PdfCosStream iccProfile = new PdfCosStream();
            this.CosArray.Add(iccProfile);

            // set default as RGB
            this.AlternateColorSpace = new PdfRgbColorSpace();
            this.ColorComponents = 3;

            type = PdfColorSpaceType.IccBased;
            strokeOperator = "SCN";
            fillOperator = "scn";
        }

        /// <summary>
        /// Gets or sets reference to the COS color space object. 
        /// </summary>
        internal PdfCosArray CosArray
        {
            get
            {
                return this.InternalCosObject as PdfCosArray;
            }
        }

        /// <summary>
        /// Gets or sets reference to the native ICC profile byte array.
        /// </summary>
        public byte[] IccProfile
        {
            get
            {
                PdfCosStream iccStream = this.CosArray[1] as PdfCosStream;
                return iccStream.Stream;
            }
            set
            {
                PdfCosStream iccStream = this.CosArray[1] as PdfCosStream;
                iccStream.Stream = value;
            }
        }
        
        /// <summary>
        /// Gets or sets reference to the alternate color space.
        /// </summary>
        public PdfColorSpace AlternateColorSpace
        {
            get
            {
                return this.alternateColorSpace;
            }
            set
            {
                PdfCosStream iccStream = this.CosArray[1] as PdfCosStream;

                // Null removes /Alternate from the profile stream and leaves the field null.
                if (value == null)
                {
                    iccStream[PdfNames.Alternate] = null;
                }

                this.alternateColorSpace = value;

                if (this.alternateColorSpace != null)
                {
                    iccStream[PdfNames.Alternate] = this.alternateColorSpace.InternalCosObject;
                }
            }
        }

        /// <summary>
        /// Gets or sets ICC profile color components count.
        /// </summary>
        public int ColorComponents
        {
            get
            {
                PdfCosStream iccStream = this.CosArray[1] as PdfCosStream;
                // A missing /N reads as 0.
                return iccStream.GetKeyValueAsInteger("/N", 0);
            }
            set
            {
                // Only 1, 3 and 4 are accepted, which match the counts handled in the COS
                // constructor.
                if (value != 1 && value != 3 && value != 4)
                {
                    throw new System.ArgumentOutOfRangeException("ColorComponents", "ColorComponents must be 1, 3 or 4.");
                }

                PdfCosStream iccStream = this.CosArray[1] as PdfCosStream;
                iccStream[PdfNames.N] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets value range allowed in this color space.
        /// </summary>
        public double[] Range
        {
            get
            {
                double[] result = null;
                PdfCosStream iccStream = this.CosArray[1] as PdfCosStream;
                PdfCosArray rangeArray = iccStream[PdfNames.Range] as PdfCosArray;

                if (rangeArray != null)
                {
                    // A copy of the range values is returned, so editing the result does not
                    // change the document.
                    result = rangeArray.ToDoubleArray();
                }

                return result;
            }
            set
            {
                PdfCosStream iccStream = this.CosArray[1] as PdfCosStream;

                if (value != null)
                {
                    iccStream[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    iccStream[PdfNames.Range] = null;
                }
            }
        }

        /// <summary>
        /// Returns number of color components in this color space.
        /// </summary>
        public override int ColorComponentCount
        {
            get
            {
                return this.ColorComponents;
            }
        }

        /// <summary>
        /// Gets the actual native color space type of the color space.
        /// </summary>
        internal override PdfColorSpaceType InternalType
        {
            get
            {
                // This follows the alternate space, so it throws when the alternate space is null.
                return this.alternateColorSpace.InternalType;
            }
        }

        /// <summary>
        /// Converts specific color in this color space to RGB.
        /// </summary>
        /// <param name="color">Color components.</param>
        /// <param name="colorOffset">Color components starting position.</param>
        /// <param name="rgb">Result RGB value.</param>
        /// <param name="rgbOffset">RGB value starting position.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
        {
            // ICC colors are rendered through the alternate space, so the profile itself is not
            // used for display.
            this.alternateColorSpace.ConvertToRgb(color, colorOffset, rgb, rgbOffset);
        }

        /// <summary>
        /// Converts color to alternate color space color components.
        /// </summary>
        /// <param name="color">Source color components.</param>
        /// <param name="colorOffset">Color components starting offset.</param>
        /// <param name="alternateColor">Alternate color space color components.</param>
        /// <param name="alternateColorOffset">Alternate color components starting offset.</param>
        internal override void ConvertComponents(double[] color, int colorOffset, double[] alternateColor, int alternateColorOffset)
        {
            this.alternateColorSpace.ConvertComponents(color, colorOffset, alternateColor, alternateColorOffset);
        }

        /// <summary>
        /// Converts color components to color.
        /// </summary>
        /// <param name="colorComponents">Color components.</param>
        internal override PdfColor CreateColor(double[] colorComponents)
        {
            PdfIccColor color = new PdfIccColor(this);
            // Exactly /N values are copied from the input.
            color.ColorComponents = new double[this.ColorComponents];
            System.Array.Copy(colorComponents, color.ColorComponents, color.ColorComponents.Length);
            return color;
        }
    }
}
