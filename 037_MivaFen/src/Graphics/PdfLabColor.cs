/*
 * Holds one Lab color of a PdfLabColorSpace, checking L against 0..100 and a and b against the
 * space's Range when it has one.
 */
using System;

namespace MivaFen.Graphics
{
    public class PdfLabColor : PdfColor
    {
        private double l;
        private double a;
        private double b;

        public PdfLabColor(PdfLabColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        public double L
        {
            get { return l; }
            set
            {
                if (value < 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException("L", "value must be between 0 and 100.");
                }

                l = value;
            }
        }

        public double A
        {
            get { return a; }
            set
            {
                // Range is read from the space on every set, so a later Range change affects only
                // new assignments; with no Range, any value is accepted.
                var labColorSpace = ColorSpace as PdfLabColorSpace;

                var range = labColorSpace.Range;
                if (range != null)
                {
                    if (value < range[0] || value > range[1])
                    {
                        throw new ArgumentOutOfRangeException("A", "A value must be within the range of the color space.");
                    }
                }

                a = value;
            }
        }

        public double B
        {
            get { return b; }
            set
            {
                var labColorSpace = ColorSpace as PdfLabColorSpace;

                var range = labColorSpace.Range;
                if (range != null)
                {
                    // B is checked against the second pair of Range, entries 2 and 3.
                    if (value < range[2] || value > range[3])
                    {
                        throw new ArgumentOutOfRangeException("B", "B value must be within the range of the color space.");
                    }
                }

                b = value;
            }
        }

        public override bool Equals(object obj)
        {
            var labColor = obj as PdfLabColor;
            if (labColor == null)
            {
                return false;
            }

            if (!ColorSpace.Equals(labColor.ColorSpace))
            {
                return false;
            }

            return labColor.L == l && labColor.A == a && labColor.B == b;
        }

        public override int GetHashCode()
        {
            // Equal colors have equal fields and so hash alike; different colors can still
            // collide.
            return (l * 100 + a * 10 + b).GetHashCode();
        }

        public override PdfColor Copy()
        {
            // Copying goes through the setters, so values outside the space's current Range throw.
            return new PdfLabColor(ColorSpace as PdfLabColorSpace) { L = l, A = a, B = b };
        }

        internal override int ToggleAspect(double[] destColor, int destColorOffset)
        {
            // Writes L, a and b in that order and returns how many slots it filled.
            destColor[destColorOffset] = l;
            destColor[destColorOffset + 1] = a;
            destColor[destColorOffset + 2] = b;

            return 3;
        }
    }
}
