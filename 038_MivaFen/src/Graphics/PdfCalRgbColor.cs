using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents colour in the CalRGB colour space.
    /// Color value in CalRGB color space is specified similarly to a DeviceRGB color space, using three components labelled A, B and C.
    /// With the CalRGB color space, the precise meaning of these values shall be in the CalRGB colour space, which is parameterised in terms of the CIE 1931 XYZ space.
    /// </summary>
    public class PdfCalRgbColor : PdfColor
    {
        /// <summary>
        /// Each component is kept within 0.0 to 1.0 by its setter and defaults to 0.0.
        /// </summary>
        private double _red;
        private double _green;
        private double _blue;

        /// <summary>
        /// Initializes new instance of PdfCalRgbColor class.
        /// </summary>
        /// <param name="colorSpace">Color space is CalRGB color space.</param>
        public PdfCalRgbColor(PdfCalRgbColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        /// <summary>
        /// Gets or sets red component of color. Represents values for A component. Valid values are between 0.0 and 1.0. Default value is 0.0.
        /// </summary>
        public double Red
        {
            get
            {
                return _red;
            }
            set
            {
                // An inclusive check; NaN passes because both comparisons are false.
                if (value < 0.0 || value > 1.0)
                {
                    throw new ArgumentOutOfRangeException("value", PdfResources.CalRgbColorColorValueOutOfRangeExceptionMessage);
                }
                _red = value;
            }
        }

        /// <summary>
        /// Gets or sets green component of color. Represents values for B component. Valid values are between 0.0 and 1.0. Default value is 0.0.
        /// </summary>
        public double Green
        {
            get
            {
                return _green;
            }
            set
            {
                if (value < 0.0 || value > 1.0)
                {
                    throw new ArgumentOutOfRangeException("value", PdfResources.CalRgbColorColorValueOutOfRangeExceptionMessage);
                }
                _green = value;
            }
        }

        /// <summary>
        /// Gets or sets blue component of color. Represents values for C component. Valid values are between 0.0 and 1.0. Default value is 0.0.
        /// </summary>
        public double Blue
        {
            get
            {
                return _blue;
            }
            set
            {
                if (value < 0.0 || value > 1.0)
                {
                    throw new ArgumentOutOfRangeException("value", PdfResources.CalRgbColorColorValueOutOfRangeExceptionMessage);
                }
                _blue = value;
            }
        }

        public override bool Equals(object obj)
        {
            var color = obj as PdfCalRgbColor;
            if (color == null)
            {
                return false;
            }

            // Matching components in different color spaces do not count as equal.
            if (!ColorSpace.Equals(color.ColorSpace))
            {
                return false;
            }

            return (color.Red == Red) && (color.Green == Green) && (color.Blue == Blue);
        }

        public override int GetHashCode()
        {
            // Weights the components before hashing; for example 0.1, 0.2, 0.3 gives 10 + 2 + 0.3
            // = 12.3. Different colors can give the same sum, which is allowed for a hash.
            return (_red * 100.0 + _green * 10.0 + _blue).GetHashCode();
        }

        public override PdfColor Copy()
        {
            // The copy shares the same color space object.
            var colorSpace = ColorSpace as PdfCalRgbColorSpace;
            var color = new PdfCalRgbColor(colorSpace);
            color.Red = Red;
            color.Green = Green;
            color.Blue = Blue;
            return color;
        }

        internal override int AllocateReference(double[] components, int index)
        {
            // Writes A, B, C in order at index, index + 1 and index + 2 and returns 3 so the
            // caller can advance.
            components[index] = _red;
            components[index + 1] = _green;
            components[index + 2] = _blue;

            return 3;
        }
    }
}
