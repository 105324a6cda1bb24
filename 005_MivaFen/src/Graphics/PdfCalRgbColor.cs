/*
 * Holds red, green and blue levels for a calibrated RGB color space, each checked to lie in [0,
 * 1]. Equality needs equal color spaces and exactly equal channels. The hash combines the channels
 * with weights, so equal colors hash alike. Copy reuses the same space object, and ChangeResource
 * writes the three channels into a component buffer.
 */
using System;

namespace MivaFen.Graphics
{
    public class PdfCalRgbColor : PdfColor
    {
        #region Constructors

        public PdfCalRgbColor(PdfCalRgbColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        #endregion

        #region Properties

        public double Red
        {
            get
            {
                return red;
            }
            set
            {
                // The bounds are inclusive; the Green and Blue setters apply the same check.
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("value", "The value must be between 0 and 1.");
                }

                red = value;
            }
        }

        public double Green
        {
            get
            {
                return green;
            }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("value", "The value must be between 0 and 1.");
                }

                green = value;
            }
        }

        public double Blue
        {
            get
            {
                return blue;
            }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("value", "The value must be between 0 and 1.");
                }

                blue = value;
            }
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            PdfCalRgbColor color = obj as PdfCalRgbColor;
            if (color == null)
            {
                return false;
            }

            if (!ColorSpace.Equals(color.ColorSpace))
            {
                return false;
            }

            // These are exact double comparisons with no tolerance.
            return color.Red == Red && color.Green == Green && color.Blue == Blue;
        }

        public override int GetHashCode()
        {
            // Weights the channels before hashing. For example, red 0.5, green 0.2 and blue 0.1
            // give 50 + 2 + 0.1 = 52.1. The color space is left out, and distinct colors can
            // collide: (0.1, 0, 0) and (0, 1, 0) both give 10.
            return (red * 100 + green * 10 + blue).GetHashCode();
        }

        public override PdfColor Copy()
        {
            // The copy shares this color's space object, and each channel passes through its
            // setter again.
            return new PdfCalRgbColor(ColorSpace as PdfCalRgbColorSpace) { Red = Red, Green = Green, Blue = Blue };
        }

        #endregion

        #region Internal methods

        internal override int ChangeResource(double[] color, int colorOffset)
        {
            // Fills colorOffset to colorOffset + 2 in red, green, blue order, so the buffer needs
            // three free slots. It returns 3, the number of slots used.
            color[colorOffset] = red;
            color[colorOffset + 1] = green;
            color[colorOffset + 2] = blue;
            return 3;
        }

        #endregion

        #region Private variables
        private double red;
        private double green;
        private double blue;
        #endregion
    }
}
