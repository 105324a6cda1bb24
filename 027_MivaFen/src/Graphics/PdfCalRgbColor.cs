/*
 * Holds a calibrated RGB color as three components in [0, 1], bound to a PdfCalRgbColorSpace. The
 * setters enforce that range. Equals and GetHashCode work from the exact component values, and
 * Equals also compares the space. Copy duplicates the color, and DisableDevice writes the
 * components into a flat array.
 */
namespace MivaFen.Graphics
{
    using System;
    using MivaFen.Graphics;

    public class PdfCalRgbColor : PdfColor
    {
        /// <summary>
        /// Starts at 0, like green and blue, so all three components are 0 until assigned.
        /// </summary>
        private double red;

        private double green;

        private double blue;

        public PdfCalRgbColor(PdfCalRgbColorSpace colorSpace) : base(colorSpace)
        {
        }

        public double Red
        {
            get
            {
                return red;
            }
            set
            {
                // The bounds are inclusive: 0 and 1 are accepted, 1.01 throws.
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("Red", "The value must be in [0; 1].");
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
                    throw new ArgumentOutOfRangeException("Green", "The value must be in [0; 1].");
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
                    throw new ArgumentOutOfRangeException("Blue", "The value must be in [0; 1].");
                }

                blue = value;
            }
        }

        public override bool Equals(object obj)
        {
            PdfCalRgbColor other = obj as PdfCalRgbColor;

            if (other == null)
            {
                return false;
            }

            if (!ColorSpace.Equals(other.ColorSpace))
            {
                return false;
            }

            // Components are compared with exact double equality, so 0.1 and 0.1000001 count as
            // different.
            if (other.Red == Red)
            {
                if (other.Green == Green)
                {
                    if (other.Blue == Blue)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The hash is taken from the double red*100 + green*10 + blue; for 0.5, 0.2 and 0.1
            // that sum is 52.1. Equal colors run the same arithmetic and so hash alike, and the
            // space does not take part.
            return (int)(red * 100 + green * 10 + blue).GetHashCode();
        }

        public override PdfColor Copy()
        {
            // The copy shares the same space object and passes values that have already met the
            // setter checks.
            return new PdfCalRgbColor(ColorSpace as PdfCalRgbColorSpace) { Red = Red, Green = Green, Blue = Blue };
        }

        internal override int DisableDevice(double[] components, int offset)
        {
            components[offset] = red;
            components[offset + 1] = green;
            components[offset + 2] = blue;

            // Returns 3, the number of slots written starting at offset.
            return 3;
        }

    }
}
