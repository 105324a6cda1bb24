using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents color in CalGray color space are specified by a single value representing a level of gray.
    /// A value of 0.0 shall denote black and 1.0 shall represent white. The precise meaning of the gray values depends on the gamma and WhitePoint parameters in the CalGray color space dictionary.
    /// </summary>
    public class PdfCalGrayColor : PdfColor
    {
        /// <summary>
        /// Holds the gray level; the Gray setter keeps it within 0.0 to 1.0, and it starts at 0.0
        /// until set.
        /// </summary>
        private double _gray;

        /// <summary>
        /// Initializes new instance of PdfCalGrayColor class.
        /// </summary>
        /// <param name="colorSpace">Color space is CalGray color space.</param>
        public PdfCalGrayColor(PdfCalGrayColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        /// <summary>
        /// Specifies gray value. A value of 0.0 shall denote black and 1.0 shall represents white. Default value is 0.0.
        /// </summary>
        public double Gray
        {
            get
            {
                return _gray;
            }
            set
            {
                // The range check is inclusive, so both 0.0 and 1.0 are accepted; NaN fails both
                // comparisons and is stored unchecked.
                if (value < 0.0 || value > 1.0)
                {
                    throw new ArgumentOutOfRangeException("value", PdfResources.CalGrayColorGrayValueOutOfRangeExceptionMessage);
                }
                _gray = value;
            }
        }

        public override bool Equals(object obj)
        {
            var color = obj as PdfCalGrayColor;
            if (color == null)
            {
                return false;
            }
            // Two colors with the same gray value are unequal when their color spaces differ, so
            // the space is compared first.
            if (!ColorSpace.Equals(color.ColorSpace))
            {
                return false;
            }
            return color.Gray == Gray;
        }

        public override int GetHashCode()
        {
            // Hashes only the gray value; colors in different spaces may share a hash, which
            // Equals then tells apart.
            return _gray.GetHashCode();
        }

        public override PdfColor Copy()
        {
            // Copy shares the same color space object and only duplicates the gray value.
            var colorSpace = ColorSpace as PdfCalGrayColorSpace;
            var color = new PdfCalGrayColor(colorSpace);
            color.Gray = Gray;
            return color;
        }

        internal override int AllocateReference(double[] components, int index)
        {
            // Writes one component at the given index and returns how many slots were used, so
            // callers can advance the index.
            components[index] = _gray;

            return 1;
        }
    }
}
