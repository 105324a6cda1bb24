/*
 * Holds one gray level in [0, 1] tied to a calibrated gray color space. Two colors are equal only
 * when their color spaces are equal and their levels are exactly equal. Copy reuses the same space
 * object, and ChangeResource writes the level into a component buffer.
 */
using System;

namespace MivaFen.Graphics
{
    public class PdfCalGrayColor : PdfColor
    {
        #region Constructors

        public PdfCalGrayColor(PdfCalGrayColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        #endregion

        #region Properties

        public double Gray
        {
            get
            {
                return gray;
            }
            set
            {
                // The bounds are inclusive, so 0 and 1 are accepted and 1.01 throws.
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("value", "The value must be between 0 and 1.");
                }

                gray = value;
            }
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            PdfCalGrayColor color = obj as PdfCalGrayColor;
            if (color == null)
            {
                return false;
            }

            if (!ColorSpace.Equals(color.ColorSpace))
            {
                return false;
            }

            // This is an exact double comparison with no tolerance.
            return color.Gray == Gray;
        }

        public override int GetHashCode()
        {
            return gray.GetHashCode();
        }

        public override PdfColor Copy()
        {
            // The copy shares this color's space object, and the level goes back through the Gray
            // setter.
            return new PdfCalGrayColor(ColorSpace as PdfCalGrayColorSpace) { Gray = Gray };
        }

        #endregion

        #region Internal methods

        internal override int ChangeResource(double[] color, int colorOffset)
        {
            // Writes a single slot at colorOffset and returns 1, the number of slots it used.
            color[colorOffset] = gray;

            return 1;
        }

        #endregion

        #region Private variables

        private double gray;

        #endregion
    }
}
