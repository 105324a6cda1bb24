/*
 * Holds a start and an end colour and turns them into the array form of an image colour mask.
 * EnableClient reads each colour's RebuildAssembly values, rescales RGB ones to whole numbers, and
 * interleaves start and end per component, giving ranges such as [s0 e0 s1 e1 s2 e2]. It returns
 * null when either colour is null.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents color mask that can be set to the PdfImage.SetColorMask method.
    /// </summary>
    public class PdfColorMask : PdfImageMask
    {
        #region Private Fields
        private PdfColor startColor;
        private PdfColor endColor;
        #endregion

        #region Public Constructors
        /// <summary>
        /// Both ends default to the same white RGB value, so the mask range covers only that one
        /// colour.
        /// </summary>
        public PdfColorMask()
        {
            this.startColor = new PdfRgbColor(255, 255, 255);
            this.endColor = new PdfRgbColor(255, 255, 255);
        }

        /// <summary>
        /// The colours are stored as given. Null is accepted here and later makes EnableClient
        /// return null instead of an array.
        /// </summary>
        public PdfColorMask(PdfColor startColor, PdfColor endColor)
        {
            this.startColor = startColor;
            this.endColor = endColor;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets start color value for color mask. Must be RGB color space based color value.
        /// </summary>
        public PdfColor StartColor
        {
            get
            {
                return this.startColor;
            }
            set
            {
                this.startColor = value;
            }
        }

        /// <summary>
        /// Gets or sets end color value for color mask. Must be RGB color space based color value.
        /// </summary>
        public PdfColor EndColor
        {
            get
            {
                return this.endColor;
            }
            set
            {
                this.endColor = value;
            }
        }
        #endregion

        #region Internal Methods
        internal override PdfCosObject EnableClient()
        {
            PdfCosArray mask = null;
            if (this.startColor != null && this.endColor != null)
            {
                double[] start = this.startColor.RebuildAssembly;
                // RGB values are multiplied by 255 and rounded half up: 0.5 gives (int)(127.5 +
                // 0.5) = 128, and 1.0 gives 255. Colours in any other space keep their values
                // unchanged.
                if (this.startColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                {
                    start = new double[]
                    {
                        (int)(start[0] * 255 + 0.5),
                        (int)(start[1] * 255 + 0.5),
                        (int)(start[2] * 255 + 0.5)
                    };
                }

                double[] end = this.endColor.RebuildAssembly;
                if (this.endColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                {
                    end = new double[]
                    {
                        (int)(end[0] * 255 + 0.5),
                        (int)(end[1] * 255 + 0.5),
                        (int)(end[2] * 255 + 0.5)
                    };
                }

                mask = new PdfCosArray();

                // Pairs stop at the shorter array, so a three-value colour paired with a one-value
                // colour yields a single pair.
                int count = System.Math.Min(start.Length, end.Length);

                for (int i = 0; i < count; i++)
                {
                    mask.Add(new PdfCosNumber(start[i]));
                    mask.Add(new PdfCosNumber(end[i]));
                }
            }

            return mask;
        }
        #endregion
    }
}
