using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents color in CIE-based L*a*b* color space.
    /// </summary>
    public class PdfLabColor : PdfColor
    {
        private double l;
        private double a;
        private double b;


        /// <summary>
        /// Create L*a*b* color with specified color space.
        /// </summary>
        /// <param name="colorSpace">Initial color space.</param>
        public PdfLabColor(PdfLabColorSpace colorSpace)
            : base(colorSpace)
        {
        }


        /// <summary>
        /// Gets and sets Lightness.
        /// </summary>
        /// <value>The default value is 0.</value>
        public double L
        {
            get
            {
                return l;
            }
            set
            {
                // L is limited to 0..100 inclusive whatever the colour space says. For example,
                // 100 is accepted and 100.01 throws.
                if ((value < 0) || (value > 100))
                {
                    throw new ArgumentOutOfRangeException(PdfResources.ArgumentNotInRangeExceptionText(0, 100), "L");
                }

                l = value;
            }
        }

        /// <summary>
        /// Gets and sets the a* component.
        /// </summary>
        public double A
        {
            get
            {
                return a;
            }
            set
            {
                // The colour space is cast without a check, so a non-Lab space here would make the
                // next line throw.
                PdfLabColorSpace colorSpace = ColorSpace as PdfLabColorSpace;

                // Range is [amin amax bmin bmax]. When no Range is set, any a* value is accepted.
                if (colorSpace.Range != null)
                {
                    if ((value < colorSpace.Range[0]) || (value > colorSpace.Range[1]))
                    {
                        throw new ArgumentOutOfRangeException(PdfResources.ArgumentNotInRangeExceptionText(colorSpace.Range[0], colorSpace.Range[1]), "A");
                    }
                }

                a = value;
            }
        }

        /// <summary>
        /// Gets and sets the b* component.
        /// </summary>
        public double B
        {
            get
            {
                return b;
            }
            set
            {
                PdfLabColorSpace colorSpace = ColorSpace as PdfLabColorSpace;

                // b* uses elements 2 and 3 of the same Range array.
                if (colorSpace.Range != null)
                {
                    if ((value < colorSpace.Range[2]) || (value > colorSpace.Range[3]))
                    {
                        throw new ArgumentOutOfRangeException(PdfResources.ArgumentNotInRangeExceptionText(colorSpace.Range[2], colorSpace.Range[3]), "B");
                    }
                }

                b = value;
            }
        }


        /// <summary>
        /// Determines whether the specified System.Object, is equal to the current System.Object.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if objects are equal; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(Object obj)
        {
            PdfLabColor compareColor = obj as PdfLabColor;
            if (compareColor == null)
            {
                return false;
            }

            // Colours in different colour spaces are never equal, even when their L, a* and b*
            // values match.
            if (!ColorSpace.Equals(compareColor.ColorSpace))
            {
                return false;
            }

            return (compareColor.L == l) && (compareColor.A == a) && (compareColor.B == b);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A System.Int32 containing a hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // Equal colours give equal hashes. Different colours can collide, for example
            // (50,10,-5) and (50,9,5) both give 5095.
            return (l * 100 + a * 10 + b).GetHashCode();
        }

        /// <summary>
        /// Duplicate the color.
        /// </summary>
        /// <returns>Duplicated instance of <see cref="PdfLabColor"/>.</returns>
        public override PdfColor Copy()
        {
            // Copying goes through the setters, so values are checked against the space's current
            // Range. A Range narrowed after they were set can make this throw.
            return new PdfLabColor(ColorSpace as PdfLabColorSpace)
                       {
                           L = this.l,
                           A = this.a,
                           B = this.b
                       };
        }

        internal override int CopyTo(double[] destination, int destOffset)
        {
            // The order is L, a*, b*, which is what ConvertToRgb and ChangeResource read.
            destination[destOffset] = l;
            destination[destOffset + 1] = a;
            destination[destOffset + 2] = b;

            // The return value is the number of slots written, so callers can advance their offset
            // by it.
            return 3;
        }
    }
}
